/*
 * Builds in code the objects that the game's own scripts expect in four scenes, and wires their
 * fields to generated sprites, sounds and child objects. Art registers sixty numbered clips once,
 * before any scene loads. Boot makes the persistent managers; the other builders each make a
 * camera and then buttons whose clicks reach a method of a controlling script through ClickCall.
 * The engine wakes objects only after a builder returns, so every field set here is in place when
 * Awake and OnEnable run.
 */
using System.Collections.Generic;
using Assets.scripts.All;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The boot scene of every program, and the kids' start screen, main menu and rate-me scene.</summary>
    public static class StartScenes
    {
        /// <summary>The sounds that SoundController loads by number.</summary>
        public static void Art()
        {
            // Paths run from Sounds/ru/m1 to Sounds/ru/m60, each with its own clip named m1 to
            // m60.
            for (int i = 1; i <= 60; i++) Resources.Register("Sounds/ru/m" + i, Build.Clip("m" + i, 1.5f));
        }

        /// <summary>The persistent managers; the manager flag loads scene 1.</summary>
        public static void Boot(string program)
        {
            Build.Camera();
            // The manager object keeps itself across loads, and with it the sound and billing managers.
            var manager = Build.Obj("Manager");
            Build.Sound(manager, "voice");
            manager.AddComponent<SoundController>();
            manager.AddComponent<BillingManager>();
            var rate = Build.Obj("RateMe").AddComponent<RateMePlugin.RateMeModule>();
            // The store page that a positive star opens: a placeholder page in this build.
            rate.storeUrl = "market://details?id=com.example.kidsgame";
            var push = Build.Obj("PushManager").AddComponent<C_PushInTime>();
            // Hour 18 and minute 0 set the notification time fields to 18:00.
            push.mv_WhenShowNotifHour = 18;
            push.mv_WhenShowNotifMinute = 0;
            var music = Build.Obj("MusicController").AddComponent<MusicController>();
            // All four sources sit on the MusicController object itself, each under its own name.
            music.Music = Build.Sound(music.gameObject, "music");
            music.Sound = Build.Sound(music.gameObject, "sound");
            music.SoundDynamic = Build.Sound(music.gameObject, "sound dynamic");
            music.Voice = Build.Sound(music.gameObject, "voice");
            // Three effect clips are turned into the array that the Sounds field takes.
            music.Sounds = Build.Clips("effect", 3).ToArray();
            // The flag is set last, once every manager exists. Because activation waits until Boot
            // returns, Awake already sees it true.
            manager.AddComponent<C_StartManagerGoogle>().isManager = true;
        }

        /// <summary>A button: a sprite with a 2D collider, a sound, the press shrink and the grow-in.</summary>
        static GameObject Button(string name, float x, float y, Transform parent, Component target, string method)
        {
            var go = Build.Sprite(name, Build.Pic(name, 150, 100), x, y, 0, parent).gameObject;
            // The sprite's name doubles as its tag, so scripts that look a button up by tag find
            // it.
            go.tag = name;
            go.AddComponent<BoxCollider2D>();
            Build.Sound(go, "click");
            go.AddComponent<C_Press>();
            var grow = go.AddComponent<C_ButtonStart>();
            grow.scale = 1f;
            grow.speed = 2f;
            // Buttons begin at 0.2 of full scale, below the scale of 1 given to C_ButtonStart.
            go.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            // A null target leaves the click wiring to the caller, as the sound switch below needs
            // its component added first.
            if (target != null) ClickCall.On(go, target, method);
            return go;
        }

        public static void StartScreen()
        {
            Build.Camera();
            var game = Build.Obj("StartGame");
            var start = game.AddComponent<C_StartGame>();
            game.AddComponent<C_TimeController>().mv_MaxOpening = 5;
            var buttons = Build.Obj("MenuButtons", 0, -1);
            start.mv_menu_buttons = buttons;
            Button("Play", 0, 0, buttons.transform, start, "f_Play");
            Button("Shop", -4, -2.5f, buttons.transform, start, "f_Shop");
            Button("Rate", 4, -2.5f, buttons.transform, start, "f_Rate");
            Button("Publisher", 0, -2.5f, buttons.transform, start, "f_Obtavel");
            // Looks for the C_PushInTime that Boot made; if none is live, the target is null and
            // Exit gets no click call.
            var push = Object.FindObjectOfType<C_PushInTime>();
            Button("Exit", -7, 3.5f, buttons.transform, push, "f_Exit");
            start.admobButton = Button("NoAds", 7, 3.5f, null, start, "f_NoAdmob");
            var sound = Button("SoundCheck", 7, -3.5f, null, null, null);
            var check = sound.AddComponent<C_SoundCheck>();
            check.ms_SpriteRenderer = sound.GetComponent<SpriteRenderer>();
            // The sprite that Button made becomes the "on" picture, and a separate SoundOff
            // picture the "off" one.
            check.ms_On = check.ms_SpriteRenderer.sprite;
            check.ms_Off = Build.Pic("SoundOff", 150, 100);
            ClickCall.On(sound, check, "f_soundCheck");
            // The shop panel is built at y 10, well above the buttons near the origin.
            var shop = Build.Obj("ShopPanel", 0, 10);
            start.mv_canvas_shop = shop;
            Build.Sprite("ShopBack", Build.Pic("ShopBack", 800, 500), 0, 10, 1, shop.transform);
            Button("Close", 3.5f, 12f, shop.transform, start, "f_Close");
            start.mv_dark = Build.Sprite("Dark", Build.Pic("Dark", 1280, 720), 0, 0, 2).gameObject;
            // The dark overlay starts inactive, so scripts on it would not wake until it is
            // switched on.
            start.mv_dark.SetActive(false);
            start.mv_inscription = Build.Sprite("Inscription", Build.Pic("Title"), 0, 3).gameObject;
            // Two title sprites, in the order TitleRus and then TitleEng.
            start.ml_LangSprite = new List<Sprite> { Build.Pic("TitleRus", 400, 150), Build.Pic("TitleEng", 400, 150) };
        }

        /// <summary>The strip of game buttons: its parent counts in pixels (0.015 world units each).</summary>
        public static void MainMenu()
        {
            Build.Camera();
            var menu = Build.Obj("MenuController").AddComponent<C_ContrButtMenu>();
            menu.speed = 10;
            menu.period = 0;
            menu.panel_active_width = 600;
            menu.mv_audio = Build.Sound(menu.gameObject, "whoosh");
            var root = Build.Obj("StripRoot");
            Build.Sound(root, "grow");
            // Scale 0.015 on the root makes one local unit of the panel 0.015 world units, so the
            // positions below are in pixels.
            root.transform.localScale = new Vector3(0.015f, 0.015f, 1);
            var panel = Build.Obj("Panel", 0, 0, 0, root.transform);
            panel.AddComponent<Controller_Pan>();
            menu.panel = panel;
            var centre = Build.Obj("Centre");
            // Flat triples: object name, the C_ContrButtMenu method its click calls, and a slot
            // number.
            var games = new[] { "Puzzle", "f_Puzzle", "1.9", "Bubble", "f_Bubble", "-1.11", "Paru", "f_Paru", "1.11", "Hunter", "f_Hunter", "2.9", "Point", "f_Point", "-1.9", "Stiralka", "f_Stiralka", "-2.9" };
            for (int i = 0; i < games.Length; i += 3)
            {
                float slot = float.Parse(games[i + 2], System.Globalization.CultureInfo.InvariantCulture);
                var sr = Build.Obj(games[i], 0, 0, 0, panel.transform).AddComponent<SpriteRenderer>();
                // Pixels-per-unit 1 makes the 150-pixel texture 150 panel units wide, which is
                // 2.25 world units.
                sr.sprite = Sprite.Create(Build.Tex(games[i], 150, 150), new Rect(0, 0, 150, 150), new Vector2(0.5f, 0.5f), 1f);
                // A slot is multiplied by -100 pixels: Puzzle's 1.9 puts it at x -190 (2.85 world
                // units left), and Stiralka's -2.9 at x 290 (4.35 right).
                sr.transform.localPosition = new Vector3(-slot * 100f, 0, 0);
                sr.gameObject.AddComponent<BoxCollider2D>();
                Build.Sound(sr.gameObject, "open");
                var item = sr.gameObject.AddComponent<C_ButtMenuItem>();
                item.centre = centre;
                // id counts the triples from 0: Puzzle is 0, Bubble 1, and so on to Stiralka 5.
                item.id = i / 3;
                menu.ml_Butt.Add(sr.gameObject);
                ClickCall.On(sr.gameObject, menu, games[i + 1]);
            }
            var strip = Build.Obj("StripScroll").AddComponent<DragStrip>();
            strip.content = panel.transform;
            // The drag area spans x -9 to 9 and y -2 to 2 (Rect takes x, y, width, height).
            strip.area = new Rect(-9, -2, 18, 4);
            var exit = Build.Sprite("Exit", Build.Pic("Exit"), -7.5f, 4, -1).gameObject;
            exit.tag = "exit";
            exit.AddComponent<BoxCollider2D>();
            Build.Sound(exit, "exit");
            // Build.Loading returns the image and hands out the clock through the out parameter;
            // both go to the menu script.
            menu.image = Build.Loading(out menu.clock);
            menu.mv_inscription = Build.Sprite("Inscription", Build.Pic("Title"), 0, 3.5f).gameObject;
            menu.ml_LangSprite = new List<Sprite> { Build.Pic("MenuRus", 400, 150), Build.Pic("MenuEng", 400, 150) };
        }

        /// <summary>Five stars (the last two positive) and the texts of the rating dialogue.</summary>
        public static void RateMe()
        {
            Build.Camera();
            for (int i = 0; i < 5; i++)
            {
                // Stars stand at x -4, -2, 0, 2 and 4.
                var star = Build.Obj("Star" + (i + 1), -4 + 2 * i, 0);
                // i >= 3 marks stars 4 and 5 as positive.
                star.AddComponent<RateMePlugin.StarScript>().positive = i >= 3;
                star.GetComponent<Image>().sprite = Build.Pic("Star");
                star.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            }
            Build.Obj("Title", 0, 2.5f).AddComponent<RateMePlugin.TextScript>().GetComponent<Text>().text = "Rate the game";
        }
    }
}
