using System;
using UnityEngine;

/// <summary>
/// The lobby panel of the multiplayer setup: the match price or free matches left, the time left
/// on the multiplayer pass, the invite button and the cards of locked heroes for sale.
/// </summary>
public class MultiplayerLobbyState : MonoBehaviour
{
    public SpriteText matchPriceText;
    public SpriteText timeRemainingText;
    public GameObject inviteButton;
    public UIScrollList heroCardsList;
    public GameObject heroCardTemplate;

    public void AddHeroCard(HeroStats hero, HeroStats singlePlayerHero)
    {
        if (heroCardTemplate == null)
            return;

        MultiplayerPurchaseTemplate card = ((GameObject)Instantiate(heroCardTemplate)).GetComponent<MultiplayerPurchaseTemplate>();
        card.SetTemplate(hero, singlePlayerHero);
        if (heroCardsList != null)
        {
            heroCardsList.AddItem(card.gameObject);
        }
    }

    public void BringBackInvite()
    {
        if (inviteButton != null)
        {
            inviteButton.SetActive(true);
        }
    }

    public void UpdateLobby()
    {
        if (timeRemainingText == null)
            return;

        // The pass runs until DateTimeExpire, measured on the server's clock.
        TimeSpan left = MultiplayerSetupMatch.DateTimeExpire - MultiplayerSetupMatch.ServerTime;
        timeRemainingText.Text = left > TimeSpan.Zero ? Strings.MULTIPLAYER_TIME_REMAINING + " " + left.Days + "d " + left.Hours + "h" : string.Empty;
    }

    public void UpdateMatchPrice()
    {
        if (matchPriceText == null)
            return;

        int freeMatches = Profile.instance.RestoreInt(SaveKey.MULTIPLAYER_FREE_MATCHS_REMAINING);
        // Free matches are spent before any crystals are charged.
        matchPriceText.Text = freeMatches > 0 ? freeMatches.ToString() : Profile.instance.RestoreInt(SaveKey.MULTIPLAYER_CRYSTAL_MATCH_PRICE).ToString();
    }
}
