/*
 * Turns each typed line into simulated pointer or key input, a reflective method call, or a
 * printout of live objects, prefs or the scene. Input commands then advance the engine by one or
 * more frames. Start must run first: it fills the scene table and loads scene 0. Run splits the
 * line on spaces and tabs and dispatches on the first word. It prints bad arguments as a message
 * instead of letting them throw. Coordinates are typed in world units and converted to screen
 * pixels through the main camera before they reach Input.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>The typed commands: positions are world coordinates, as `show` prints them.</summary>
    public static class Commands
    {
        const string Help = @"commands (X Y are world coordinates, as `show` prints them):
  click X Y            press and release there
  down X Y / move X Y / up X Y   press, move (held or not), release
  drag X1 Y1 X2 Y2     press, move across, release
  tap NAME             click on the named object
  call NAME METHOD [ARG]   what a UI button or animation event calls on that object (public)
  key NAME             hold a key for one frame (Escape)
  wait SECONDS         let the frames run
  show [TEXT]          the live objects (only those whose name holds TEXT)
  prefs                the saved player prefs
  scene                the open scene
  help / quit";

        /// <summary>Fills the scene table of the program, opens the boot scene and lets it start.</summary>
        public static void Start(string program)
        {
            // The table must be filled before LoadScene(0), which otherwise reports the scene as
            // missing. Run(0.1f) then plays 5 frames (0.1 / 0.02), so Start methods run and the
            // boot scene can request its next load.
            SceneTable.Install(program);
            Engine.LoadScene(0);
            Engine.Run(0.1f);
        }

        /// <summary>Runs one command line; false on quit, or once the game has quit.</summary>
        public static bool Run(string line)
        {
            // RemoveEmptyEntries makes runs of spaces or tabs count as one separator, so a blank
            // line gives no words and is ignored.
            var a = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return true;
            try
            {
                switch (a[0])
                {
                    // A click spans two frames: the first sets the button held (a down edge), and
                    // the second releases it (an up edge).
                    case "click": Press(P(a, 1), true); Press(P(a, 1), false); break;
                    case "down": Press(P(a, 1), true); break;
                    // Move keeps the current held state, so a move between down and up drags,
                    // while a move without a press only hovers.
                    case "move": Input.SetPointer(Screen(P(a, 1)), Input.GetMouseButton(0)); Engine.Frame(); break;
                    case "up": Press(P(a, 1), false); break;
                    case "drag": Drag(P(a, 1), P(a, 3)); break;
                    case "tap": Tap(a[1]); break;
                    // Everything after the method name is joined back with single spaces, so an
                    // argument may hold spaces. With only three words, arg is null and a
                    // parameterless method is sought.
                    case "call": Call(a[1], a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null); break;
                    // Parsing ignores case, so "escape" works. An unknown name throws
                    // ArgumentException, which the catch below prints.
                    case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Engine.Frame(); break;
                    case "wait": Engine.Run(F(a[1])); break;
                    case "show": Show(a.Length > 1 ? a[1] : ""); break;
                    case "prefs": foreach (var kv in PlayerPrefs.All) Console.WriteLine(kv.Key + " = " + kv.Value); break;
                    case "scene": Console.WriteLine("scene " + Engine.SceneIndex + ": " + Engine.SceneName); break;
                    case "help": Console.WriteLine(Help); break;
                    case "quit": case "exit": return false;
                    default: Console.WriteLine("unknown command '" + a[0] + "' (try help)"); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidCastException)
            {
                Console.WriteLine("cannot do that: " + e.Message + " (try help)");
            }
            // Returns false once a script has called Application.Quit during the frames just run,
            // so the caller stops reading commands.
            return !Engine.Quitting;
        }

        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
        /// <summary>
        /// Reads two numbers starting at word i: "drag 1 2 3 4" gives P(a, 1) = (1, 2) and P(a, 3)
        /// = (3, 4).
        /// </summary>
        static Vector2 P(string[] a, int i) { return new Vector2(F(a[i]), F(a[i + 1])); }

        static Vector2 Screen(Vector2 world)
        {
            var cam = Camera.main;
            // Without a main camera the world point is passed on unchanged and taken as screen
            // pixels.
            return cam == null ? world : (Vector2)cam.WorldToScreenPoint(world);
        }

        /// <summary>
        /// Each call sets the pointer and runs exactly one frame, so Input sees the held state
        /// change on that frame.
        /// </summary>
        public static void Press(Vector2 world, bool held)
        {
            Input.SetPointer(Screen(world), held);
            Engine.Frame();
        }

        public static void Drag(Vector2 from, Vector2 to)
        {
            Press(from, true);
            // Ten held steps at 10%, 20% … 100% of the way, then a release at the end point: 12
            // frames in all. From (0, 0) to (5, 0) the steps are 0.5 apart.
            for (int i = 1; i <= 10; i++) Press(Vector2.Lerp(from, to, i / 10f), true);
            Press(to, false);
        }

        static GameObject Named(string name, bool activeOnly)
        {
            // An exact name wins over the "(Clone)" name that Instantiate gives. Among equal
            // names, the first object made is taken, since Objects keeps creation order.
            return Engine.Objects.FirstOrDefault(g => g.name == name && (!activeOnly || g.activeInHierarchy))
                ?? Engine.Objects.FirstOrDefault(g => g.name == name + "(Clone)" && (!activeOnly || g.activeInHierarchy));
        }

        /// <summary>Clicks the middle of the named active object's collider (or its position).</summary>
        public static void Tap(string name)
        {
            var go = Named(name, true);
            if (go == null) { Console.WriteLine("no active object named '" + name + "'"); return; }
            Vector3 at = go.transform.position;
            var c3 = go.GetComponent<Collider>();
            var c2 = go.GetComponent<Collider2D>();
            // A 3D collider is preferred over a 2D one; with neither, the transform position is
            // clicked.
            if (c3 != null) at = c3.bounds.center; else if (c2 != null) at = c2.bounds.center;
            Press(at, true);
            Press(at, false);
        }

        /// <summary>Calls a method of one of the named object's scripts, as a button or an animation event does.</summary>
        public static void Call(string name, string method, string arg)
        {
            // Active objects are preferred, but an inactive one is still accepted, because calling
            // a method needs no pointer.
            var go = Named(name, true) ?? Named(name, false);
            if (go == null) { Console.WriteLine("no object named '" + name + "'"); return; }
            foreach (var c in go.GetComponents<Component>())
            {
                var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m == null) continue;
                object[] args = null;
                if (arg != null)
                {
                    var t = m.GetParameters()[0].ParameterType;
                    // Enums are parsed by name and other types go through Convert.ChangeType with
                    // the invariant culture; for example, "1.5" becomes 1.5f for a float
                    // parameter. A failed parse throws to Run's catch.
                    args = new[] { t.IsEnum ? Enum.Parse(t, arg) : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture) };
                }
                object r;
                try { r = m.Invoke(c, args); }
                catch (TargetInvocationException e) { Engine.Report("exception: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); r = null; }
                // A returned IEnumerator is run as a coroutine. A frame then runs, so the call's
                // effects and the coroutine's first step take place before the prompt returns.
                if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
                Engine.Frame();
                return;
            }
            Console.WriteLine("'" + name + "' has no method " + method);
        }

        static void Show(string filter)
        {
            // Only root objects start a walk; children are reached through their transforms, so
            // each object prints once.
            foreach (var go in Engine.Objects.Where(g => ReferenceEquals(g.transform.parent, null))) Show(go.transform, 0, filter);
        }

        static void Show(Transform t, int depth, string filter)
        {
            var go = t.gameObject;
            // An object whose name fails the filter is skipped, but its children are still
            // visited, so a deep match prints indented under unprinted ancestors. An empty filter
            // matches every name.
            if (go.name.Contains(filter)) Console.WriteLine(new string(' ', depth * 2) + Describe(go));
            foreach (Transform c in t) Show(c, depth + 1, filter);
        }

        public static string Describe(GameObject go)
        {
            var p = go.transform.position;
            // Every part after the position is added only when it differs from the default (no
            // rotation, unit scale, order 0, speed 1, white), which keeps lines short.
            string s = string.Format(CultureInfo.InvariantCulture, "{0}{1} at ({2:0.##}, {3:0.##}, {4:0.##})", go.name, go.activeInHierarchy ? "" : " [inactive]", p.x, p.y, p.z);
            var e = go.transform.eulerAngles;
            if (e != Vector3.zero) s += string.Format(CultureInfo.InvariantCulture, " rot ({0:0.#}, {1:0.#}, {2:0.#})", e.x, e.y, e.z);
            var sc = go.transform.localScale;
            if (sc != Vector3.one) s += string.Format(CultureInfo.InvariantCulture, " scale ({0:0.##}, {1:0.##})", sc.x, sc.y);
            var sr = go.GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null)
            {
                s += " sprite " + sr.sprite.name;
                // A sprite of a sheet is cut from the sheet's texture.
                if (sr.sprite.texture != null && sr.sprite.texture.name != sr.sprite.name) s += " sheet " + sr.sprite.texture.name;
            }
            var r = go.GetComponent<Renderer>();
            if (r != null && r.sortingOrder != 0) s += " order " + r.sortingOrder;
            var an = go.GetComponent<Animator>();
            if (an != null)
            {
                foreach (var kv in an.All) s += " " + kv.Key + "=" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                if (an.speed != 1) s += string.Format(CultureInfo.InvariantCulture, " speed {0:0.##}", an.speed);
            }
            if (sr != null && sr.color != Color.white) s += " " + sr.color;
            var tm = go.GetComponent<TextMesh>();
            if (tm != null) s += " text \"" + tm.text + "\"";
            var tx = go.GetComponent<UnityEngine.UI.Text>();
            if (tx != null) s += " text \"" + tx.text + "\"";
            var im = go.GetComponent<UnityEngine.UI.Image>();
            if (im != null && im.color != Color.white) s += " " + im.color;
            return s;
        }
    }
}
