/// <summary>
/// Indexes of NGOptions' about labels.
/// </summary>
public enum UIAboutOptions : byte
{
    ABOUT_THIS_GAME,
    DESCRIPTIONS
}
