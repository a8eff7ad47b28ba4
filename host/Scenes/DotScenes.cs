/*
 * Builds the two dot-to-dot scenes by wiring placeholder objects into the game's controllers.
 * Gallery lays out eighteen grey pictures with their colliders off and hands each one to the
 * menu's list of parts to open. Game reads the levels from the Points text resource, and for each
 * picture makes a prefab of hidden parts placed from that level's point positions. It then fills
 * the controller's per-picture lists in step. Art registers nothing, because every sprite here
 * comes from Build.Pic while the scene is built.
 */
using System.Collections.Generic;
using System.Globalization;
using Assets.scripts.MainMenu.Map;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Dot to dot: the picture gallery (menu_point) and the drawing game (point).</summary>
    public static class DotScenes
    {
        /// <summary>One gallery picture for each level of the points file.</summary>
        public const int Pictures = 18;

        public static void Art() { }

        /// <summary>Six pictures a row, locked (grey, no collider) until the gallery opens them.</summary>
        public static void Gallery()
        {
            Build.Camera();
            var menu = Build.Obj("GalleryController").AddComponent<C_ChoiseImagePoint>();
            menu.mv_fon_melody = Build.Melody(20f);
            var grey = new Color(0.4f, 0.4f, 0.4f, 1f);
            // Item i sits in column i % 6 and row i / 6: i = 7 is at x = -6.5 + 2.6 = -3.9, y =
            // 1.4 - 2.4 = -1.0, so eighteen pictures fill three rows.
            for (int i = 0; i < Pictures; i++)
            {
                var item = Build.Obj("Picture" + i, -6.5f + 2.6f * (i % 6), 1.4f - 2.4f * (i / 6));
                var image = item.AddComponent<Image>();
                image.sprite = Build.Pic("Picture" + i, 200, 200);
                image.color = grey;
                var frame = Build.Obj("Frame", 0, 0, 0, item.transform).AddComponent<Image>();
                frame.sprite = Build.Pic("Frame", 220, 220);
                frame.color = grey;
                var box = item.AddComponent<BoxCollider>();
                // Two by two world units matches the 200-pixel picture at 100 pixels a unit.
                box.size = new Vector3(2, 2, 1);
                box.enabled = false;
                item.AddComponent<GaleryItem>().id = i;
                Build.Sound(item, "open");
                menu.ml_PartsForOpen.Add(item);
            }
            Build.Tagged("Exit", "exit", -8, 4.2f, sound: "Exit");
            menu.image = Build.Loading(out menu.clock);
            menu.mv_inscription = Build.Sprite("Inscription", Build.Pic("Title", 400, 100), 0, 3.8f).gameObject;
            menu.ml_LangSprite = new List<Sprite> { Build.Pic("PointRus", 400, 100), Build.Pic("PointEng", 400, 100) };
        }

        /// <summary>
        /// Parses the value's text with the invariant culture, so a '.' decimal point is read the
        /// same whatever the process culture is.
        /// </summary>
        static float F(JsonData d) { return float.Parse(d.ToString(), CultureInfo.InvariantCulture); }

        /// <summary>
        /// The drawing: the points of the level come from Resources/Points.json; each picture has its
        /// whole sprite, its shadow and a parts prefab with one part for each segment drawn
        /// before the closing one (Contours shows part k when point k + 1 is reached).
        /// </summary>
        public static void Game()
        {
            Build.Camera();
            // The loaded text is used without a check, and levels[i] is read for every i below
            // Pictures, so Points must be registered and hold at least eighteen levels before Game
            // runs.
            var jsn = Resources.Load<TextAsset>("Points");
            var levels = JsonMapper.ToObject(jsn.text)["level"];
            var c = Build.Obj("Controller").AddComponent<Contours>();
            c.jsn = jsn;
            c.mv_fon_melody = Build.Melody(20f);
            c.points = new GameObject[0];
            var fon = Build.Sprite("Background", null, 0, 0, 1);
            fon.gameObject.AddComponent<FonActive>();
            // An orthographic size of 5 gives a view 10 units high, and 17.8 units is its width at
            // 16:9, so the collider covers the screen.
            fon.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(17.8f, 10);
            c.background = fon.gameObject;
            c.arraySpriteFon = Build.Pic("Fon", 1280, 720);
            Build.Obj("contours");
            c.listPoint = Build.Obj("Points");
            c.objectMal = Build.Sprite("Picture", null, 0, 0, -0.5f).gameObject;
            c.shadow = Build.Sprite("Shadow", Build.Pic("Shadow", 600, 600), 0, 0, 0.5f).gameObject;
            for (int i = 0; i < Pictures; i++)
            {
                var level = levels[i];
                int n = int.Parse(level["CountPoint"].ToString());
                var parts = Build.Obj("Parts" + i);
                // A level of n points gets n - 2 parts: CountPoint 5 gives Part0 to Part2, for the
                // segments 0–1, 1–2 and 2–3.
                for (int k = 0; k < n - 2; k++)
                {
                    var p = level["PositionsPoints"];
                    // Row 0 of PositionsPoints holds the x values and row 1 the y values; a part
                    // sits at its segment's midpoint, so points (0, 0) and (2, 4) put it at (1,
                    // 2).
                    float x = (F(p[0][k]) + F(p[0][k + 1])) / 2, y = (F(p[1][k]) + F(p[1][k + 1])) / 2;
                    Build.Sprite("Part" + k, Build.Pic("Part", 100, 100), x, y, -0.2f, parts.transform).gameObject.SetActive(false);
                }
                // Every per-picture list gets one entry in each pass, so index i names the same
                // level in all of them; positions start at zero and scales at one.
                c.ml_ObjectParts.Add(Build.Prefab(parts));
                c.arraySpriteObj.Add(Build.Pic("Drawing" + i, 600, 600));
                c.ml_posObj.Add(Vector3.zero);
                c.ml_sclObj.Add(Vector3.one);
                c.ml_ObjPos.Add(Vector3.zero);
                c.ml_ObjScl.Add(1f);
                var item = Build.Obj("Picture" + i);
                item.AddComponent<GaleryItem>().id = i;
                c.ml_prefabs_image.Add(Build.Prefab(item));
            }
            var point = Build.Sprite("Point", Build.Pic("Point", 80, 80)).gameObject;
            point.AddComponent<CircleCollider2D>();
            point.AddComponent<LineRenderer>();
            point.AddComponent<Point>();
            c.pointPrefab = Build.Prefab(point);
            // The finish burst: C_AnimePoint copies its first child and throws the copies up.
            var burst = Build.Obj("Burst", 0, 0, -3).AddComponent<C_AnimePoint>();
            burst.colors = new List<Color> { Color.red, Color.green, Color.blue, Color.yellow, Color.white };
            Build.Sprite("Spark", Build.Pic("Spark", 30, 30), 0, 0, -3, burst.transform).gameObject.AddComponent<Rigidbody>();
            c.anime1 = Build.Prefab(burst.gameObject);
            // A toy: a tap plays its sound and throws a burst from it.
            Build.Tagged("Anime", "anime", 7.5f, 3.8f, sound: "Anime");
            c.process = Build.Obj("Process");
            // The process object carries a two-second fanfare clip as its own audio source.
            Build.Sound(c.process, "fanfare", 2f);
            c.mv_audio = Build.Sound(Build.Obj("PointSound"), "point");
            c.ml_AudioClips = Build.Clips("point", 3, 0.5f);
            c.mv_button = Build.Tagged("Next", "next", 7, -3.5f, -1, 150, 150, "Next");
            Build.Tagged("Exit", "exit", -8, 4.2f, sound: "Exit");
            c.image = Build.Loading(out c.clock);
        }
    }
}
