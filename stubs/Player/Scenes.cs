// Stand-in for the Unity player's build settings: the scenes the game loads by name.
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("Splash", SplashScene.Build);
            Engine.RegisterScene("Loader", LoaderScene.Build);
            Engine.RegisterScene("Main", MainScene.Build);
            Engine.RegisterScene("Shop", ShopScene.Build);
            Engine.RegisterScene("room_shop", RoomShopScene.Build);
            Engine.RegisterScene("room", RoomScene.Build);
            Engine.RegisterScene("table_scene", TableScene.Build);
        }
    }
}
