using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>What the scene builders share: objects, placeholder art and silent clips.</summary>
    public static class Build
    {
        /// <summary>An empty object at a world position, under a parent if one is given.</summary>
        public static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.position = new Vector3(x, y, z);
            return go;
        }

        /// <summary>An object showing a sprite.</summary>
        public static SpriteRenderer Sprite(string name, Sprite sprite, float x = 0, float y = 0, float z = 0, Transform parent = null)
        {
            var sr = Obj(name, x, y, z, parent).AddComponent<SpriteRenderer>();
            sr.sprite = sprite;
            return sr;
        }

        /// <summary>The scene's main camera at z = -10, orthographic.</summary>
        public static Camera Camera(float size = 5f, float x = 0, float y = 0)
        {
            var go = Obj("Main Camera", x, y, -10);
            go.tag = "MainCamera";
            var cam = go.AddComponent<Camera>();
            cam.orthographicSize = size;
            return cam;
        }

        static readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        /// <summary>A blank placeholder texture of a set size (one per name).</summary>
        public static Texture2D Tex(string name, int w = 256, int h = 256)
        {
            Texture2D t;
            if (!textures.TryGetValue(name + w + "x" + h, out t))
                textures[name + w + "x" + h] = t = new Texture2D(w, h) { name = name };
            return t;
        }

        /// <summary>A blank placeholder sprite of w by h pixels (100 pixels a world unit).</summary>
        public static Sprite Pic(string name, int w = 100, int h = 100)
        {
            var s = UnityEngine.Sprite.Create(Tex(name, w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        /// <summary>Placeholder sprites named prefix0, prefix1, ...</summary>
        public static List<Sprite> Pics(string prefix, int count, int w = 100, int h = 100)
        {
            var list = new List<Sprite>();
            for (int i = 0; i < count; i++) list.Add(Pic(prefix + i, w, h));
            return list;
        }

        /// <summary>A silent clip of a set length.</summary>
        public static AudioClip Clip(string name, float seconds = 1f)
        {
            return AudioClip.Create(name, (int)(seconds * 22050), 1, 22050, false);
        }

        public static List<AudioClip> Clips(string prefix, int count, float seconds = 1f)
        {
            var list = new List<AudioClip>();
            for (int i = 0; i < count; i++) list.Add(Clip(prefix + i, seconds));
            return list;
        }

        /// <summary>Adds an audio source with a silent clip to the object.</summary>
        public static AudioSource Sound(GameObject go, string clip = null, float seconds = 1f)
        {
            var a = go.AddComponent<AudioSource>();
            a.clip = Clip(clip ?? go.name, seconds);
            return a;
        }

        /// <summary>What the scripts' camera ray picks by tag: a sprite with a 3D collider and a sound.</summary>
        public static GameObject Tagged(string name, string tag, float x, float y, float z = -1, int w = 100, int h = 100, string sound = "click")
        {
            var go = Sprite(name, Pic(name, w, h), x, y, z).gameObject;
            go.tag = tag;
            go.AddComponent<BoxCollider>();
            Sound(go, sound);
            return go;
        }

        /// <summary>Four background melodies on one object: the scripts play one of them.</summary>
        public static GameObject Melody(float seconds = 30, string name = "Melody")
        {
            var go = Obj(name);
            for (int i = 0; i < 4; i++) Sound(go, "melody" + i, seconds);
            return go;
        }

        /// <summary>The loading picture with its clock, hidden until a scene loads.</summary>
        public static GameObject Loading(out GameObject clock)
        {
            var image = Sprite("Loading", Pic("Loading", 1280, 720), 0, 0, -5).gameObject;
            clock = Sprite("Clock", Pic("Clock"), 0, 0, -6, image.transform).gameObject;
            image.SetActive(false);
            return image;
        }

        /// <summary>Takes the object out of the scene: only Instantiate copies it.</summary>
        public static GameObject Prefab(GameObject go) { return Engine.Prefab(go); }

        /// <summary>A placeholder picture at a resource path, as a texture and as a sprite.</summary>
        public static Sprite Resource(string path, int w = 256, int h = 256)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            var s = UnityEngine.Sprite.Create(new Texture2D(w, h) { name = name }, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
            s.name = name;
            Resources.Register(path, s.texture);
            Resources.Register(path, s);
            return s;
        }

        /// <summary>A sheet of placeholder sprites at one resource path, named name_0, name_1, ...</summary>
        public static void Sheet(string path, int count, int w = 100, int h = 100)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            for (int i = 0; i < count; i++) Resources.Register(path, Pic(name + "_" + i, w, h));
        }
    }
}
