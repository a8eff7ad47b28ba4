using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>The photo hunt: the mode menu (my_game) and the card game (fotogame).</summary>
    public static class PhotoHuntScenes
    {
        /// <summary>The cards (C_Item ids 0..11); an animal's wish is sound m(20 + id) for each card it wants.</summary>
        const int Cards = 12, WishSound = 20;

        public static void Art() { }

        /// <summary>A sprite with a 2D collider, a tag and silent sounds.</summary>
        static GameObject Tappable(string name, int size, float x, float y, int sounds, string tag = "Untagged")
        {
            var go = Build.Sprite(name, Build.Pic(name, size, size), x, y).gameObject;
            go.tag = tag;
            go.AddComponent<BoxCollider2D>();
            for (int i = 0; i < sounds; i++) Build.Sound(go, name + " sound" + i);
            return go;
        }

        /// <summary>Three mode buttons (the parts a grant opens), each with a halo behind it, and the exit.</summary>
        public static void Menu()
        {
            Build.Camera();
            var menu = Build.Obj("FotoMenu").AddComponent<C_FotoMenu>();
            menu.period = 5;
            menu.mv_fon_melody = Build.Melody(60, "FonMelody");
            for (int i = 0; i < 3; i++)
            {
                var b = Tappable("Mode" + (i + 1), 300, -5 + 5 * i, -0.5f, 2);
                b.AddComponent<C_FotoButton>().button = (C_FotoEnum.mode)i;
                var halo = Build.Sprite("Halo" + (i + 1), Build.Pic("Halo", 360, 360), b.transform.position.x, -0.5f, 1, b.transform).gameObject;
                halo.SetActive(false);
                menu.ml_ButtonOreol.Add(halo);
                menu.ml_PartsForOpen.Add(b);
            }
            Tappable("Exit", 100, -8, 4.2f, 1, "exit");
        }

        /// <summary>
        /// The controller with its shutter, the photo view with three frames, the card and animal
        /// prefabs with their places, the exit and the new-round button.
        /// </summary>
        public static void Game()
        {
            Build.Camera();
            var go = Build.Obj("FotoGame");
            var game = go.AddComponent<C_FotoGameContr>();
            game.period = 3;
            game.period_pod = 6;
            game.mv_fon_melody = Build.Melody(60, "FonMelody");
            game.audio = Build.Sound(go, "effect");
            // Clip 0: a wrong card, 1: a found card, 2: a new round.
            game.ml_AudioClips = Build.Clips("foto effect", 3);
            for (int i = 0; i < 4; i++) { game.mv_Pos4.Add(new Vector3(1.5f + 3.5f * (i % 2), 1.8f - 3.6f * (i / 2), 0)); game.mv_Scale4.Add(Vector3.one); }
            for (int i = 0; i < 6; i++) { game.mv_Pos6.Add(new Vector3(3.2f * (i % 3), 1.8f - 3.6f * (i / 3), 0)); game.mv_Scale6.Add(new Vector3(0.9f, 0.9f, 1)); }
            for (int i = 0; i < Cards; i++)
            {
                var card = Build.Sprite("Card" + i, Build.Pic("Card" + i, 250, 250)).gameObject;
                card.AddComponent<BoxCollider2D>();
                card.AddComponent<C_Item>().Id = i;
                game.ml_Card.Add(Build.Prefab(card));
            }
            Animals(1, typeof(C_FotoEnum.one), game.ml_AnimalsOne, game.mv_PosOneAnimalF, game.mv_ScaleOneAnimalF, game.mv_PosOneAnimalonFoto, game.mv_ScaleOneAnimalonFoto);
            Animals(2, typeof(C_FotoEnum.two), game.ml_AnimalsTwo, game.mv_PosTwoAnimalF, game.mv_ScaleTwoAnimalF, game.mv_PosTwoAnimalFonFoto, game.mv_ScaleTwoAnimalonFoto);
            Animals(3, typeof(C_FotoEnum.three), game.ml_AnimalsThree, game.mv_PosThreeAnimalF, game.mv_ScaleThreeAnimalF, game.mv_PosThreeAnimalonFoto, game.mv_ScaleThreeAnimalonFoto);

            var view = Build.Obj("FotoView");
            Build.Sound(view, "photo");
            Build.Sprite("Photo", Build.Pic("Photo", 600, 450), 0, 0, 1, view.transform);
            var frames = view.AddComponent<C_FotoView>();
            for (int i = 0; i < 3; i++)
            {
                var frame = Build.Sprite("Frame" + i, Build.Pic("Frame" + i, 640, 490), 0, 0, 0.5f, view.transform).gameObject;
                frame.SetActive(false);
                frames.ml_ramka.Add(frame);
            }
            view.SetActive(false);
            game.mv_FotoView = view;

            var fish = go.AddComponent<C_NeedFish>();
            fish.mv_FotoView = view;
            var shutter = Build.Obj("Shutter", 0, 0, -2);
            fish.m_transFotoParent = shutter.transform;
            for (int i = 0; i < 6; i++) fish.ml_foroSides.Add(Build.Sprite("Blade" + i, Build.Pic("Blade", 600, 200), 0, 0, -2, shutter.transform).transform);
            shutter.SetActive(false);

            // Not where the menu's exit is: the release of a tap here reaches the menu.
            Tappable("Exit", 100, -8, -4.2f, 1, "exit");
            Tappable("NewRound", 300, 8, 4.2f, 0).AddComponent<C_InterfaceButton>();
        }

        /// <summary>
        /// One animal prefab per name of the mode's enum, a part for each animal in it; animal k
        /// wants the cards k, k + 5 and k + 10 (as many as the mode), and says each wish.
        /// </summary>
        static void Animals(int mode, Type names, List<GameObject> prefabs, List<Vector3> pos, List<Vector3> scale, List<Vector3> fotoPos, List<Vector3> fotoScale)
        {
            var values = Enum.GetValues(names);
            for (int k = 0; k < values.Length; k++)
            {
                var a = Build.Obj(values.GetValue(k).ToString());
                for (int j = 0; j < mode; j++) Build.Sprite("Part" + j, Build.Pic("Animal", 150, 300), 1.5f * j - 0.75f * (mode - 1), 0, 0, a.transform);
                var ids = Enumerable.Range(0, mode).Select(j => (k + 5 * j) % Cards).ToList();
                var wishes = ids.Select(id => new AnimalSettings { index = id, soundIndex = WishSound + id }).ToList();
                if (mode == 1) { var c = a.AddComponent<C_AnimalButtOne>(); c.butt = (C_FotoEnum.one)k; c.mv_CardsId = ids; c.mv_CardsSettings = wishes; }
                if (mode == 2) { var c = a.AddComponent<C_AnimalButtTwo>(); c.butt = (C_FotoEnum.two)k; c.mv_CardsId = ids; c.mv_CardsSettings = wishes; }
                if (mode == 3) { var c = a.AddComponent<C_AnimalButtThree>(); c.butt = (C_FotoEnum.three)k; c.mv_CardsId = ids; c.mv_CardsSettings = wishes; }
                prefabs.Add(Build.Prefab(a));
                pos.Add(new Vector3(-5.5f, -0.5f, 0));
                scale.Add(Vector3.one);
                fotoPos.Add(new Vector3(0, -0.3f, 0));
                fotoScale.Add(new Vector3(0.8f, 0.8f, 1));
            }
        }
    }
}
