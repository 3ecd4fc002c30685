/// <summary>
/// One achievement check: its service id, the save key that keeps its progress, the progress now
/// and the target that completes it. acumulate marks an incremental (step) achievement; false is a
/// plain unlock.
/// </summary>
public class GameCenterAchievementData
{
    public string id;
    public string saveKey;
    public float progress;
    public float target;
    public string title;
    public bool acumulate;

    public GameCenterAchievementData(string id, string saveKey, float progress, float target, string title, bool acumulate = true)
    {
        this.id = id;
        this.saveKey = saveKey;
        this.progress = progress;
        this.target = target;
        this.title = title;
        this.acumulate = acumulate;
    }
}
