/*
 * Keeps the table the window was opened for. Its buttons hand that table to the first TablesPage
 * found, with 0 for Seat or -1 for Enter, and then close the window.
 */
using System;
using AssetsCore;
using Net.Protocol;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SeatFromLobbyDialog : Window {
    public static SeatFromLobbyDialog instance;

    public Text WindowCaption;
    public Button SeatButton;
    public Text SeatCaption;
    public Button EnterButton;
    public Text EnterCaption;
    public Image Fader;

    private TableInfo _tableInfo;

    private void Start() {
        // The first instance to run Start is kept in instance; any later one destroys its own game
        // object.
        if (instance == null)
            instance = this;

        else if (instance != this)
            Destroy(gameObject);
    }


    public void ShowWindow(TableListItem tableListItem) {
        if(tableListItem == null) return;

        _tableInfo = tableListItem.Table;

        // A non-null AdvancedCheck result hides the Seat button.
        SeatButton.gameObject.SetActive(_tableInfo.AdvancedCheck(false) == null);

        Show();
    }

    public void ShowWindow(TableInfo tableInfo) {
        if (tableInfo == null) return;

        _tableInfo = tableInfo;

        SeatButton.gameObject.SetActive(_tableInfo.AdvancedCheck(false) == null);

        Show();
    }

    public void Enter() {
        // If no TablesPage exists, FindObjectOfType gives null, the call throws and Close is not
        // reached.
        FindObjectOfType<TablesPage>().Seat(_tableInfo, -1);

        Close();
    }

    public void Seat() {
        FindObjectOfType<TablesPage>().Seat(_tableInfo, 0);

        Close();
    }
}
