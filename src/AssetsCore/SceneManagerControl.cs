/*
 * Passes string-argument scene loads from a component to the static SceneManager, so they can be
 * wired to UnityEvents.
 */
using UnityEngine;

namespace AssetsCore
{
    public class SceneManagerControl : MonoBehaviour
    {
        public void Load(string name)
        {
            SceneManager.Load(name);
        }

        public void LoadWithoutLoader(string name)
        {
            SceneManager.Load(name, false);
        }

        public void LoadMain()
        {
            SceneManager.Main();
        }

        public void Reload()
        {
            SceneManager.Reload();
        }

        public void ReloadWithoutLoader()
        {
            // Reloads the current active scene directly, without the "Loader" scene.
            LoadWithoutLoader(SceneManager.ActiveScene);
        }
    }
}
