// Stand-in for the Unity editor's DontDestroy root: the content bundles' AssetManager and its download window,
// open from the start until the bundles are on disk.
using System.Collections.Generic;
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class Bundles
    {
        public static void Build(GameObject managers, GameObject ui)
        {
            Window window = Win<Window>(ui, "BundlesWindow", false);
            Label(window.Actor, "Title", "Mobile.Bundles.Title");
            AssetManager assets = Ui<AssetManager>(managers, "AssetManager");
            Set(assets, "_window", window);
            Set(assets, "_progress", Ui<Slider>(window.Actor, "Progress"));
            Set(assets, "_progressText", Ui<Text>(window.Actor, "ProgressText"));
            Set(assets, "_bundles", new List<string> { "tables", "rooms" });
        }
    }
}
