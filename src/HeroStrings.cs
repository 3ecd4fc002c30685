// Localised text of one hero: element type of Strings.HERO_STRINGS.
[System.Serializable]
public class HeroStrings
{
    public string HeroID;
    public string HeroName;
    public string Description;
    public SkillStrings[] SkillsDescriptions;

    // A hero without an entry in Strings.HERO_STRINGS keeps its name and four blank skills.
    public HeroStrings(string heroName)
    {
        HeroID = heroName;
        HeroName = heroName;
        Description = string.Empty;
        SkillsDescriptions = new SkillStrings[4];
        for (int i = 0; i < SkillsDescriptions.Length; i++)
        {
            SkillsDescriptions[i] = new SkillStrings();
            SkillsDescriptions[i].SkillName = string.Empty;
            SkillsDescriptions[i].SkillDescription = string.Empty;
            SkillsDescriptions[i].SkillStats = new SkillStatsStrings[0];
        }
    }
}

[System.Serializable]
public class SkillStrings
{
    public string SkillName;
    public string SkillDescription;
    public SkillStatsStrings[] SkillStats;
}

[System.Serializable]
public class SkillStatsStrings
{
    public string SkillStatName;
    public string[] SkillStatValues;
}
