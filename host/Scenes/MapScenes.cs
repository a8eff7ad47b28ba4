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

        public static void Art() { }

        /// <summary>A UI button: a sprite with a 2D collider (out of the map's ray) whose click calls the settings.</summary>
        static void Button(string name, float x, float y, Transform parent, LevelSetings target)
        {
            var go = Build.Sprite(name, Build.Pic("Map" + name, 200, 100), x, y, -1, parent).gameObject;
            go.AddComponent<BoxCollider2D>();
            ClickCall.On(go, target, name);
        }

        public static void Map(string block)
        {
            Build.Camera();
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

            // The target button (the block's store page) and its blink.
            var target = Build.Sprite("TargetButton", Build.Pic("Target", 150, 150), 7.5f, -3.8f).gameObject;
            target.tag = "TargetButton";
            target.AddComponent<BoxCollider>();
            set.Button = target.AddComponent<Animator>();
            set.Anim = Build.Sprite("TargetBlink", Build.Pic("Blink", 180, 180), 7.5f, -3.8f, 1).gameObject;
            Build.Sprite("BackButton", Build.Pic("Back"), -8.2f, 4.4f).gameObject.AddComponent<BoxCollider>();

            // The difficulty canvas: one, two or three stars, and NO.
            set.Canvas = Build.Obj("Canvas", 0, 0, -1).AddComponent<Canvas>();
            for (int i = 1; i <= 3; i++) Button("Star" + i, -4 + 4 * (i - 1), -3, set.Canvas.transform, set);
            Button("NO", 6, 2.5f, set.Canvas.transform, set);
            set.Canvas.gameObject.SetActive(false);
        }
    }
}
