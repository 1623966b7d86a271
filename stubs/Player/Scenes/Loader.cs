// Stand-in for the Unity player and the Loader scene: SceneLoader opens the scene asked for; a tip shows meanwhile.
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
            Ui<LoaderTips>(Canvas("Canvas"), "Tips");
        }
    }
}
