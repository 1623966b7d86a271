/*
 * Listens for server extension responses while alive. When a new player achievement arrives, it
 * maps it to a local achievement definition and reports it to the platform social service as fully
 * complete. Awake subscribes and OnDestroy unsubscribes the same handler, so the static event
 * stops reaching this object once it is destroyed.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Net.Protocol;

public class AchievementsManager : Singleton<AchievementsManager>
{
    private void Awake()
    {
        Client.OnExtensionResponse += OnExtensionResponse;
    }

    private void OnDestroy()
    {
        Client.OnExtensionResponse -= OnExtensionResponse;
    }

    private void OnExtensionResponse(string id, ISFSObject data)
    {
        switch (id)
        {
            case "NewPlayerAchievement":
                {
                    var achievement = Util.ReadFrom<NewPlayerAchievement>(data);
                    var mAchievement = GameFactory.Achievement(achievement.Value);
                    // An achievement value with no local definition ends handling here, and
                    // nothing is reported.
                    if (mAchievement == null)
                    {
                        return;
                    }

                    Populate(mAchievement);
                    break;
                }
        }
    }

    private void Populate(MAchievement achievement)
    {
        var achievementId = achievement.PlayGames;
        // Reporting needs both a non-empty platform id and a signed-in local user; otherwise the
        // achievement is dropped without a report.
        if (!string.IsNullOrEmpty(achievementId) && UnityEngine.Social.localUser.authenticated)
        {
            UnityEngine.Social.ReportProgress(achievementId, 100, b =>
            {
                Util.Log("Achievement " + achievement.Id + " " + b);
            });
        }
    }
}
