/*
 * Shows the reward for the first pending competition result and lets the player claim results one
 * at a time. ShowWindow fills the place, competition name, chips and gold from the head of
 * Client.CompetitionResults. The OK button sends the claim for that result, removes it, closes the
 * window and calls ShowWindow again for the next one. With the list empty, the window is not
 * shown.
 */
using AssetsCore;
using Net.Protocol;
using UnityEngine;
using UnityEngine.UI;

public class CompetitionReward : Window
{
    [SerializeField]
    private Button _okButton;

    [SerializeField]
    private Text _placeText;
    [SerializeField]
    private Text _chips;
    [SerializeField]
    private Text _gold;

    private const string KEY = "Mobile.CompReward.PlaceText";

    public static void Show()
    {
        // Finds the instance in the scene and opens it through ShowWindow.
        Util.FindObjectOfType<CompetitionReward>(n =>
        {
            n.ShowWindow();
        });
    }

    private void ShowWindow()
    {
        if (Client.CompetitionResults.Count == 0)
        {
            return;
        }

        var place = Client.CompetitionResults[0].Position.ToString();
        var compId = Client.CompetitionResults[0].CompetitionId.ToString();
        string compName = string.Empty;

        // The name comes from the last competition whose id matches; it stays empty when none
        // does.
        foreach (var competition in Singleton<GameFactory>.Instance.Competitions)
        {
            if (competition.id == compId)
            {
                compName = competition.name.ToLower();
            }
        }

        _placeText.text = LocalizationUtil.Tr(KEY, place, compName);
        _chips.text = Client.CompetitionResults[0].RewardChips.FormatNumber();
        _gold.text = Client.CompetitionResults[0].RewardGold.FormatNumber();
        // Old listeners are cleared so that handlers do not pile up across repeated shows.
        _okButton.onClick.RemoveAllListeners();
        _okButton.onClick.AddListener(() =>
        {
            // The claim is sent before the result is removed, since both read the list's first
            // entry.
            Client.Send<AcquireCompetitionReward>(new AcquireCompetitionReward { CompetitionId = Client.CompetitionResults[0].CompetitionId, FinishTime = Client.CompetitionResults[0].FinishTime });
            Client.CompetitionResults.RemoveAt(0);
            Close();
            ShowWindow();
        });
        base.Show();
    }
}
