/// <summary>
/// Indexes of NGMainMenu's m_buttons and m_labels, in inspector order.
/// </summary>
public enum UIMainMenuOptions : byte
{
    CAMPAIGN,
    ARENA,
    SKILLZ_MP,
    MORE_GAMES,
    TUTORIAL,
    OPTIONS,
    QUIT,
    ARENA_LOCK_LABEL,
    MORE_GAMES_LABEL
}
