using UnityEngine;

/// <summary>
/// One skill row of a hero card: name, description with stats, level and icon rectangle.
/// </summary>
public class SkillTemplate
{
    public string sName;
    public string sDescription;
    public int sLevel;
    public Rect sPicture;
}
