/// <summary>
/// Indexes of NGOptions' option buttons and labels; the toggles MUSIC..NOTIFICATION are 0..3.
/// </summary>
public enum UIOptionsButton : byte
{
    MUSIC,
    SOUND,
    JOYSTICK,
    NOTIFICATION,
    LANGUAGE,
    ABOUT,
    BACK
}
