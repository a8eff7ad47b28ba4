/*
 * Cuts one hexagonal tile out of a texture. It sizes a hexagon from the screen width and the
 * column count n, builds a sprite from the texture's lower-left cell, and makes every pixel of
 * that cell that lies outside the hexagon transparent. The tile becomes a tagged GameObject with a
 * collider and a C_PuzzleElement, which the optional callback may adjust before the array is
 * returned. A pixel counts as outside when the segment from the hexagon's centre to that pixel
 * crosses any hexagon edge.
 */
using System;
using UnityEngine;

namespace Assets.scripts.All
{
    class HexSplitTexture
    {
        const float border = .9f;
        int Padding = 10;

        public static ParticleSystem ParticleSystem { get; set; }
        public static Sprite BackSprite { get; set; }
        public GameObject[] HexTexture2DSplit(Texture2D texture, int n, ModifiGameObj gmo = null)
        {
            if (texture == null) throw new ArgumentNullException("texture");
            GameObject gm = new GameObject();
            gm.AddComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            gm.transform.position = new Vector3(0, 0, 1);
            int width = Screen.width; int height = Screen.height;
            width = (int)(width * border);
            height = (int)(height * border);
            // Example: a 1000 px wide screen and n = 4 give width 900, cell width x = 225,
            // half-width y = 112, side a = (int)(224 / 1.732) = 129 and cell height b = 258.
            int x = width / n; int y = x / 2;
            int a = (int)(y * 2 / Math.Sqrt(3)); int b = 2 * a;
            Vector2 centerHex = new Vector2(x / 2, b / 2);
            Vector2 HexPoint6 = new Vector2(centerHex.x, centerHex.y + a);
            Vector2 HexPoint7 = new Vector2(centerHex.x, centerHex.y - a);
            Vector2 HexPoint8 = new Vector2(centerHex.x - y, centerHex.y + a / 2);
            Vector2 HexPoint9 = new Vector2(centerHex.x - y, centerHex.y - a / 2);
            Vector2 HexPoint10 = new Vector2(centerHex.x + y, centerHex.y + a / 2);
            Vector2 HexPoint11 = new Vector2(centerHex.x + y, centerHex.y - a / 2);
            // The first vertex is repeated at the end so the loop in IntersectsHex walks all six
            // edges of the closed outline.
            Vector2[] hex = new Vector2[7]
            {HexPoint6,HexPoint8,HexPoint9,HexPoint7,HexPoint11,HexPoint10,HexPoint6};
            var gameOblist = new System.Collections.Generic.List<GameObject>();
            int o = 0;
            var spr = Sprite.Create(texture, new Rect(0, 0, x, b), new Vector2(.5f, .5f));
            gameOblist.Add(ObjInit(spr));
            // Pixel edits go through the sprite's texture, which is the texture passed in, and
            // only take effect after the Apply call below.
            Texture2D texture2 = spr.texture;
            for (int i = 0; i < x; i++)
            {
                for (int j = 0; j < b; j++)
                {
                    if (!IntersectsHex(ref hex, ref centerHex, new Vector2(i, j))) continue;
                    Color color = new Color(texture2.GetPixel(i, j).r, texture2.GetPixel(i, j).g, texture2.GetPixel(i, j).b, 0);
                    texture2.SetPixel(i, j, color);
                }
            }
            texture2.Apply();
            if (gmo != null) gmo(gameOblist[o]);
            return gameOblist.ToArray();
        }
        bool IntersectsHex(ref Vector2[] hex, ref Vector2 b1, Vector2 b2)
        {
            bool b = false;
            for (int i = 0; i < hex.Length - 1; i++)
            {
                b |= Transection(ref hex[i], ref hex[i + 1], ref b1, ref b2);
            }
            return b;
        }
        private bool Transection(ref Vector2 a1, ref Vector2 a2, ref Vector2 b1, ref Vector2 b2)
        {
            double v1 = (b2.x - b1.x) * (a1.y - b1.y) - (b2.y - b1.y) * (a1.x - b1.x);
            double v2 = (b2.x - b1.x) * (a2.y - b1.y) - (b2.y - b1.y) * (a2.x - b1.x);
            double v3 = (a2.x - a1.x) * (b1.y - a1.y) - (a2.y - a1.y) * (b1.x - a1.x);
            double v4 = (a2.x - a1.x) * (b2.y - a1.y) - (a2.y - a1.y) * (b2.x - a1.x);
            // Two segments intersect when each one's endpoints lie on opposite sides of the line
            // through the other; the <= 0 tests also count touching and collinear cases.
            return (v1 * v2 <= 0) && (v3 * v4 <= 0);
        }
        static GameObject ObjInit(Sprite sprite)
        {
            var gm = new GameObject();
            gm.AddComponent<SpriteRenderer>().sprite = sprite;
            gm.AddComponent<BoxCollider>();
            gm.AddComponent<C_PuzzleElement>();
            gm.tag = "Image_Puzzle";
            return gm;
        }
        public delegate void ModifiGameObj(GameObject go);
    }


}
