using UnityEngine;

/// <summary>
/// Achievements and leaderboards. Progress is kept in PlayerPrefs under each achievement's save
/// key. The platform sign-in answers signed out, so nothing is reported outside.
/// </summary>
public class GameCenter : MonoBehaviour
{
    private const string ACHIEVED_SUFFIX = "_ACHIEVED";

    private static GameCenter m_instance;

    public static GameCenter instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<GameCenter>();
                if (m_instance == null)
                {
                    GameObject go = new GameObject("GameCenter");
                    DontDestroyOnLoad(go);
                    m_instance = go.AddComponent<GameCenter>();
                }
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Player id of the signed-in account; empty while signed out.
    /// </summary>
    public string userID = string.Empty;

    void Awake()
    {
        if (m_instance != null && m_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        m_instance = this;
        DontDestroyOnLoad(gameObject);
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
