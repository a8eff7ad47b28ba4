// Stand-in for the engine's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): UI
// elements keep their values; a press is handed to the nearest pointer-down handler whose object
// holds the point in a collider.
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1f;
        public bool wholeNumbers;
        float _value;
        public float value { get { return _value; } set { _value = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); } }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
    }

    public class EventSystem : Behaviour
    {
        /// <summary>The frame loop calls this on a press: the nearest handler under the pointer gets it.</summary>
        internal static void PointerDown(Vector3 screen)
        {
            var cam = Camera.main;
            if (cam == null) return;
            Vector2 p = cam.ScreenToWorldPoint(screen);
            var ray = cam.ScreenPointToRay(screen);
            var objects = Physics2D.OverlapPointAll(p).Select(c => c.gameObject)
                .Concat(Physics.RaycastAll(ray).Select(h => h.collider.gameObject));
            foreach (var go in objects)
            {
                var handlers = go.GetComponents<IPointerDownHandler>().Where(h => ((Behaviour)h).isActiveAndEnabled).ToList();
                if (handlers.Count == 0) continue;
                var data = new PointerEventData { position = screen };
                foreach (var h in handlers) h.OnPointerDown(data);
                return;
            }
        }
    }
}
