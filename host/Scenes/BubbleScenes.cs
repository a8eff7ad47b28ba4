using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>The bubble scene: rising bubbles, six toys, the basket that comes down for them.</summary>
    public static class BubbleScenes
    {
        /// <summary>The bubble sprites that C_BubbleGC loads (it picks among the first 15).</summary>
        public static void Art() { Build.Sheet("Bubles", 15); }

        /// <summary>A sprite with a 3D collider (what the 3D ray picks).</summary>
        static GameObject Piece(string name, int size, string tag, float x = 0, float y = 0, Transform parent = null)
        {
            var go = Build.Sprite(name, Build.Pic(name, size, size), x, y, 0, parent).gameObject;
            go.tag = tag;
            go.AddComponent<BoxCollider>();
            return go;
        }

        public static void Bubble()
        {
            Build.Camera();
            var gc = Build.Obj("BubbleGC").AddComponent<C_BubbleGC>();
            gc.t_multipl = 2f;
            gc.max_creation = 0.5f;
            gc.mv_startScale = new Vector3(0.5f, 0.5f, 0);
            gc.mv_speedScale = 0.5f;
            // Bubbles rise from the two windows at the bottom.
            gc.ml_windowsPos = new List<Vector3> { new Vector3(-5, -3.5f, 0), new Vector3(5, -3.5f, 0) };
            gc.mv_audio = Build.Sound(gc.gameObject, "basket");
            gc.ml_AudioClips.Add(Build.Clip("basket up"));
            var melody = Build.Obj("Melody");
            for (int i = 0; i < 4; i++) Build.Sound(melody, "melody" + i, 30);
            gc.mv_fon_melody = melody;

            // An idle bubble is hidden until it is launched; three pop sounds and a particle burst.
            var bubble = Build.Sprite("Bubble", null).gameObject;
            bubble.tag = "bubble";
            bubble.AddComponent<BoxCollider2D>();
            for (int i = 0; i < 3; i++) Build.Sound(bubble, "pop" + i);
            var b = bubble.AddComponent<C_Bubble>();
            var ps = Build.Obj("Particles", 0, 0, 0, bubble.transform).AddComponent<ParticleSystem>();
            ps.startLifetime = 0.5f;
            b.ml_Particle1.Add(ps);
            bubble.SetActive(false);
            gc.ml_BubbleParent = Build.Prefab(bubble);

            // The basket waits above the screen; it comes down to y = -0.5 and reaches to y = -3.
            gc.mv_Basket = Build.Sprite("Basket", Build.Pic("Basket", 300, 500), 0, 7).gameObject;
            gc.mv_Basket.tag = "basket";
            var spots = new List<Vector3>();
            for (int i = 0; i < 6; i++) spots.Add(new Vector3(-0.8f + 0.8f * (i % 3), -1.9f - 0.7f * (i / 3), 0));
            for (int id = 1; id <= 6; id++)
            {
                var toy = Piece("Toy" + id, 80, "toy");
                toy.AddComponent<Rigidbody>();
                Build.Sound(toy);
                var t = toy.AddComponent<C_Toy>();
                t.id = id;
                t.ml_ToysBusPos = spots;
                gc.ml_Toys.Add(Build.Prefab(toy));
            }

            // Bursts: copies of a drop (C_AnimeBubble) or four pieces (C_Anime), thrown and removed.
            var a1 = Build.Obj("anime1");
            a1.AddComponent<C_AnimeBubble>();
            Build.Sprite("drop", Build.Pic("drop", 30, 30), 0, 0, 0, a1.transform).gameObject.AddComponent<Rigidbody>();
            gc.anime1 = Build.Prefab(a1);
            var a2 = Build.Obj("anime2");
            a2.AddComponent<C_Anime>();
            for (int i = 0; i < 4; i++) Build.Sprite("piece" + i, Build.Pic("piece", 30, 30), 0, 0, 0, a2.transform).gameObject.AddComponent<Rigidbody>();
            gc.anime2 = Build.Prefab(a2);

            // Pictures on the wall: a tap on the tagged part plays the picture's sound and a burst.
            for (int i = 0; i < 2; i++)
                Piece("Anime" + i, 150, "anime", 12 * i - 6, 2.5f, Build.Sound(Build.Obj("Decor" + i, 12 * i - 6, 2.5f), "decor" + i).transform);

            var exit = Build.Sprite("Exit", Build.Pic("Exit"), -7.5f, 4).gameObject;
            exit.tag = "exit";
            exit.AddComponent<BoxCollider2D>();
            Build.Sound(exit, "exit");
        }
    }
}
