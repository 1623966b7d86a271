/*
 * Loads scenes by name and records the target in LastSceneName. By default it opens the "Loader"
 * scene instead, and the SceneLoader there reads LastSceneName, loads that scene and calls
 * NotifyLoad. A completion callback waits in OnLoadCallback until NotifyLoad runs it once and
 * clears it.
 */
using System;
using BuildSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetsCore {
    public class SceneManager {
        private static readonly SceneManager Instance = new SceneManager();

        internal static Action OnLoadCallback;

        public static string MainSceneName
        {
            get { return BuildConfigUtil.Config.MainScene; }
        }

        public static string LastSceneName { get; private set; }

        public static string ActiveScene {
            get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
        }

        public static void Load(string levelName, bool enableLoader = true, Action callback = null) {
            // A null callback leaves in place any callback still waiting from an earlier load.
            if (callback != null)
                OnLoadCallback = callback;

            Instance.DoLoad(levelName, enableLoader);
        }

        public static void Reload()
        {
            Load(ActiveScene);
        }

        public static void Main()
        {
            Load(MainSceneName);
        }


        internal static void NotifyLoad() {
            if (OnLoadCallback == null) return;
            OnLoadCallback();
            OnLoadCallback = null;
        }

        private void DoLoad(string levelName, bool enableLoader) {
            if (levelName == "Main")
                levelName = MainSceneName;

            LastSceneName = levelName;

            UnityEngine.SceneManagement.SceneManager.LoadScene(enableLoader ? "Loader" : levelName);
            // Without the loader there is no later step to call NotifyLoad, so the callback runs
            // here, right after LoadScene is requested.
            if (!enableLoader)
                NotifyLoad();
        }
    }
}
