// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registers; loading replaces the non-kept roots.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => buildIndex >= 0;
        public bool IsValid() => buildIndex >= 0;
        /// <summary>
        /// Gives every live, non-kept root, whatever scene built it, while Unity returns only the
        /// roots of this scene.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Engine.roots.Where(g => g.live && !g.kept).ToArray();
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static int pending = -1;

        /// <summary>Stand-in only: build index = registration order.</summary>
        public static void Register(string name, Action build) { scenes.Add((name, build)); }
        internal static void Reset() { scenes.Clear(); active = new Scene { name = "", buildIndex = -1 }; pending = -1; }

        public static Scene GetActiveScene() => active;

        static int IndexOf(string name)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }
        static bool Valid(int index)
        {
            if (index >= 0 && index < scenes.Count) return true;
            Debug.LogError("Scene with build index " + index + " couldn't be loaded");
            return false;
        }

        /// <summary>Applied at the start of the next frame, as Unity loads it in the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { if (Valid(sceneBuildIndex)) pending = sceneBuildIndex; }
        public static void LoadScene(string sceneName) => LoadScene(IndexOf(sceneName));

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(IndexOf(sceneName));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!Valid(sceneBuildIndex)) return null;
            var op = new AsyncOperation();
            // Loads over a few frames up to 0.9, then activates when allowed.
            op.poll = o =>
            {
                // Progress rises by a fixed 0.3 per poll (0.3, 0.6, then 0.9), not by real load
                // work as in Unity.
                if (o.progress < 0.9f) { o.progress = Math.Min(0.9f, o.progress + 0.3f); return false; }
                if (!o.allowSceneActivation) return false;
                Load(sceneBuildIndex);
                return true;
            };
            Engine.operations.Add(op);
            return op;
        }

        internal static void ApplyPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            Load(index);
        }

        static void Load(int index)
        {
            foreach (var root in Engine.roots.ToList())
                if (!root.kept && !root.destroyed) Engine.DestroyNow(root);
            active = new Scene { name = scenes[index].name, buildIndex = index };
            Debug.Log("[scene] " + active.name);
            Engine.RaiseSceneLoading();
            Engine.BeginBatch();
            try { scenes[index].build(); }
            finally { Engine.EndBatch(); }
        }
    }
}
