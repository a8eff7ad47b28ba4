/*
 * Rebuilds the engine's scene list for one program each time Install runs, so a scene's build
 * index is its position in the order of Add calls. Each scene group registers its art only on the
 * first Install, guarded by a static flag, because Resources.Register appends and a second round
 * would add duplicates. Boot is always index 0. The "puzzles" program gets its own menu, ten map
 * scenes and the puzzle modes, while the other programs share the kids' scenes.
 */
using System;
using UnityEngine;

namespace Host
{
    /// <summary>The scenes of each program by name, in build order (index 0 is the boot scene).</summary>
    public static class SceneTable
    {
        /// <summary>
        /// Each block makes a map scene whose name adds "Level": "Basket" gives "BasketLevel".
        /// </summary>
        public static readonly string[] Blocks = { "Basket", "Bicycle", "Car", "Garden", "Orchestra", "Phone", "Proff", "Scales", "Shop", "Supermarket" };
        static bool art;

        public static void Install(string program)
        {
            Engine.Scenes.Clear();
            if (!art)
            {
                art = true;
                StartScenes.Art();
                KidsPuzzleScenes.Art();
                BubbleScenes.Art();
                PairsScenes.Art();
                PhotoHuntScenes.Art();
                DotScenes.Art();
                CleaningScenes.Art();
                PuzzleMenuScenes.Art();
                MapScenes.Art();
                PuzzleModeScenes.Art();
                LayoutScenes.Art();
            }
            // The boot builder captures program, so Boot knows which program it starts.
            Add("boot", () => StartScenes.Boot(program));
            // The layout program opens its menu first; its games lead on into the kids' scenes.
            if (program == "layout") Add("Menu", LayoutScenes.Menu);
            if (program != "puzzles")
            {
                Add("start", StartScenes.StartScreen);
                Add("mainmenu", StartScenes.MainMenu);
                Add("sobiralka", KidsPuzzleScenes.Gallery);
                // Two names lead to one builder, so a script that loads either name gets the same
                // scene.
                Add("ChoiseMenu", KidsPuzzleScenes.Gallery);
                Add("combined", KidsPuzzleScenes.Swap);
                Add("HexCombined", KidsPuzzleScenes.Hex);
                Add("bubble", BubbleScenes.Bubble);
                Add("paru", PairsScenes.Pairs);
                Add("my_game", PhotoHuntScenes.Menu);
                Add("fotogame", PhotoHuntScenes.Game);
                Add("menu_point", DotScenes.Gallery);
                Add("point", DotScenes.Game);
                Add("menu_stiralka", CleaningScenes.Gallery);
                Add("stiralka", CleaningScenes.Game);
                Add("RateMeScene", StartScenes.RateMe);
                if (program == "kids") Add("Menu", LayoutScenes.Menu);
                Add("Levels", LayoutScenes.Levels);
                Add("Galery", LayoutScenes.Galery);
            }
            else
            {
                Add("Main-", PuzzleMenuScenes.Menu);
                Add("ChoiseMenu", PuzzleMenuScenes.Menu);
                // Each lambda captures its own block name, so BasketLevel builds the Basket map.
                foreach (var block in Blocks) { var b = block; Add(b + "Level", () => MapScenes.Map(b)); }
                Add("Fifteen", PuzzleModeScenes.Fifteen);
                Add("Combined", PuzzleModeScenes.Combined);
                Add("Exchange", PuzzleModeScenes.Exchange);
                Add("Turn", PuzzleModeScenes.Turn);
                Add("TwoPhotosChange", PuzzleModeScenes.TwoPhotosChange);
                Add("HexCombined", PuzzleModeScenes.HexCombined);
                Add("HexExchange", PuzzleModeScenes.HexExchange);
                Add("HexTurns", PuzzleModeScenes.HexTurns);
            }
        }

        static void Add(string name, Action build) { Engine.AddScene(name, build); }
    }
}
