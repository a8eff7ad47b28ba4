using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The engine's click wiring (a UI button's or event trigger's on-click list, set in the scene):
    /// a press and a release on this object's collider call a method of a script.
    /// </summary>
    public class ClickCall : MonoBehaviour
    {
        public Component target;
        public string method;
        public string arg;
        bool pressed;
        Vector3 pressedAt;

        public static ClickCall On(GameObject go, Component target, string method, string arg = null)
        {
            var c = go.AddComponent<ClickCall>();
            c.target = target; c.method = method; c.arg = arg;
            return c;
        }

        bool Over()
        {
            var cam = Camera.main;
            if (cam == null) return false;
            Vector2 p = cam.ScreenToWorldPoint(Input.mousePosition);
            var c2 = Physics2D.OverlapPointAll(p).FirstOrDefault();
            var c3 = Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition)).Select(h => h.collider).FirstOrDefault();
            return (c2 != null && c2.gameObject == gameObject) || (c3 != null && c3.gameObject == gameObject);
        }

        void LateUpdate()
        {
            if (Input.GetMouseButtonDown(0)) { pressed = Over(); pressedAt = Input.mousePosition; }
            if (!Input.GetMouseButtonUp(0)) return;
            // A release after dragging more than 10 pixels is a swipe, not a click.
            if (pressed && Over() && Vector3.Distance(pressedAt, Input.mousePosition) <= 10f) Invoke();
            pressed = false;
        }

        public void Invoke()
        {
            var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .First(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            object[] args = arg == null ? null : new[] { System.Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            var r = m.Invoke(target, args);
            if (r is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r);
        }
    }

    /// <summary>
    /// The engine's scroll view: while the pointer is held after a press inside the area, the
    /// content follows it sideways (or up and down).
    /// </summary>
    public class DragStrip : MonoBehaviour
    {
        public Transform content;
        public bool vertical;
        public Rect area = new Rect(-100, -100, 200, 200);
        Vector3 last;
        bool dragging;

        void Update()
        {
            var cam = Camera.main;
            if (cam == null) return;
            var p = cam.ScreenToWorldPoint(Input.mousePosition);
            if (Input.GetMouseButtonDown(0)) { dragging = area.Contains(new Vector2(p.x, p.y)); last = p; }
            if (!Input.GetMouseButton(0)) { dragging = false; return; }
            if (!dragging) return;
            var d = p - last;
            content.position += vertical ? new Vector3(0, d.y, 0) : new Vector3(d.x, 0, 0);
            last = p;
        }
    }
}
