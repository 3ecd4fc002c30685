/// <summary>
/// Indexes of NGMainMenu's social buttons.
/// </summary>
public enum UIGameSocialOptions : byte
{
    SIGNIN,
    SIGNOFF,
    ACHIEVEMENTS,
    LEADERBOARDS,
    TWITTER,
    FACEBOOK
}
