// Stand-in for the Unity player and the Shop scene: the wardrobe (ShopHandler, its section and item pages) and the
// character creation dialog.
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class ShopScene
    {
        private static readonly string[] Sections = { "Appearance", "Clothing", "Emotions", "CreateCharacter" };

        public static void Build()
        {
            MainCamera();
            GameObject canvas = Canvas("Canvas");
            SceneManagerControl scenes = Add<SceneManagerControl>(canvas);
            ShopHandler shop = Add<ShopHandler>(canvas);
            Set(shop, "_avatar", Prefabs.Avatar(canvas, "_avatar"));
            Set(shop, "_pagePrefab", Prefabs.Instance("ShopGroupsPage"));
            Add<Wallet>(Get<GameObject>(shop, "_wallet"));
            Get<Button>(shop, "_createButton").onClick.AddListener(shop.CreateComplete);
            Get<Button>(shop, "_backButton").onClick.AddListener(shop.Close);
            Get<Button>(shop, "_createButton").gameObject.SetActive(false);
            Obj(canvas, "AvatarCreator", typeof(AvatarCreator));

            // The main panel's buttons open the sections by id.
            GameObject main = Get<GameObject>(shop, "_mainPanel");
            foreach (string id in new[] { "Appearance", "Clothing", "Emotions" })
            {
                string section = id;
                Btn(main, section, null, () => shop.ShowGroupsPage(section));
            }

            ShopHandler.ShopPage[] pages = new ShopHandler.ShopPage[Sections.Length];
            string[][] groups =
            {
                new[] { "Head", "Hair", "Beards" },
                new[] { "Top", "Bottom" },
                new[] { "Emotions" },
                new[] { "Head", "Hair", "Top", "Bottom" }
            };
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i] = new ShopHandler.ShopPage { id = Sections[i], groups = new ShopHandler.ShopPage.Group[groups[i].Length] };
                for (int g = 0; g < groups[i].Length; g++)
                {
                    pages[i].groups[g] = new ShopHandler.ShopPage.Group
                    {
                        groupId = groups[i][g],
                        manIcon = Resources.Load<Sprite>("Shop/" + groups[i][g] + "_man"),
                        womanIcon = Resources.Load<Sprite>("Shop/" + groups[i][g] + "_woman")
                    };
                }
            }
            Set(shop, "_shopPages", pages);

            CreateCharacterDialog create = Win<CreateCharacterDialog>(canvas, "CreateCharacterDialog", true);
            Btn(create.Actor, "Male", null, create.Male);
            Btn(create.Actor, "Female", null, create.Female);
            Set(create, "HavePlayerButton", Btn(create.Actor, "HavePlayerButton", null, create.HavePlayer, () => scenes.Load("Splash")).gameObject);
            Set(create, "BackButton", Btn(create.Actor, "BackButton", null, () => scenes.Load("Splash")).gameObject);
        }

        // A section's page of group buttons; saved inactive, so that it wakes after ShopHandler picked the section.
        public static GameObject GroupsPage()
        {
            GameObject go = Obj(null, "ShopGroupsPage", typeof(Canvas));
            ShopGroupsPage page = Add<ShopGroupsPage>(go);
            Set(page, "_canvas", go.GetComponent<Canvas>());
            Set(page, "_subPagePrefab", Prefabs.Instance("ShopItemsPage"));
            Add<Button>(Get<Text>(page, "_title").gameObject);
            Set(page, "_backButton", Btn(go, "_backButton", null, page.Back).gameObject);
            GameObject content = Get<Transform>(page, "_content").gameObject;
            Button template = Btn(content, "GroupButton", null);
            Obj(template.gameObject, "GroupImage", typeof(Image));
            template.gameObject.SetActive(false);
            Set(page, "_buttonPrefab", template.gameObject);
            go.SetActive(false);
            return go;
        }

        // A group's page of items with the colour channels and swatches.
        public static GameObject ItemsPage()
        {
            GameObject go = Obj(null, "ShopItemsPage", typeof(RectTransform));
            ShopItemsPage page = Add<ShopItemsPage>(go);
            GameObject swatch = Obj(go, "ColorSwatch", typeof(Image), typeof(Button));
            Obj(swatch, "Color", typeof(Image));
            Obj(swatch, "Selected", typeof(Image));
            swatch.SetActive(false);
            Set(page, "_colorPrefab", swatch);
            System.Collections.Generic.List<GameObject> channels = new System.Collections.Generic.List<GameObject>();
            for (int i = 0; i < 3; i++)
                channels.Add(Obj(go, "Channel" + (i + 1), typeof(Image), typeof(Button)));
            Set(page, "_channels", channels);
            GameObject item = Obj(go, "ShopItem", typeof(Image), typeof(Button));
            Add<ShopItem>(item);
            Ui<Text>(item, "Name");
            Obj(item, "Image", typeof(Image));
            item.SetActive(false);
            Set(page, "_elementPrefab", item);
            go.SetActive(false);
            return go;
        }
    }
}
