using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Drives the program as a player does: through the host's scene table and typed commands.</summary>
    public static class Play
    {
        /// <summary>A fresh start of the program (no prefs) at its boot scene, or straight at a scene.</summary>
        public static void Start(string program, string scene = null, int seed = 1, System.Action before = null)
        {
            Engine.Reset();
            Engine.Echo = false;
            Engine.PrefsPath = null;
            Random.InitState(seed);
            if (before != null) before();
            if (scene == null) { Commands.Start(program); return; }
            SceneTable.Install(program);
            Engine.LoadScene(scene);
            Engine.Run(0.1f);
        }

        public static void Do(params string[] lines) { foreach (var l in lines) Commands.Run(l); }
        public static void Wait(float seconds) { Engine.Run(seconds); }
        public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(g => g.name == name); }
        public static bool Printed(string text) { return Engine.Output.Any(l => l.Contains(text)); }
        public static string Scene { get { return Engine.SceneName; } }
    }
}
