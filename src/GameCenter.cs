using UnityEngine;

/// <summary>
/// Achievements and leaderboards. Progress is kept in PlayerPrefs under each achievement's save
/// key. The platform sign-in answers signed out, so nothing is reported outside.
/// </summary>
public class GameCenter : Melmera.Singleton<GameCenter>
{
    private const string ACHIEVED_SUFFIX = "_ACHIEVED";

    public static new GameCenter instance
    {
        get { return FindOrCreate(); }
    }

    /// <summary>
    /// Player id of the signed-in account; empty while signed out.
    /// </summary>
    public string userID = string.Empty;

    protected override void Awake()
    {
        InitSinglenton(true);
    }

    /// <summary>
    /// Stores the best progress under the achievement's save key and marks it achieved once the
    /// progress reaches the target.
    /// </summary>
    public void CheckAchievement(GameCenterAchievementData data)
    {
        if (data == null || string.IsNullOrEmpty(data.saveKey))
            return;

        if (PlayerPrefs.GetInt(data.saveKey + ACHIEVED_SUFFIX, 0) == 1)
            return;

        float progress = Mathf.Max(PlayerPrefs.GetFloat(data.saveKey, 0f), data.progress);
        PlayerPrefs.SetFloat(data.saveKey, progress);

        if (progress >= data.target)
        {
            PlayerPrefs.SetInt(data.saveKey + ACHIEVED_SUFFIX, 1);
            Debug.Log("[GameCenter] achievement " + data.id + " achieved: " + data.title);
        }
        PlayerPrefs.Save();
    }

    public void SendScore(string leaderboardId, long score)
    {
        Debug.Log("[GameCenter] score " + leaderboardId + " = " + score + " (signed out, not sent)");
    }

    public void GetAchievements()
    {
        Debug.Log("[GameCenter] achievements UI: signed out");
    }

    public void GetLeaderBoards()
    {
        Debug.Log("[GameCenter] leaderboards UI: signed out");
    }
}
