/*
 * Cuts a texture into an n by m grid of sprite objects, shuffles them, and lays them out as a grid
 * near the origin with a gap of C_Split.Delta between pieces. C_Cut_Puzzle1.name_pos gets each
 * piece's name in cut order. After layout, C_Cut_Puzzle1.not_name_pos gets one entry per piece, in
 * placement order, keyed by its cut index. The caller's array is filled in place and ends up in
 * shuffled order, which is also the placement order.
 */
using Assets.scripts.All;
using UnityEngine;

namespace Assets.scripts.Exchange
{
    class Butcher : MonoBehaviour
    {
        /// <summary>
        /// The sprite array must have a slot for each piece Texture2DSplit returns. Every step uses
        /// the first piece's collider size, so the layout assumes all pieces are the same size.
        /// </summary>
        public static void slice(Texture2D texture, int n, int m, SpriteRenderer[] sprite)
        {

            int z = 0;
            SplitTexture _media = new SplitTexture();
            System.Array.ForEach(_media.Texture2DSplit(texture, new Vector2(n, m), null), el =>
            {
                sprite[z] = el.GetComponent<SpriteRenderer>();
                C_Cut_Puzzle1.name_pos[z] = el.name;
                z++;
            });

            // Keeps the cut order from before the shuffle, so the placement loop can find each
            // piece's original index by reference.
            SpriteRenderer[] temp = new SpriteRenderer[n * m];
            for (int j = 0; j < temp.Length; j++)
            {
                temp[j] = sprite[j];
            }

            System.Random rng = new System.Random();
            for (int i = sprite.Length - 1; i >= 0; i--)
            {
                // Next(i) returns 0 to i-1, so each swap is with a strictly lower slot. At i = 0
                // it returns 0 and the swap does nothing.
                int rand = rng.Next(i);
                SpriteRenderer t = sprite[i];
                sprite[i] = sprite[rand];
                sprite[rand] = t;
            }
            float eD = C_Split.Delta;
            print("eD = " + eD);
            float Y;
            // With height 1 and eD 0.1, m = 3 gives Y = -1.1 and rows at -1.1, 0 and 1.1. For m =
            // 2 half a height is added, giving rows at -0.6 and 0.5.
            if (m % 2 == 0)
                Y = (sprite[0].gameObject.GetComponent<Collider>().bounds.size.y + eD) * (m / 2) * (-1) + (sprite[0].gameObject.GetComponent<Collider>().bounds.size.y / 2);
            else
                Y = (sprite[0].gameObject.GetComponent<Collider>().bounds.size.y + eD) * (m / 2) * (-1);

            float X;
            if (n % 2 == 0)
                X = (sprite[0].gameObject.GetComponent<Collider>().bounds.size.x + eD) * (n / 2) * (-1) + (sprite[0].gameObject.GetComponent<Collider>().bounds.size.x / 2);
            else
                X = (sprite[0].gameObject.GetComponent<Collider>().bounds.size.x + eD) * (n / 2) * (-1);
            float x = X, y = Y;
            x -= eD / 2;
            int cur = 0;
            // The outer loop steps along x one column at a time, and the inner loop stacks m
            // pieces up that column along y.
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < m; j++)
                {
                    sprite[cur].gameObject.transform.position = new Vector3(x, y, -6);

                    for (int k = 0; k < n * m; k++)
                    {
                        if (temp[k] == sprite[cur])
                        {
                            C_Cut_Puzzle1.not_name_pos.Add(k, sprite[cur].gameObject.name);
                        }
                    }

                    y += sprite[cur].gameObject.GetComponent<Collider>().bounds.size.y + eD;
                    cur++;
                }
                y = Y;
                // y is reset to Y for the next column, and x advances by the last piece's width
                // plus the gap.
                x += sprite[cur - 1].gameObject.GetComponent<Collider>().bounds.size.x + eD;
            }
        }
    }
}
