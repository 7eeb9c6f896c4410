// Stand-in for UnityEngine.SceneManagement, written for this project. A scene is data that the engine holds, so
// the host program registers a builder for each scene name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static AsyncOperation pending;

        /// <summary>For the host program: what loading the scene builds.</summary>
        public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

        /// <summary>Destroys the current scene's objects, but those kept by DontDestroyOnLoad, and builds the scene.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                Engine.DestroyNow(go);
            Engine.Build(scenes[sceneName]);
            Debug.Log("Scene loaded: " + sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => pending = new AsyncOperation { sceneName = sceneName };

        internal static void Activate()
        {
            if (pending == null || !pending.allowSceneActivation)
                return;
            AsyncOperation loading = pending;
            pending = null;
            LoadScene(loading.sceneName);
            loading.progress = 1;
        }
    }
}
