/*
 * Renders one row of the lobby table list. Set copies id, room name, stakes, currency icon, seated
 * and maximum players, average bank, open state and language flag from a TableInfo; a click stores
 * the table's rule in Client.CurrentRule before opening the seat dialog for this row.
 */
using Net.Protocol;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class TableListItem : UIBehaviour, IPointerClickHandler
{
    public Sprite ChipsSprite;
    public Sprite GoldSprite;
    public Sprite RfpSprite;

    public Sprite Available;
    public Sprite Unavailable;

    public Text Id;
    public Text Name;
    public Text Stack;
    public Text Players;
    public Text Bank;
    public Image Language;
    public Color PassiveColor = new Color32(0x81, 0x89, 0x9c, 255);
    public Image StackImage;

    public Image AvailableImage;

    internal TableInfo Table;

    public void Set(TableInfo table)
    {
        Table = table;
        var model = TableInfoHelper.Room(table);
        var rule = TableInfoHelper.Rule(table);
        Id.text = table.TableId.ToString();
        Name.text = model.DisplayName;
        // A table whose rule is not in the rule list shows no stakes.
        Stack.text = rule != null ? MoneyUtil.Stack(rule) : string.Empty;

        // With no rule nothing here runs, so the icon keeps its earlier sprite and colour; an Rfp
        // rule changes the sprite but keeps the colour.
        switch (rule?.Currency)
        {
            case GameCurrency.Chip:
                StackImage.sprite = ChipsSprite;
                StackImage.color = new Color32(0xee, 0x34, 0x39, 0xff);
                break;
            case GameCurrency.Gold:
                StackImage.sprite = GoldSprite;
                StackImage.color = new Color32(0xff, 0xd7, 0x00, 0xff);
                break;
            case GameCurrency.Rfp:
                StackImage.sprite = RfpSprite;
                break;
        }

        // For example, three seated at a six-seat room shows "3/6".
        Players.text = $"{table.PlayerCount}/{model.MaxPlayers}";
        Bank.text = rule != null ? MoneyUtil.Format(table.AverageBank, rule.Currency) : string.Empty;

        var available = TableInfoHelper.IsOpen(table);
        AvailableImage.sprite = available ? Available : Unavailable;

        // Sizes the availability icon to its sprite's own size, so the Available and Unavailable
        // sprites may show at different sizes.
        AvailableImage.GetComponent<RectTransform>().sizeDelta =  AvailableImage.sprite.rect.size;

        Language.sprite = Resources.Load<Sprite>("Flags/" + table.Language);
        Language.gameObject.SetActive(Language.sprite != null);

        // Every child Text except Id, so Name, Stack, Players and Bank as well, turns white when
        // the table is open and PassiveColor when it is not.
        foreach (var text in GetComponentsInChildren<Text>()) {
            if (text == Id) continue;
            text.color = available ? Color.white : PassiveColor;
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        AudioManager.instance.PlaySfx (null, "button_click");
        Client.CurrentRule = TableInfoHelper.Rule(Table);
        SeatFromLobbyDialog.instance.ShowWindow(this);
    }
}
