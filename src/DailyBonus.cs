/*
 * Shows the seven-day daily bonus track and claims the bonus when the window closes. On Start it
 * listens to the bonus handler on the same object and opens when a daily bonus is reported within
 * the first seven days in game. Opening highlights the current day's tile and greys out the days
 * after it; closing asks the handler for the bonus.
 */
using AssetsCore;
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Экран ежедневного бонуса. 
/// </summary>
public class DailyBonus : Window
{
    [SerializeField]
    private BonusHandlerUi _bonus;

    /// <summary>
    /// 7 элементов
    /// </summary>
    [SerializeField]
    private System.Collections.Generic.List<GameObject> Days;
    public Color ChipsColor;
    public Color XPColor;
    public Color RColor;

    /// <summary>
    /// Текущий день
    /// </summary>
    [SerializeField]
    private Sprite Current;

    /// <summary>
    /// Будущие дни
    /// </summary>
    public Color PassiveColor = new Color32(129, 137, 156, 255);

    /// <summary>
    /// будущие элементы покрашены в серый
    /// </summary>
    public Material Grayscale;

    /// <summary>
    /// Bonus handler on the same GameObject, found in Start.
    /// </summary>
    private BonusHandler _handler;
	
    void Start ()
    {
        _handler = GetComponent<BonusHandler>();
        // Shown only when the event passes true and DaysInGame is at most 7: DaysInGame 8 gives 7,
        // which is not below 7.
        _handler.OnDailyBonus.AddListener(n => { if(n && _handler.DaysInGame - 1 < 7) Show(); });
	}

    /// <summary>
    /// При закрытии запрашивает бонус. 
    /// </summary>
    protected override void DoClose()
    {
        _handler.RequestDailyBonus();
    }

    protected override void DoShow()
    {
        var currentDayIndex = _handler.DaysInGame - 1;

        // Maps DaysInGame to a tile index: day 1 is tile 0, and values past either end fall on
        // tile 0 or tile 6.
        currentDayIndex = Mathf.Clamp(currentDayIndex, 0, 6);

        var day = Days[currentDayIndex];

        _bonus.SetDay(currentDayIndex);
        // The current tile gets the current-day label sprite and black texts, except its Day text,
        // which is white.
        day.Child("Label").GetComponent<Image>().sprite = Current;
        ChangeTextColor(day, Color.black);
        day.Child("Day").GetComponent<Text>().color = Color.white;
        
        ChangeColor(day,"Chips",ChipsColor);
        ChangeColor(day, "Xp", XPColor);
        ChangeColor(day, "O", PassiveColor);

        // Tiles after the current day are greyed; earlier tiles are left as they are.
        for (int i = currentDayIndex + 1; i < 7; i++)
        {
            Days[i].Child("Image").GetComponent<Image>().material = Grayscale;
            Days[i].Child("Label").GetComponent<Image>().color = PassiveColor;
            Days[i].Child("Label").Child("Tick").SetActive(false);
            ChangeTextColor(Days[i], PassiveColor);

            // Every other image on a future tile is tinted with PassiveColor; images named Image
            // or Tick are skipped, and the Image one already has the grayscale material.
            foreach (var image in Days[i].GetComponentsInChildren<Image>())
            {
                if(image.name == "Image" || image.name == "Tick")   continue;
                image.color = PassiveColor;
            }
        }
    }

    protected void ChangeTextColor(GameObject root, Color color)
    {
        // Called without arguments, GetComponentsInChildren covers only active objects, root
        // included.
        foreach (var text in root.GetComponentsInChildren<Text>())
        {
            text.color = color;
        }
    }

    protected void ChangeColor(GameObject root,string objectName, Color color)
    {
        // Every descendant with that name gets the color, so each one is expected to carry an
        // Image.
        root.Descendants().ForEach(it =>
        {
            if (it.name == objectName)
            {
                it.GetComponent<Image>().color = color;
            }
        });
    }
}
