// Stand-in for the Unity engine: scenes by build index, loaded whole or in the background, and the
// UI Text and Slider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public float progress;
        public bool allowSceneActivation = true;
        public bool isDone;
        internal int sceneBuildIndex;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The host registers each build index with its scene's name and what the scene holds.</summary>
        public static readonly Dictionary<int, (string name, Action build)> scenes = new();
        static Scene active;
        internal static int? pending;
        internal static AsyncOperation loading;

        public static Scene GetActiveScene() => active;

        // The load happens at the end of the frame, as the engine's does.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => loading = new AsyncOperation { sceneBuildIndex = sceneBuildIndex };

        // Progress climbs to 0.9 and waits there until activation is allowed; the scene then loads at the end of the frame.
        internal static void Progress()
        {
            if (loading == null) return;
            loading.progress = Mathf.MoveTowards(loading.progress, 0.9f, Engine.Step);
            if (!loading.allowSceneActivation || loading.progress < 0.9f) return;
            loading.isDone = true;
            pending = loading.sceneBuildIndex;
            loading = null;
        }

        internal static void LoadPending()
        {
            if (pending is not int index) return;
            pending = null;
            if (!scenes.TryGetValue(index, out var scene))
            {
                Engine.Print($"error: scene {index} is not in the build");
                return;
            }
            foreach (var go in Engine.objects.Where(go => go.transform.parent == null && !go.keep).ToList()) Engine.Remove(go);
            active = new Scene { buildIndex = index, name = scene.name };
            Engine.Print($"scene {scene.name} ({index}) loaded");
            scene.build();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string current;

        public string text
        {
            get => current;
            set
            {
                if (value != current) Engine.Print($"{gameObject.name}: {value}");
                current = value;
            }
        }
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
