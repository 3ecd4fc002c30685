/*
 * Fills a lobby sale card from a hero and stores the card on the hero in
 * cardHeroMultiplayerTemplate.
 */
using UnityEngine;

/// <summary>
/// A card in the multiplayer lobby offering a locked hero for sale.
/// </summary>
public class MultiplayerPurchaseTemplate : MonoBehaviour
{
    public SimpleSprite icon;
    public SpriteText heroName;
    public SpriteText price;

    public HeroStats heroStats;

    public void SetTemplate(HeroStats hero, HeroStats singlePlayerHero)
    {
        heroStats = hero;
        hero.cardHeroMultiplayerTemplate = this;

        // Icon, name and price come from the single-player hero when one is given, otherwise from
        // the multiplayer hero.
        HeroStats shown = singlePlayerHero != null ? singlePlayerHero : hero;
        if (icon != null)
        {
            icon.SetMaterial(shown.heroIconsMaterial);
            icon.SetPixelDimensions(new Vector2(Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height));
            icon.SetLowerLeftPixel(new Vector2(Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y));
        }
        if (heroName != null)
        {
            heroName.Text = shown.displayName;
        }
        if (price != null)
        {
            // Gold is shown when the hero costs gold, otherwise crystals: gold 0 and crystals 50
            // shows "50".
            price.Text = (shown.gold > 0 ? shown.gold : shown.crystals).ToString();
        }
    }
}
