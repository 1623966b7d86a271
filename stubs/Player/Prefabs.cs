// Stand-in for the Unity editor's prefabs: those Resources.Load and the scenes' prefab fields name (lobby tables,
// seats and rows, the shop's pages), and the small parts several scenes share.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Player.Build;
using Object = UnityEngine.Object;

namespace Player
{
    public static class Prefabs
    {
        public static void Register()
        {
            Engine.RegisterPrefab("TablePage", TablePage);
            Engine.RegisterPrefab("TableSeat", TableSeat);
            Engine.RegisterPrefab("TablePlayer", () => Avatar(null, "TablePlayer").gameObject);
            Engine.RegisterPrefab("TableListItem", TableListItem);
            Engine.RegisterPrefab("ShopItemsPage", ShopScene.ItemsPage);
            Engine.RegisterPrefab("Characters/Male/Skeleton", Skeleton);
            Engine.RegisterPrefab("Characters/Female/Skeleton", Skeleton);
            // Untyped loads find only registered assets: the audio mixer asset of Resources.
            Engine.RegisterAsset("MasterMixer", () => (Object)Activator.CreateInstance(typeof(AudioMixer), true));
            TablePrefabs.Register();
        }

        // The prefab asset itself, as a scene's prefab field holds it.
        public static GameObject Instance(string name)
        {
            return Resources.Load<GameObject>(name);
        }

        // A player's picture with name, money, level badge and VIP mark.
        public static PlayerAvatar Avatar(GameObject parent, string name)
        {
            GameObject go = Obj(parent, name, typeof(Image));
            PlayerAvatar avatar = Add<PlayerAvatar>(go);
            Obj(go, "VIP", typeof(Image)).SetActive(false);
            Ui<Text>(avatar.Level.gameObject, "Text");
            return avatar;
        }

        // A character's skeleton: blank placeholder art, only the bones that the scripts look up by name, no mesh.
        private static GameObject Skeleton()
        {
            GameObject go = Obj(null, "Skeleton");
            Obj(go, "char_wom_Head");
            Obj(go, "char_wom_RDigit32");
            return go;
        }

        // A lobby carousel page: one seat layout per table size ("6") and its compact form ("-6").
        private static GameObject TablePage()
        {
            GameObject go = Obj(null, "TablePage", typeof(Image), typeof(Animator));
            go.tag = "Page";
            Add<TableControl>(go);
            for (int size = 2; size <= 10; size++)
            {
                GameObject seats = Obj(go, size.ToString(), typeof(RectTransform));
                GameObject compact = Obj(go, "-" + size, typeof(RectTransform));
                for (int seat = 1; seat <= size; seat++)
                {
                    Obj(seats, seat.ToString(), typeof(RectTransform));
                    Obj(compact, seat.ToString(), typeof(Image));
                }
                seats.SetActive(false);
                compact.SetActive(false);
            }
            return go;
        }

        private static GameObject TableSeat()
        {
            GameObject go = Obj(null, "TableSeat", typeof(Image), typeof(Button));
            Obj(go, "Empty", typeof(Image)).SetActive(false);
            Obj(go, "Lock", typeof(Image)).SetActive(false);
            return go;
        }

        private static GameObject TableListItem()
        {
            GameObject go = Obj(null, "TableListItem", typeof(Image));
            Add<TableListItem>(go);
            return go;
        }

        // The lobby's list view: a scroll view whose content lays out the rows in a grid.
        public static TableList TableList(GameObject parent)
        {
            GameObject go = Obj(parent, "TableList", typeof(ScrollRect));
            go.GetComponent<ScrollRect>().content = Obj(go, "Content", typeof(GridLayoutGroup)).GetComponent<RectTransform>();
            TableList list = Add<TableList>(go);
            Set(list, "_prefab", Instance("TableListItem"));
            return list;
        }

        // The lobby backgrounds by room (TablesPage's private Backgrounds class).
        public static object Backgrounds()
        {
            Type type = typeof(TablesPage).GetNestedType("Backgrounds", BindingFlags.NonPublic);
            Type element = typeof(TablesPage).GetNestedType("BgElement", BindingFlags.NonPublic);
            object backgrounds = Activator.CreateInstance(type, true);
            IList items = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(element));
            foreach (string name in new[] { "default", "table_scene" })
            {
                object item = Activator.CreateInstance(element, true);
                Set(item, "name", name);
                Set(item, "image", Resources.Load<Sprite>("Backgrounds/" + name));
                items.Add(item);
            }
            Set(backgrounds, "items", items);
            return backgrounds;
        }

        public static SwitchButton Switch(GameObject parent, string name)
        {
            SwitchButton button = Ui<SwitchButton>(parent, name);
            Set(button, "_background", button.GetComponent<Image>());
            return button;
        }
    }
}
