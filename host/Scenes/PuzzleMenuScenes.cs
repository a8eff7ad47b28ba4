using System;
using Assets.scripts.All;
using Assets.scripts.MainMenu;
using Assets.scripts.MainMenu.Map;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The photo puzzles' main menu (Main-): language flags, the list of level blocks and the random game.</summary>
    public static class PuzzleMenuScenes
    {
        /// <summary>The pictures of the hex levels in Levels.xml.</summary>
        static readonly string[] Hex = { "Bicycle3", "Car1", "Car2", "Orchestra2", "Orchestra3", "Phone1", "Scales1", "Scales2", "Scales3", "Supermarket3" };
        const int PerBlock = 3;

        /// <summary>
        /// Every picture of Levels.xml (block b, level k: the picture bk): under Galery/ for the galleries
        /// and the start screen, and at its bare name, where Level loads the texture; the hex ones also
        /// as sheets of 7 pieces where the hex games load them.
        /// </summary>
        public static void Art()
        {
            foreach (var b in SceneTable.Blocks)
                for (int k = 1; k <= PerBlock; k++)
                    Resources.Register(b + k, Build.Resource("Galery/" + b + k).texture);
            foreach (var p in Hex)
            {
                Build.Sheet("Galery/" + p + "Hex", 7);
                Build.Sheet("Stiralka/" + p + "Hex", 7);
            }
        }

        /// <summary>A sprite that RandomGame's ray can hit (a box collider fitting the sprite).</summary>
        static GameObject Box(string name, Sprite sprite, float x, float y, float z, GameObject parent, string tag = "Untagged")
        {
            var go = Build.Sprite(name, sprite, x, y, z, parent == null ? null : parent.transform).gameObject;
            go.AddComponent<BoxCollider>();
            go.tag = tag;
            return go;
        }

        static void Stars(GameObject parent, float x, float y)
        {
            for (int j = 0; j < 3; j++) Build.Sprite("Star" + (j + 1), null, x + 0.4f * (j - 1), y, 0, parent.transform);
        }

        public static void Menu()
        {
            Build.Camera().gameObject.AddComponent<PixelDensityCamera>().pixelsToUnits = 72;
            var init = Build.Obj("PSInitor").AddComponent<PSInitor>();
            init.BackSprite = Build.Pic("PieceBack");
            init.Sprite3D = Build.Pic("Piece3D");
            var game = Build.Obj("RandomGame").AddComponent<RandomGame>();
            game.StarSprites = Build.Pics("Star", 10, 60, 60).ToArray();
            game.StartBackGr = Build.Sprite("StartBack", Build.Pic("StartBack", 1780, 1000), 0, 0, 5).gameObject;
            game.Buttons = Build.Obj("Buttons");
            Box("Kompany", Build.Pic("Kompany", 300, 200), -3, -1, 0, game.Buttons);
            Box("Random", Build.Pic("Random", 300, 200), 3, -1, 0, game.Buttons);
            // The five flags stack at the top right and fan out to the left.
            game.Keys = Build.Obj("Keys");
            game.Languages = Build.Obj("Languages", 8, 4.3f, 0, game.Keys.transform);
            foreach (var ln in new[] { "ru", "en", "fr", "pt", "sp" }) Box(ln, Build.Pic("flag_" + ln, 100, 70), 8, 4.3f, 0, game.Languages, "Languages");
            game.Lock = Build.Obj("Lock", 0, 0, -5);
            var lockBox = game.Lock.AddComponent<BoxCollider>();
            lockBox.size = new Vector3(18, 10, 1);
            lockBox.enabled = false;
            game.Back = Box("BackButton", Build.Pic("Back"), -8.2f, 4.4f, -1, null);
            game.TypeLevelPlace = Build.Obj("TypeLevelPlace", 8, 4.3f).transform;

            // The level blocks in a row that Scroll drags sideways; each shows the stars of its levels.
            game.StartsGames = Build.Obj("StartsGames");
            var scroll = game.StartsGames.AddComponent<Scroll>();
            scroll.ScrolableObject = game.StartsGames.transform;
            scroll.vector = Scroll.Vector.Horizontal;
            for (int i = 0; i < SceneTable.Blocks.Length; i++)
            {
                var block = Box(SceneTable.Blocks[i], Build.Pic("Block" + SceneTable.Blocks[i], 250, 250), -6 + 3.2f * i, 0.5f, 0, game.StartsGames, "StartGames");
                block.AddComponent<StarLoader>();
                Stars(block, block.transform.position.x, -1.2f);
            }

            game.RandomGames = Build.Obj("RandomGames");
            var modes = (GameNames[])Enum.GetValues(typeof(GameNames));
            for (int i = 0; i < modes.Length; i++)
                Box(modes[i].ToString(), Build.Pic("Mode" + modes[i], 150, 150), -4.5f + 3 * (i % 4), 1.2f - 3 * (i / 4), 0, game.RandomGames, "MapItems")
                    .AddComponent<ChooseGame>().Names = modes[i];

            // The square gallery: every picture, block by block, numbered from 1; a plate of three stars under each.
            game.CubGalery = Build.Obj("CubGalery");
            for (int i = 0; i < SceneTable.Blocks.Length * PerBlock; i++)
            {
                string p = SceneTable.Blocks[i / PerBlock] + (i % PerBlock + 1);
                float x = -6.5f + 2.6f * (i % 6), y = 3f - 1.75f * (i / 6);
                var item = Box(p, Resources.Load<Sprite>("Galery/" + p), x, y, 0, game.CubGalery, "Galery");
                item.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                item.AddComponent<GaleryItem>().Path = p;
                Stars(Build.Obj("Plashka", x, y - 0.85f, 0, item.transform), x, y - 0.85f);
            }
            game.HexGalery = Build.Obj("HexGalery");
            for (int i = 0; i < Hex.Length; i++)
            {
                var item = Box(Hex[i] + "Hex", Resources.Load<Sprite>("Galery/" + Hex[i]), -6 + 3 * (i % 5), 1.5f - 3 * (i / 5), 0, game.HexGalery, "Galery");
                item.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                item.AddComponent<GaleryItem>().Path = Hex[i];
            }
            game.Canvas = Build.Obj("Canvas");
            game.Canvas.AddComponent<Canvas>();
            game.Text = Build.Obj("Size", 0, 4.6f, 0, game.Canvas.transform).AddComponent<Text>();

            // The start screen over the picture: three sizes, or (hex) the Play button itself.
            game.StartButton = Box("Play", Build.Pic("Play", 300, 150), 0, 0, -1, null);
            game.StartButton.GetComponent<SpriteRenderer>().enabled = false;
            game.StartButton.GetComponent<BoxCollider>().enabled = false;
            for (int i = 0; i < 3; i++) Box("Play" + (i + 1), Build.Pic("Play" + (i + 1), 200, 150), -4 + 4 * i, -3, -1, game.StartButton);

            foreach (var go in new[] { game.Back, game.StartsGames, game.RandomGames, game.CubGalery, game.HexGalery, game.Canvas, game.StartButton }) go.SetActive(false);
        }
    }
}
