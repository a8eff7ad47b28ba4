using UnityEngine;
using UnityEngine.UI;
using T = ButtonController.Button;

namespace Host
{
    /// <summary>The layout-button screens: the menu, the swiping list of mini-games and the sticker album.</summary>
    public static class LayoutScenes
    {
        public static void Art() { }

        /// <summary>The camera and the managers every layout screen has (the game manager hands out the touches).</summary>
        static MoneyController Managers()
        {
            Build.Camera();
            var go = Build.Obj("GameManager");
            go.AddComponent<GameManager>();
            return go.AddComponent<MoneyController>();
        }

        /// <summary>A button: up and pressed sprites (a radio one also the off pair), a round collider, a click sound.</summary>
        static ButtonController Button(string name, T type, float x, float y, Transform parent = null, float z = 0, bool radio = false)
        {
            var go = Build.Sprite(name, Build.Pic(name, 150, 150), x, y, z, parent).gameObject;
            go.AddComponent<CircleCollider2D>();
            var b = go.AddComponent<ButtonController>();
            b.type = type;
            b.radio = radio;
            b.sprites = Sprites(name, "", "Pressed", "Off", "OffPressed");
            b.click_sound = Build.Clip("click", 0.2f);
            return b;
        }

        static Sprite[] Sprites(string name, params string[] states)
        {
            var s = new Sprite[states.Length];
            for (int i = 0; i < s.Length; i++) s[i] = Build.Pic(name + states[i], 150, 150);
            return s;
        }

        public static void Menu()
        {
            Managers();
            Button("ButtonLevels", T.Levels, 0, 1);
            Button("ButtonGalery", T.ButtonGalery, 0, -1.5f);
            Button("Sounds", T.Sounds, -7.5f, 4, radio: true);
            Button("Music", T.Music, -5.5f, 4, radio: true);
            Button("Purchase", T.Purchase, 7.5f, 4);
            Button("Rate", T.ButtonRate, 7.5f, -4);
            Button("MoreGames", T.ButtonMoreGames, 5.5f, -4);
        }

        /// <summary>
        /// The list: a free and a locked picture of the dot-to-dot and cleaning games (their buttons
        /// swipe the list and ask for the unlock), then the other games, whose click list opens them
        /// while their ButtonGame swipes the list. The unlock table covers the screen when shown.
        /// </summary>
        public static void Levels()
        {
            var money = Managers();
            Button("ButtonMenu", T.Menu, -7.5f, 4);
            var list = Build.Obj("List", 0, -0.5f).AddComponent<LevelsController>();
            list.minX = -7.5f;
            list.maxX = 0;
            string[] games = { "Contours0", "Contours1", "Cleaning0", "Cleaning1", "Carte", "PlayCarteButton", "Mosaic", "PlayMosaicButton",
                "Coloring", "PlayColoringButton", "Association", "PlayAssociation", "ColorMixing", "PlayColorMixingButton" };
            for (int i = 0; i < 9; i++)
            {
                string name = i < 4 ? games[i] : games[2 * i - 4];
                float x = -6 + 2.5f * i;
                ButtonController b;
                if (i < 4)
                {
                    b = Button(name, i < 2 ? T.PlayContours : T.PlayClearning, x, -0.5f, list.transform);
                    b.is_enabled = i % 2 == 0;
                }
                else
                {
                    var go = Build.Sprite(name, Build.Pic(name, 150, 150), x, -0.5f, 0, list.transform).gameObject;
                    go.AddComponent<CircleCollider2D>();
                    go.AddComponent<ButtonGame>();
                    b = go.AddComponent<ButtonController>();
                    b.sprites = Sprites(name, "", "Pressed");
                    ClickCall.On(go, b, games[2 * i - 3]);
                }
                b.gameObject.AddComponent<MiniGame>().MiniGameNumber = i;
            }
            var table = Build.Sprite("Table", Build.Pic("Table", 800, 500), 0, 0, -2).gameObject;
            money.table = table;
            var blocker = Build.Obj("Blocker", 0, 0, -1, table.transform);
            blocker.AddComponent<BoxCollider2D>().size = new Vector2(18, 10);
            blocker.AddComponent<TouchBlocker>();
            Button("Yes", T.ButtonTableMenuYes, -1.5f, -1, table.transform, -3);
            Button("No", T.ButtonTableMenuNo, 1.5f, -1, table.transform, -3);
            table.SetActive(false);
        }

        /// <summary>The album page (Coll) with one place a sticker fits, three add-sticker buttons below it, the count.</summary>
        public static void Galery()
        {
            Managers();
            Button("ButtonMenu", T.Menu, -7.5f, 4);
            var galery = Build.Obj("Galery").AddComponent<global::Galery>();
            var album = Build.Sprite("Album", Build.Pic("Album", 1200, 500), 0, 1, 1).gameObject;
            album.AddComponent<BoxCollider2D>();
            album.AddComponent<Coll>();
            galery.album = Build.Sprite("Place", Build.Pic("Place", 200, 200), 3, 1, 0.5f).gameObject.AddComponent<BoxCollider2D>();
            for (int i = 0; i < 3; i++) Button("Sticker" + i, T.ButtonAddSticker, -3 + 3 * i, -3.8f, null, -1);
            var sticker = Build.Sprite("Sticker", null, 0, 0, -1).gameObject;
            sticker.AddComponent<BoxCollider2D>();
            sticker.AddComponent<Sticker>();
            galery.stickerPrefab = Build.Prefab(sticker);
            var count = Build.Obj("CountStickers", 7, 4).AddComponent<CountStickers>();
            count.textCount = count.gameObject.AddComponent<Text>();
            count.gameObject.SetActive(false);
            galery.countStickers = count;
        }
    }
}
