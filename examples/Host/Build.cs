using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    // Small builders for scenes and prefabs: what the Unity editor would have made.
    public static class Build
    {
        // A UI object (RectTransform) under parent, with the given components.
        public static GameObject Go(string name, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name);
            if (go.GetComponent<RectTransform>() == null)
                go.AddComponent<RectTransform>();
            if (parent != null)
                go.transform.SetParent(parent, false);
            foreach (var t in components)
                go.AddComponent(t);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        public static Text Text(Transform parent, string name, string text = "")
        {
            var t = Add<Text>(Go(name, parent));
            t.text = text;
            return t;
        }

        public static Image Image(Transform parent, string name, string sprite = null)
        {
            var img = Add<Image>(Go(name, parent));
            if (sprite != null)
                img.sprite = Resources.Load<Sprite>(sprite);
            return img;
        }

        // Image + Button; OnClick wired to target.method as the Inspector would.
        public static Button Button(Transform parent, string name, Object target = null, string method = null)
        {
            var img = Image(parent, name);
            var btn = Add<Button>(img.gameObject);
            btn.image = img;
            if (target != null && method != null)
                btn.onClick.AddPersistentListener(target, method);
            return btn;
        }

        // Creates each missing part of "a/b/c" under parent; returns the last.
        public static GameObject Child(Transform parent, string path)
        {
            var cur = parent;
            foreach (var part in path.Split('/'))
            {
                var next = cur.Find(part);
                if (next == null)
                    next = Go(part, cur).transform;
                cur = next;
            }
            return cur.gameObject;
        }
    }
}
