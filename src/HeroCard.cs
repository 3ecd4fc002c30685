/// <summary>
/// Hero card of the selection list; HeroStats.card holds it (as HeroSelectionTemplate), and
/// SetUnlocked comes from there.
/// </summary>
public class HeroCard : HeroSelectionTemplate
{
}
