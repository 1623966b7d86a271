// Stand-in for the Unity engine: UnityEngine.SceneManagement; scenes are built by the player's registered builders.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal Engine.SceneData _data;

        internal Scene(Engine.SceneData data)
        {
            _data = data;
        }

        public string name
        {
            get { return _data != null ? _data.Name : null; }
        }

        public int buildIndex
        {
            get { return _data != null ? _data.BuildIndex : -1; }
        }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.Roots(_data);
        }
    }

    public static class SceneManager
    {
        // The load happens at the start of the next frame, as in Unity.
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.RequestLoad(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestLoadAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.RequestLoadAsync(sceneName, mode);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveScene);
        }

        // Loaded scenes only; another name gives an invalid scene (buildIndex -1).
        public static Scene GetSceneByName(string name)
        {
            foreach (Engine.SceneData s in Engine.LoadedScenes)
            {
                if (s.Name == name)
                    return new Scene(s);
            }
            return new Scene(null);
        }
    }
}
