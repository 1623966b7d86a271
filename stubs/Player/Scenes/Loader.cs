// Stand-in for the Unity player and the Loader scene: SceneLoader opens the scene asked for.
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static class LoaderScene
    {
        public static void Build()
        {
            MainCamera();
            Obj(null, "SceneLoader", typeof(SceneLoader));
        }
    }
}
