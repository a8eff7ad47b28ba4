using System.Collections.Generic;
using Assets.scripts.MainMenu.Map;
using UnityEngine;

namespace Host
{
    /// <summary>The cleaning game: its picture gallery (menu_stiralka) and the scratch scene (stiralka).</summary>
    public static class CleaningScenes
    {
        /// <summary>Gallery pictures, enough for every level the open counts can reach (up to 19).</summary>
        const int Count = 20;

        /// <summary>The pictures (Stiralka) and their dust (Stiralka/Dust), 10 by 7.5 world units each.</summary>
        public static void Art()
        {
            for (int i = 0; i < Count; i++) Build.Resource("Stiralka/" + i, 1000, 750);
            for (int i = 0; i < Count; i++) Build.Resource("Stiralka/Dust/" + i, 1000, 750);
        }

        /// <summary>Four rows of five pictures; the locked ones are grey with their collider off.</summary>
        public static void Gallery()
        {
            Build.Camera();
            var menu = Build.Obj("Gallery").AddComponent<C_ChoiseImageClear>();
            for (int i = 0; i < Count; i++)
            {
                var item = Build.Obj("Picture" + i, -6 + 3 * (i % 5), 2.4f - 2.1f * (i / 5));
                var img = item.AddComponent<UnityEngine.UI.Image>();
                img.sprite = Build.Pic("Picture" + i, 240, 180);
                img.color = new Color(0.5f, 0.5f, 0.5f, 1);
                var box = item.AddComponent<BoxCollider>();
                box.size = new Vector3(2.4f, 1.8f, 0.2f);
                box.enabled = false;
                item.AddComponent<GaleryItem>().id = i;
                Build.Sound(item, "click");
                menu.ml_PartsForOpen.Add(item);
            }
            menu.mv_fon_melody = Build.Melody();
            menu.image = Build.Loading(out menu.clock);
            Build.Tagged("Exit", "exit", -8, 4.4f);
            menu.mv_inscription = Build.Sprite("Inscription", Build.Pic("Title"), 0, 4.3f).gameObject;
            menu.ml_LangSprite = new List<Sprite> { Build.Pic("CleanRus", 400, 100), Build.Pic("CleanEng", 400, 100) };
        }

        /// <summary>
        /// The picture (the background) under its dust; the mask camera draws the eraser into a 100 by 75
        /// render texture. Made first so that its Awake runs before the cleaning's.
        /// </summary>
        public static void Game()
        {
            Build.Camera();
            var cam = Build.Obj("MaskCamera", 0, 0, -10).AddComponent<Camera>();
            cam.targetTexture = new RenderTexture(100, 75, 0);
            var mask = cam.gameObject.AddComponent<MaskCamera>();
            mask.mask_camera = cam;
            mask.eraser_material = new Material((Shader)null) { mainTexture = Build.Tex("Eraser", 180, 180) };
            mask.dust = Build.Sprite("Dust", null, 0, 0, -1).gameObject;
            mask.dust1 = Build.Sprite("Dust1", null, 0, 0, -1).gameObject;
            var back = Build.Sprite("Background", null);
            back.gameObject.AddComponent<BoxCollider2D>();
            back.gameObject.AddComponent<FonClearning>();
            var game = Build.Obj("Cleaning").AddComponent<Cleaning>();
            game.backgraund = back;
            game.mv_audio = game.gameObject.AddComponent<AudioSource>();
            game.ml_scratch = Build.Clips("scratch", 3, 0.5f);
            game.mv_fon_melody = Build.Melody();
            var effect = Build.Obj("FinishEffect");
            effect.AddComponent<ParticleSystem>();
            game.prefabEfectsFinish = Build.Prefab(effect);
            game.process = Build.Obj("Process", 0, -6);
            for (int i = 0; i < Count; i++)
            {
                var item = Build.Obj("GaleryItem" + i);
                item.AddComponent<GaleryItem>().id = i;
                game.ml_prefabs_image.Add(Build.Prefab(item));
            }
            game.image = Build.Loading(out game.clock);
            game.mv_button = Build.Tagged("Next", "next", 7.5f, -4);
            Build.Tagged("Exit", "exit", -8, 4.4f);
        }
    }
}
