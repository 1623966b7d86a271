// Stand-in for the Unity player and the Shop scene: the wardrobe (ShopHandler, its section and item pages) and the
// character creation dialog.
using System.Collections.Generic;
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
            // The profile panel: the badge and XP bar; a tap opens the own profile.
            GameObject profile = Get<GameObject>(shop, "_profile");
            Set(shop, "_avatar", Prefabs.Avatar(profile, "_avatar"));
            Get<Slider>(shop, "_xpSlider").transform.SetParent(profile.transform, false);
            Add<Button>(profile).onClick.AddListener(Add<ShowProfileAction>(profile).Activate);
            Add<Wallet>(Get<GameObject>(shop, "_wallet"));
            Get<Button>(shop, "_createButton").onClick.AddListener(shop.CreateComplete);
            Get<Button>(shop, "_backButton").onClick.AddListener(shop.Close);
            Get<Button>(shop, "_createButton").gameObject.SetActive(false);

            // The main panel's buttons open the sections by id.
            GameObject main = Get<GameObject>(shop, "_mainPanel");
            foreach (string id in new[] { "Appearance", "Clothing", "Emotions" })
            {
                Btn(main, id, "TopPanel." + (id == "Appearance" ? "MakeUp" : id == "Clothing" ? "Shop" : "EmotionShop") + "_Btn_Lb",
                    () => shop.ShowGroupsPage(id));
            }
            Set(shop, "_pagePrefab", GroupsPage(canvas, main));

            // The groups by item group id (ShopItemsPage filters the catalogue by it), the emotions by emotion group.
            ShopHandler.ShopPage[] pages = new ShopHandler.ShopPage[Sections.Length];
            string[][] groups =
            {
                new[] { "Heads", "Hairs", "Beards", "Tattoos" },
                new[] { "Hats", "Shirts", "Pants", "Footwear" },
                new[] { "Positive", "Negative" },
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

        // A section's page of group buttons: a template in the scene (it points at the scene's main panel and canvas),
        // saved inactive, so that its copy wakes after ShopHandler picked the section. The first child of its content
        // is the button template.
        private static GameObject GroupsPage(GameObject canvas, GameObject mainPanel)
        {
            GameObject go = Obj(canvas, "ShopGroupsPage");
            ShopGroupsPage page = Add<ShopGroupsPage>(go);
            Set(page, "_canvas", canvas.GetComponent<Canvas>());
            Set(page, "_mainPanel", mainPanel);
            Set(page, "_subPagePrefab", Prefabs.Instance("ShopItemsPage"));
            Add<Button>(Get<Text>(page, "_title").gameObject);
            Button back = Btn(go, "_backButton", null);
            back.onClick.AddPersistentListener(page.Back);
            Set(page, "_backButton", back.gameObject);
            GameObject content = Get<Transform>(page, "_content").gameObject;
            Button template = Btn(content, "GroupButton", null);
            Obj(template.gameObject, "GroupImage", typeof(Image));
            template.gameObject.SetActive(false);
            Set(page, "_buttonPrefab", template.gameObject);
            go.SetActive(false);
            return go;
        }

        // A group's page of items (a card each: tap to preview or wear, buy, take off) with the colour panel: five
        // channel tabs and the swatches of the gear's palette.
        public static GameObject ItemsPage()
        {
            GameObject go = Obj(null, "ShopItemsPage", typeof(RectTransform));
            ShopItemsPage page = Add<ShopItemsPage>(go);
            Button back = Btn(go, "Back", null);
            back.onClick.AddPersistentListener(page.ReloadPlayer);
            back.onClick.AddPersistentListener(page.Back);

            GameObject colors = page.colorPanel;
            Set(page, "_chanelBG", Obj(colors, "ChannelHighlight", typeof(Image)).GetComponent<RectTransform>());
            List<GameObject> channels = new List<GameObject>();
            for (int i = 0; i < 5; i++)
                channels.Add(Obj(colors, "Channel" + (i + 1), typeof(Image), typeof(Button)));
            Set(page, "_channels", channels);
            Set(page, "_colorContent", Obj(colors, "Colors", typeof(RectTransform)).transform);
            GameObject swatch = Obj(colors, "ColorSwatch", typeof(Image), typeof(Button));
            Obj(swatch, "Color", typeof(Image));
            Obj(swatch, "Selected", typeof(Image));
            swatch.SetActive(false);
            Set(page, "_colorPrefab", swatch);
            colors.SetActive(false);

            GameObject item = Obj(go, "ShopItem", typeof(Image), typeof(Button));
            ShopItem card = Add<ShopItem>(item);
            Ui<Text>(item, "Name");
            Obj(item, "Image", typeof(Image));
            Set(card, "BuyButton", Btn(item, "BuyButton", "Mobile.Shop.Buy"));
            item.GetComponent<Button>().onClick.AddPersistentListener<GameObject>(page.ItemClick, item);
            item.SetActive(false);
            Set(page, "_elementPrefab", item);
            go.SetActive(false);
            return go;
        }
    }
}
