using System.Collections.Generic;
using Assets.scripts.Combined;
using Assets.scripts.HexCombined;
using Assets.scripts.MainMenu.Map;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The kids' puzzle gallery (sobiralka, ChoiseMenu), the swap puzzle (combined) and the hex turn puzzle (HexCombined).</summary>
    public static class KidsPuzzleScenes
    {
        public const int Pictures = 18;
        /// <summary>The piece count of picture i's hex sheet is Pieces[i % 6].</summary>
        public static readonly int[] Pieces = { 3, 7, 9, 17, 26, 30 };

        /// <summary>The pictures, and their hex sheets in a folder of their own, so that the cleaning game's
        /// load of the whole Stiralka folder does not take them.</summary>
        public static void Art()
        {
            for (int i = 0; i < Pictures; i++)
            {
                Build.Resource("Puzzle/" + i, 1280, 720);
                Build.Sheet("Stiralka/Hex/" + i + "Hex", Pieces[i % 6], 150, 173);
            }
        }

        /// <summary>A gallery item: its picture, its hex sheet name, its place and the grid set on it.</summary>
        static GameObject Item(int i, float x = 0, float y = 0)
        {
            var go = Build.Obj("Picture" + i, x, y);
            var item = go.AddComponent<GaleryItem>();
            item.Path = "Puzzle/" + i;
            item.Path2 = "Hex/" + i;
            item.id = i;
            item.n = item.m = 3;
            return go;
        }

        public static void Gallery()
        {
            Build.Camera();
            var gallery = Build.Obj("Gallery").AddComponent<C_ChoiseImage>();
            gallery.mv_fon_melody = Build.Melody();
            Build.Tagged("Exit", "exit", -8, 4.3f, -9, 120, 120);
            for (int i = 0; i < Pictures; i++)
            {
                var go = Item(i, -6.25f + 2.5f * (i % 6), 2.2f - 2.3f * (i / 6));
                var image = go.AddComponent<Image>();
                image.sprite = Resources.Load<Sprite>("Puzzle/" + i);
                image.color = new Color(0.4f, 0.4f, 0.4f, 1);
                var box = go.AddComponent<BoxCollider>();
                box.size = new Vector3(2.2f, 1.8f, 0.2f);
                box.enabled = false;
                Build.Sound(go, "open");
                gallery.ml_PartsForOpen.Add(go);
            }
            TypeButton(gallery, "Squares", "combined", 4.5f);
            TypeButton(gallery, "Hexes", "HexCombined", 7);
            var slider = Build.Obj("GridSlider", 0, -4.2f);
            slider.AddComponent<BoxCollider2D>().size = new Vector2(6, 0.6f);
            var hard = slider.AddComponent<C_LevelHard>();
            hard.mainSlider = slider.AddComponent<Slider>();
            hard.mainSlider.maxValue = 5;
            hard.mainSlider.wholeNumbers = true;
            hard.text = Build.Obj("GridText", 4.5f, -4.2f).AddComponent<Text>();
            hard.text.text = "2 x 2";
            slider.AddComponent<SliderBar>().target = hard;
            gallery.image = Build.Loading(out gallery.clock);
        }

        static void TypeButton(C_ChoiseImage gallery, string name, string type, float x)
        {
            var go = Build.Sprite(name, Build.Pic(name, 200, 80), x, 4.3f).gameObject;
            go.AddComponent<BoxCollider2D>();
            ClickCall.On(go, gallery, "f_SetType", type);
        }

        /// <summary>What both puzzles share: the next and exit buttons, the melodies, the bubble burst that
        /// rises after a win, the particles that mark a popped bubble, and the gallery items for next.</summary>
        class Parts
        {
            public GameObject button, melody, particles, effect;
            public List<GameObject> items = new List<GameObject>();
            public AudioSource audio;

            public Parts(GameObject owner)
            {
                audio = Build.Sound(owner, "puzzle");
                button = Build.Tagged("Next", "next", 7.8f, -4.2f, -9, 120, 120);
                Build.Tagged("Exit", "exit", -8, 4.3f, -9, 120, 120);
                melody = Build.Melody();
                particles = Build.Obj("Particles");
                for (int i = 0; i < 2; i++) Build.Obj("Sparks" + i, 0, 0, 0, particles.transform).AddComponent<ParticleSystem>();
                effect = Build.Obj("Finish");
                effect.AddComponent<C_AnimeBubble>();
                var bubble = Build.Sprite("Bubble", Build.Pic("Bubble", 60, 60), 0, 0, 0, effect.transform).gameObject;
                bubble.tag = "animeb";
                bubble.AddComponent<Rigidbody>().useGravity = false;
                bubble.AddComponent<SphereCollider>();
                bubble.AddComponent<Drift>();
                Build.Prefab(effect);
                for (int i = 0; i < Pictures; i++) items.Add(Build.Prefab(Item(i)));
            }
        }

        public static void Swap()
        {
            Build.Camera();
            var puzzle = Build.Obj("Puzzle").AddComponent<C_Cut_Puzzle>();
            var parts = new Parts(puzzle.gameObject);
            puzzle.heightmap = Build.Tex("PuzzlePicture", 1280, 720);
            puzzle.smoothing_menu = 8;
            puzzle.ml_AudioClips = Build.Clips("swap", 6);
            puzzle.mv_audio = parts.audio;
            puzzle.mv_button = parts.button;
            puzzle.mv_fon_melody = parts.melody;
            puzzle.ml_Particle1 = parts.particles;
            puzzle.prefabEfectsFinish2 = parts.effect;
            puzzle.ml_prefabs_image = parts.items;
        }

        public static void Hex()
        {
            Build.Camera();
            var puzzle = Build.Obj("Puzzle").AddComponent<HexCombinedController>();
            var parts = new Parts(puzzle.gameObject);
            puzzle.Sprite3D = Build.Pic("Hex3D", 150, 173);
            puzzle.ml_AudioClips = Build.Clips("hex", 5);
            puzzle.mv_audio = parts.audio;
            puzzle.mv_button = parts.button;
            puzzle.mv_fon_melody = parts.melody;
            puzzle.ml_Particle1 = parts.particles;
            puzzle.prefabEfectsFinish2 = parts.effect;
            puzzle.ml_prefabs_image = parts.items;
        }
    }

    /// <summary>The engine's UI slider: a press or drag on its bar sets the value by x and calls its on-change method.</summary>
    public class SliderBar : MonoBehaviour
    {
        public C_LevelHard target;

        void Update()
        {
            if (!Input.GetMouseButton(0)) return;
            var p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            var bar = GetComponent<BoxCollider2D>();
            if (!bar.OverlapPoint(p)) return;
            var s = target.mainSlider;
            float old = s.value;
            s.value = s.minValue + (p.x - bar.bounds.min.x) / bar.bounds.size.x * (s.maxValue - s.minValue);
            if (s.value != old) target.SubmitSliderSetting();
        }
    }

    /// <summary>The engine's physics for a floating body: it moves by its rigid body's velocity.</summary>
    public class Drift : MonoBehaviour
    {
        void Update() { transform.position += GetComponent<Rigidbody>().velocity * Time.deltaTime; }
    }
}
