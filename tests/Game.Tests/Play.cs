using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
            NewProcess(seed);
            if (before != null) before();
            if (scene == null) { Commands.Start(program); return; }
            SceneTable.Install(program);
            Engine.LoadScene(scene);
            Engine.Run(0.1f);
        }

        /// <summary>What a new process has: no objects, prefs or loads, the game's static fields as they start.</summary>
        public static void NewProcess(int seed = 1)
        {
            Engine.Reset();
            FreshStatics();
            Engine.Echo = false;
            Engine.PrefsPath = null;
            Random.InitState(seed);
        }

        static List<KeyValuePair<FieldInfo, object>> statics;

        /// <summary>The game's static fields as a new process has them (taken at the first start).</summary>
        static void FreshStatics()
        {
            if (statics == null)
                statics = typeof(C_Split).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly)
                    .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
            foreach (var kv in statics) kv.Key.SetValue(null, kv.Value);
        }

        public static void Do(params string[] lines) { foreach (var l in lines) Commands.Run(l); }
        public static void Wait(float seconds) { Engine.Run(seconds); }
        public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(g => g.name == name); }
        public static bool Printed(string text) { return Engine.Output.Any(l => l.Contains(text)); }
        public static string Scene { get { return Engine.SceneName; } }
    }
}
