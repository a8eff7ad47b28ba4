using System;
using Assets.scripts.Enums;
using Assets.scripts.MainMenu.Map;
using Assets.scripts.ScensControllers;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The level map of one block (BasketLevel ... SupermarketLevel): its levels, their stars and locks, the difficulty canvas.</summary>
    public static class MapScenes
    {
        /// <summary>The levels of each block in Levels.xml.</summary>
        const int PerBlock = 3;

        /// <summary>The character sheet that the map's child wears: one texture cut into its head and body (no bow).</summary>
        public static void Art()
        {
            var sheet = Build.Tex("Girl", 200, 100);
            for (int i = 0; i < 2; i++)
            {
                var part = Sprite.Create(sheet, new Rect(100 * i, 0, 100, 100), new Vector2(0.5f, 0.5f));
                part.name = i == 0 ? "Head" : "Body";
                Resources.Register("Characters/Girl", part);
            }
        }

        /// <summary>A UI button: a sprite with a 2D collider (out of the map's ray) whose click calls the settings.</summary>
        static void Button(string name, float x, float y, Transform parent, LevelSetings target)
        {
            var go = Build.Sprite(name, Build.Pic("Map" + name, 200, 100), x, y, -1, parent).gameObject;
            go.AddComponent<BoxCollider2D>();
            ClickCall.On(go, target, name);
        }

        public static void Map(string block)
        {
            var cam = Build.Camera().gameObject.AddComponent<ScaleWidthCamera>();
            cam.targetWidth = 1280;
            cam.pixelsToUnits = 72;
            var go = Build.Obj("LevelsController");
            var set = go.AddComponent<LevelSetings>();
            go.AddComponent<Assets.scripts.ScensControllers.LevelsController>();
            set.ThiLevelsEnum = (LevelsEnum)Enum.Parse(typeof(LevelsEnum), block);
            set.StarSprite = Build.Pics("MapStar", 4, 200, 60).ToArray();
            set.text = Build.Obj("Heading", 0, 4.2f).AddComponent<Text>();

            // Each level: a lock mark, and over it the level itself (hidden while locked) with its stars below.
            set.StarsRenderers = new SpriteRenderer[PerBlock];
            set.Locked = new GameObject[PerBlock];
            set.UnLocked = new GameObject[PerBlock];
            for (int i = 0; i < PerBlock; i++)
            {
                float x = -5 + 5 * i;
                set.Locked[i] = Build.Sprite("Locked" + (i + 1), Build.Pic("MapLock", 200, 200), x, 0.5f).gameObject;
                var level = Build.Sprite("Level" + (i + 1), Build.Pic("Map" + block + (i + 1), 200, 200), x, 0.5f).gameObject;
                level.AddComponent<BoxCollider>();
                level.tag = "MapItems";
                var item = level.AddComponent<MapItem>();
                item.Block = Array.IndexOf(SceneTable.Blocks, block) + 1;
                item.Level = i + 1;
                set.StarsRenderers[i] = Build.Sprite("Stars" + (i + 1), null, x, -0.9f, 0, level.transform);
                set.UnLocked[i] = level;
                level.SetActive(false);
            }

            // The target button (the block's store page) and its blink, pinned to the right edge; the back button to the left.
            var right = Edge("RightEdge", Autoborder.Autoborber.Right);
            var target = Build.Sprite("TargetButton", Build.Pic("Target", 150, 150), -1.39f, -3.8f, 0, right).gameObject;
            target.tag = "TargetButton";
            target.AddComponent<BoxCollider>();
            set.Button = target.AddComponent<Animator>();
            set.Anim = Build.Sprite("TargetBlink", Build.Pic("Blink", 180, 180), -1.39f, -3.8f, 1, right).gameObject;
            Build.Sprite("BackButton", Build.Pic("Back"), 0.69f, 4.4f, 0, Edge("LeftEdge", Autoborder.Autoborber.Left)).gameObject.AddComponent<BoxCollider>();

            // The difficulty canvas: one, two or three stars, and NO.
            set.Canvas = Build.Obj("Canvas", 0, 0, -1).AddComponent<Canvas>();
            for (int i = 1; i <= 3; i++) Button("Star" + i, -4 + 4 * (i - 1), -3, set.Canvas.transform, set);
            Button("NO", 6, 2.5f, set.Canvas.transform, set);
            set.Canvas.gameObject.SetActive(false);

            // The animated objects: a bird shown 4 s of every 16 that chirps from its animation, a
            // drag hint, ducks at their own speeds that quack from theirs, a child dressed from a sheet.
            var bird = Build.Obj("Bird", -7, 2.5f);
            var fly = Animated("BirdFly", -7, 2.5f, bird.transform);
            bird.AddComponent<AnimController>().anim = fly;
            var chirp = fly.gameObject.AddComponent<AnimationEventExample>();
            chirp.audioSource = Build.Sound(fly.gameObject);
            AnimEvent.On(fly, chirp, "PlayAudioClip", Build.Clip("chirp"), 3);
            var hand = Animated("Hand", 0, -2, null);
            hand.gameObject.AddComponent<C_PlayAnim>().period = 5;
            hand.gameObject.AddComponent<Assets.scripts.RotareAnim>();
            for (int i = 0; i < 3; i++)
            {
                var duck = Animated("Duck" + i, -3 + 3 * i, -2.5f - 0.5f * i, null);
                duck.gameObject.AddComponent<Assets.scripts.Jump>().Animator = duck;
                duck.gameObject.AddComponent<IsometricSpriteRenderer>();
                var kra = duck.gameObject.AddComponent<Duck>();
                kra.AudioSource = Build.Sound(duck.gameObject, "kra");
                AnimEvent.On(duck, kra, "Kra", null, 6);
            }
            var child = Build.Obj("Child", 7.5f, 1.5f);
            child.AddComponent<ReSkinAnimation>().spriteSheetName = "Girl";
            foreach (var part in new[] { "Head", "Body", "Bow" }) Build.Sprite(part, Build.Pic(part), 7.5f, 1.5f, 0, child.transform);
        }

        static Transform Edge(string name, Autoborder.Autoborber side)
        {
            var go = Build.Obj(name);
            go.AddComponent<Autoborder>().me_autoborder = side;
            return go.transform;
        }

        static Animator Animated(string name, float x, float y, Transform parent)
        {
            return Build.Sprite(name, Build.Pic(name), x, y, 0, parent).gameObject.AddComponent<Animator>();
        }
    }

    /// <summary>
    /// An event of an animation clip (set in the clip): each time the animator has played the clip's
    /// length, it calls a method of a script, with the object argument if the method takes one.
    /// </summary>
    public class AnimEvent : MonoBehaviour
    {
        public Component target;
        public string method;
        public UnityEngine.Object arg;
        public float length;
        float played;

        public static void On(Animator anim, Component target, string method, UnityEngine.Object arg, float length)
        {
            var e = anim.gameObject.AddComponent<AnimEvent>();
            e.target = target; e.method = method; e.arg = arg; e.length = length;
        }

        void Update()
        {
            played += Time.deltaTime * GetComponent<Animator>().speed;
            if (played < length) return;
            played -= length;
            var m = target.GetType().GetMethod(method);
            m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
        }
    }
}
