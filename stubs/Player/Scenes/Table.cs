// Stand-in for the Unity player and the table scene (the rooms' AssetBundle "table_scene"): the GameController, which
// builds the table, its UI and seats from the prefabs when it starts; and the table's panel kept across scenes.
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class TableScene
    {
        public static void Build()
        {
            Obj(null, "GameController", typeof(GameController));
        }

        // The table's panel (name, id, language, stand up, sit out, sit down, back to the lobby), shown by the table
        // scene; the lobby button leaves the table and loads the lobby through its Inspector calls.
        public static void GameButtons(GameObject ui)
        {
            GameButtonsHandler handler = Ui<GameButtonsHandler>(ui, "GameButtonsHandler");
            GameObject panel = Get<GameObject>(handler, "_gamePanel");
            foreach (Component c in new Component[] { handler.LangImage, handler.TableName, handler.TableId })
                c.transform.SetParent(panel.transform, false);
            // Standing up and sitting out are for a seated player: the table shows them.
            Set(handler, "timeoutButton", Btn(panel, "timeoutButton", null));
            Set(handler, "upButton", Btn(panel, "upButton", "Mobile.GameUi.Stand"));
            handler.timeoutButton.gameObject.SetActive(false);
            handler.upButton.gameObject.SetActive(false);
            Set(handler, "seatButton", Btn(panel, "seatButton", "Mobile.GameUi.Seat"));
            Button lobby = Btn(panel, "lobbyButton", "Mobile.GameUi.Lobby");
            lobby.onClick.AddPersistentListener(Add<LeaveHandler>(handler.gameObject).LeaveFromTable);
            lobby.onClick.AddPersistentListener(Add<SceneManagerControl>(handler.gameObject).LoadMain);
            Set(handler, "lobbyButton", lobby);
        }
    }
}
