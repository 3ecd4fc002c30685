// The menu's other screens, built into MainMenu_03 (EZGUI) and MainMenu_03ngui (NGUI) with the values
// an inspector would have set: chests, free chest, shop, options and languages, popups, VIP pass,
// Play Services buttons. Buttons carry the delegates the inspector would hold, under tappable names.
using System;
using System.Reflection;
using Melmera;
using UnityEngine;

public static partial class Scenes
{
    static partial void BuildMenuExtras(GameObject menuRoot, GameObject nguiRoot)
    {
        if (menuRoot != null)
            BuildExtrasEZGUI(menuRoot);
        if (nguiRoot != null)
            BuildExtrasNGUI(nguiRoot);
    }

    /// <summary>Constants.LANGUAGES English = 0 .. Persian = 9, by the name each button shows.</summary>
    static readonly string[] ExLanguages = { "English", "Portuguese", "Russian", "Chinese", "Spanish", "French", "Japanese", "German", "Korean", "Persian" };

    // ---- EZGUI (MainMenu_03) ----

    static void BuildExtrasEZGUI(GameObject root)
    {
        Add<Notification>("Notification", root);

        var options = Add<Options>("OptionsAnchor", root);
        // The legacy options panel the "Menu" panel manager brings in by name; it starts dismissed.
        GameObject panel = Add<EZGUIPanel>("Options", root).gameObject;
        panel.SetActive(false);

        options.spriteMusicOn = ExRenderer("MusicOn", panel);
        options.spriteMusicOff = ExRenderer("MusicOff", panel);
        options.spriteSoundFXOn = ExRenderer("SoundFXOn", panel);
        options.spriteSoundFXOff = ExRenderer("SoundFXOff", panel);
        options.spriteJoystickOn = ExRenderer("JoystickOn", panel);
        options.spriteJoystickOff = ExRenderer("JoystickOff", panel);
        options.notificationOn = ExRenderer("NotificationOn", panel);
        options.notificationOff = ExRenderer("NotificationOff", panel);
        options.musicText = Add<SpriteText>("MusicText", panel);
        options.soundText = Add<SpriteText>("SoundText", panel);
        options.joysitckText = Add<SpriteText>("JoystickText", panel);
        options.languageText = Add<SpriteText>("LanguageText", panel);
        options.aboutSpriteText = Add<SpriteText>("AboutText", panel);
        options.optionsBackText = Add<SpriteText>("OptionsBackText", panel);
        options.gold = Add<SpriteText>("OptionsGold", panel);
        options.crystals = Add<SpriteText>("OptionsCrystals", panel);
        options.btnBackFrame = Go("BtnBackFrame", panel);
        options.backButton = EZButton<UIBtnChangePanel>("OptionsBackEZ", panel, options, "BackToMainMenu");
        EZButton<EZGUIButton>("OptionsLanguageEZ", panel, options, "AskChangeLanguage");
        EZButton<EZGUIButton>("OptionsAboutEZ", panel, options, "ReactivateAbout");

        options.aboutList = Add<UIScrollList>("AboutList", panel);
        GameObject aboutItem = Add<UIListItemContainer>("AboutItem", panel).gameObject;
        options.aboutText = Add<SpriteText>("AboutBody", aboutItem);
        options.aboutText.maxWidth = 800f;
        EZButton<EZGUIButton>("AboutBackEZ", panel, options, "ScrollBackAbout");

        // The language popup comes forward by its z (-190) and goes back to -2000.
        GameObject popup = Go("LanguagePopUp", panel);
        popup.transform.position = new Vector3(0f, 0f, -2000f);
        options.languagePopUp = popup.transform;
        var menu = popup.AddComponent<LanguageMenu>();
        menu.tittleText = Add<SpriteText>("LanguageTitleEZ", popup);
        menu.okText = Add<SpriteText>("LanguageOkText", popup);
        menu.cancelText = Add<SpriteText>("LanguageCancelText", popup);
        var list = Add<UIScrollList>("LanguageListEZ", popup);
        options.languagePopUpScrollList = list;
        for (int i = 0; i < ExLanguages.Length; i++)
        {
            var row = Add<LanguageOption>("EZLanguage" + ExLanguages[i], list.gameObject);
            row.gameObject.AddComponent<UIListItemContainer>().Index = i;
            row.languagesList = list;
            row.myIndex = i;
            row.language = (Constants.LANGUAGES)i;
            row.switchOn = Go("SwitchOn", row.gameObject).transform;
            row.switchOff = Go("SwitchOff", row.gameObject).transform;
            var btn = row.gameObject.AddComponent<EZGUIButton>();
            btn.scriptWithMethodToInvoke = row;
            btn.methodToInvoke = "SelectLanguage";
        }
        EZButton<EZGUIButton>("EZLanguageOk", popup, options, "ChangeLanguage");
        EZButton<EZGUIButton>("EZLanguageCancel", popup, options, "BackFromLanguage");
    }

    static Renderer ExRenderer(string name, GameObject parent)
    {
        return Go(name, parent).AddComponent<MeshRenderer>();
    }

    // ---- NGUI (MainMenu_03ngui) ----

    static void BuildExtrasNGUI(GameObject root)
    {
        ChestUI chestUI = BuildChestUI(root);
        NGFreeChest freeChest = BuildFreeChest(root);
        NGOptions options = BuildNGOptions(root);
        NGShop shop = BuildShop(root);
        BuildPopups(root);

        Add<ActivablePassController>("ActivablePassController", root);
        Add<VipWeekPassPopup>("VipWeekPassPopup", root);
        Add<MenuAd>("MenuAd", root);
        var offerWall = Add<OfferWallBtn>("OfferWallBtn", root);
        SetField(offerWall, "labelFree", ExLabel("OfferWallFree", offerWall.gameObject));
        SetField(offerWall, "labelSpecial", ExLabel("OfferWallSpecial", offerWall.gameObject));
        offerWall.gameObject.SetActive(false);

        var play = Add<PlayServicesMenu>("PlayServicesMenu", root);
        play.gameObject.AddComponent<UIGrid>();
        SetField(play, "PlayServicesButtons", new GameObject[] { ExButton("PlaySignIn", play.gameObject, null, null).gameObject, ExButton("PlayAchievements", play.gameObject, null, null).gameObject });
        SetField(play, "GameCenterButtons", new GameObject[] { ExButton("GameCenterAchievements", play.gameObject, null, null).gameObject });

        // The setup screen holds the panels by reference.
        NGSetupMatch setup = root.GetComponentInChildren<NGSetupMatch>(true);
        if (setup != null)
        {
            if (setup.chestUI == null) setup.chestUI = chestUI;
            if (setup.freeChest == null) setup.freeChest = freeChest;
            if (setup.options == null) setup.options = options;
            if (setup.shopUI == null) setup.shopUI = shop;
        }
    }

    static ChestUI BuildChestUI(GameObject root)
    {
        var ui = Add<ChestUI>("ChestUI", root);
        GameObject go = ui.gameObject;

        GameObject popup = Go("ChestPopup", go);
        popup.SetActive(false);
        SetField(ui, "m_popup", popup);

        var labels = new UILabel[14];
        var content = new GameObject[5];
        content[0] = ExButton("ChestUnlock", popup, ui, "UnlockChestCur").gameObject;
        content[1] = ExButton("ChestOpenNow", popup, ui, "UnlockChestNow").gameObject;
        content[2] = ExButton("ChestSkipVideo", popup, ui, "RewardedVideo").gameObject;
        content[3] = Go("ChestTimer", popup);
        content[4] = Go("ChestOtherUnlocking", popup);
        // Each button is drawn by its own background sprite (the tutorial masks it).
        for (int i = 0; i < 3; i++)
            content[i].AddComponent<UISprite>();
        SetField(ui, "m_chestUIContent", content);
        labels[0] = ExLabel("ChestTimerLabel", content[3]);
        labels[1] = ExLabel("ChestUnlockLabel", content[0]);
        labels[2] = ExLabel("ChestOpenNowLabel", content[1]);
        labels[3] = ExLabel("ChestOpenNowGems", content[1]);
        labels[4] = ExLabel("ChestSkipVideoLabel", content[2]);
        labels[5] = ExLabel("ChestName", popup);
        labels[6] = ExLabel("ChestArena", popup);
        labels[7] = ExLabel("ChestGold", Go("ChestGoldRange", popup));
        labels[8] = ExLabel("ChestGems", Go("ChestGemRange", popup));
        labels[9] = ExLabel("ChestCards", Go("ChestCardsAmount", popup));
        labels[13] = ExLabel("ChestVideoHint", content[2]);
        ExButton("ChestClose", popup, ui, "HideButton");
        SetField(ui, "m_buttonsGrid", Add<UIGrid>("ChestButtons", popup));
        SetField(ui, "m_contentsGrid", Add<UIGrid>("ChestContents", popup));

        // The chest in the popup; its open tween ends the opening animation.
        SetField(ui, "m_chestAnimator2", ExChest("ChestPopupChest", popup));
        SetField(ui, "m_chestAnimator", Go("ChestAnimator", popup).AddComponent<Animator>());
        SetField(ui, "m_tweenLight", ExTween<TweenLight>("ChestLight", popup, null, null));

        // What was won, one reward a tap.
        GameObject open = Go("ChestOpen", popup);
        open.SetActive(false);
        SetField(ui, "m_openContainer", open);
        ExButton("ChestRewardTap", open, ui, "NextReward");
        SetField(ui, "m_rewardLabel", ExLabel("ChestReward", open));
        SetField(ui, "m_rewardCounterLabel", ExLabel("ChestRewardsLeft", open));
        SetField(ui, "m_rewardTweens", new UITweener[]
        {
            ExTween<TweenScale>("RewardTween0", open, ui, "OnRewardTweenEnd"),
            ExTween<TweenScale>("RewardTween1", open, null, null),
            ExTween<TweenScale>("RewardTween2", open, null, null),
            ExTween<TweenScale>("RewardTween3", open, null, null)
        });
        var types = new GameObject[5];
        string[] typeNames = { "RewardGold", "RewardGems", "RewardItem", "RewardHero", "RewardSkin" };
        for (int i = 0; i < types.Length; i++)
        {
            types[i] = Go(typeNames[i], open);
            types[i].SetActive(false);
        }
        types[3].AddComponent<UISprite>();
        SetField(ui, "m_rewardTypeContainer", types);
        var cardBar = Add<UIProgressBar>("CardBar", open);
        SetField(ui, "m_cardBar", cardBar);
        SetField(ui, "m_cardLabel", ExLabel("CardBarLabel", cardBar.gameObject));
        SetField(ui, "m_cardBarFillSprite", Add<UISprite>("CardBarFill", cardBar.gameObject));
        SetField(ui, "m_cardBarScale", ExTween<TweenScale>("CardBarScale", cardBar.gameObject, null, null));
        GameObject upgradeable = Go("Upgradeable", cardBar.gameObject);
        upgradeable.SetActive(false);
        SetField(ui, "m_upgradeableEffect", upgradeable);
        SetField(ui, "m_skinSprite", Add<UISprite>("SkinSprite", types[4]));
        SetField(ui, "m_skinAtlas", Add<UIAtlas>("SkinAtlas", types[4]));
        SetField(ui, "m_itemIconAtlas", Add<UIAtlas>("ItemIconAtlas", types[2]));
        SetField(ui, "m_quantityTween", new UITweener[]
        {
            ExTween<TweenScale>("QuantityTween0", open, null, null),
            ExTween<TweenScale>("QuantityTween1", open, null, null),
            ExTween<TweenScale>("QuantityTween2", open, null, null)
        });
        SetField(ui, "m_rarityEffects", new GameObject[0]);
        GameObject totals = Go("ChestTotals", popup);
        totals.SetActive(false);
        SetField(ui, "m_totalCardsGrid", Add<UIGrid>("ChestTotalsGrid", totals));
        SetField(ui, "m_totalCards", Array.CreateInstance(typeof(ChestUI).GetNestedType("TotalCards", BindingFlags.NonPublic), 0));

        var vip = ExButton("ChestVipButton", popup, null, null);
        ExLabel("ChestVipButtonLabel", vip.gameObject);
        SetField(ui, "m_vipButton", vip);
        SetField(ui, "m_vipText", ExLabel("ChestVipText", popup));

        // The new chest and new badge announcements over the slots.
        var newChest = ExTween<TweenScale>("NewChest", go, ui, "OnNewChestTweenEnd");
        newChest.gameObject.SetActive(false);
        SetField(ui, "m_newChestTween", newChest);
        SetField(ui, "m_newChestLabels", new UILabel[] { ExLabel("NewChestOk", newChest.gameObject), ExLabel("NewChestText", newChest.gameObject) });
        SetField(ui, "m_newBadgeTween", ExTween<TweenScale>("NewBadge", go, null, null));
        var badgePosition = ExTween<TweenPosition>("NewBadgeMove", go, null, null);
        badgePosition.gameObject.SetActive(false);
        SetField(ui, "m_newBadgeTweenPosition", badgePosition);
        var badgeScale = ExTween<TweenScale>("NewBadgeIcon", badgePosition.gameObject, null, null);
        badgeScale.gameObject.AddComponent<NGBadge>();
        SetField(ui, "m_newBadgeTweenScale", badgeScale);
        SetField(ui, "m_newBadgeLabels", new UILabel[] { ExLabel("NewBadgeCount", badgePosition.gameObject), ExLabel("NewBadgeAdded", badgePosition.gameObject) });
        SetField(ui, "m_newBadgeFill", Add<UISprite>("NewBadgeFill", badgePosition.gameObject));
        SetField(ui, "m_newBadgeProgress", Add<UIProgressBar>("NewBadgeProgress", badgePosition.gameObject));
        SetField(ui, "m_newBadgeTweenTarget", Go("NewBadgeTarget", go).transform);
        SetField(ui, "m_timeLabel", ExLabel("ChestTime", go));
        SetField(ui, "m_textTween", ExTween<TweenScale>("ChestTextTween", go, null, null));
        SetField(ui, "m_color", new Color[] { Color.white, Color.green });
        SetField(ui, "m_starterPackLabel", ExLabel("StarterPackTimer", go));
        var shopNotice = ExLabel("ShopNotification", go);
        shopNotice.gameObject.SetActive(false);
        SetField(ui, "m_shopNotificationLabel", shopNotice);
        SetField(ui, "m_clips", new AudioClip[5]);

        // The three slots: tap a slot to show its chest.
        Type slotType = typeof(ChestUI).GetNestedType("ChestSlot", BindingFlags.NonPublic);
        Array slots = Array.CreateInstance(slotType, 3);
        for (int i = 0; i < 3; i++)
        {
            GameObject slotGo = ExButton("ChestSlot" + (i + 1), go, ui, "ChestSlot" + (i + 1)).gameObject;
            object slot = Activator.CreateInstance(slotType, true);
            labels[10 + i] = ExLabel("Slot" + (i + 1) + "Empty", slotGo);
            SetField(slot, "m_labels", new UILabel[]
            {
                labels[10 + i],
                ExLabel("Slot" + (i + 1) + "Action", slotGo),
                ExLabel("Slot" + (i + 1) + "Status", slotGo),
                ExLabel("Slot" + (i + 1) + "Gems", slotGo),
                ExLabel("Slot" + (i + 1) + "Unlock", slotGo)
            });
            GameObject chestGo = Go("Slot" + (i + 1) + "Chest", slotGo);
            SetField(slot, "m_chestGO", chestGo);
            SetField(slot, "m_chest", ExChest("Slot" + (i + 1), chestGo));
            SetField(slot, "m_bgSprite", Add<UISprite>("Slot" + (i + 1) + "Bg", slotGo));
            GameObject newEffect = Go("Slot" + (i + 1) + "New", slotGo);
            newEffect.SetActive(false);
            SetField(slot, "m_newEffect", newEffect);
            SetField(slot, "m_tweens", new UITweener[] { ExTween<TweenScale>("Slot" + (i + 1) + "Tween", slotGo, null, null) });
            SetField(slot, "m_readyTween", ExTween<TweenScale>("Slot" + (i + 1) + "Ready", slotGo, null, null));
            slotType.GetField("slot").SetValue(slot, (byte)i);
            slots.SetValue(slot, i);
        }
        SetField(ui, "m_slots", slots);
        SetField(ui, "m_labels", labels);
        for (int i = 0; i < labels.Length; i++)
            if (labels[i] == null)
                labels[i] = ExLabel("ChestLabel" + i, popup);
        return ui;
    }

    /// <summary>A chest widget (NGChest) with its base, top and glow sprites and its opening tween.</summary>
    static NGChest ExChest(string name, GameObject parent)
    {
        GameObject go = Go(name + "Widget", parent);
        var chest = go.AddComponent<NGChest>();
        SetField(chest, "m_baseSprite", Add<UISprite>(name + "Base", go));
        SetField(chest, "m_topSprite", Add<UISprite>(name + "Top", go));
        GameObject glow = Go(name + "Glow", go);
        SetField(chest, "m_fxSprite", Add<UISprite>(name + "GlowSprite", glow));
        SetField(chest, "m_openFX", Go(name + "OpenFx", go));
        SetField(chest, "m_readtFx", Go(name + "ReadyFx", go));
        SetField(chest, "m_openableTween", ExTween<TweenScale>(name + "Openable", go, null, null));
        SetField(chest, "m_tweens", new UITweener[] { ExTween<TweenScale>(name + "Lid", go, chest, "OnTweenEnd") });
        return chest;
    }

    static NGFreeChest BuildFreeChest(GameObject root)
    {
        var free = Add<NGFreeChest>("NGFreeChest", root);
        GameObject go = free.gameObject;
        SetField(free, "m_chest", ExChest("FreeChest", go));
        SetField(free, "m_freeChestTweenScale", ExTween<TweenScale>("FreeChestPulse", go, null, null));
        var button = ExButton("FreeChestButton", go, null, null);
        SetField(free, "m_freeChestBtn", button);
        GameObject video = Go("FreeChestVideo", button.gameObject);
        SetField(free, "m_labels", new UILabel[]
        {
            ExLabel("FreeChestTitle", button.gameObject),
            ExLabel("FreeChestTime", button.gameObject),
            ExLabel("FreeChestVideoText", video),
            ExLabel("FreeChestVideoTime", video)
        });
        return free;
    }

    static NGOptions BuildNGOptions(GameObject root)
    {
        var options = Add<NGOptions>("NGOptions", root);
        GameObject go = options.gameObject;

        GameObject list = Go("OptionsContainer", go);
        SetField(options, "m_optionsContainer", list);
        string[] names = { "OptionsMusic", "OptionsSound", "OptionsJoystick", "OptionsNotification", "OptionsLanguage", "OptionsAbout" };
        var buttons = new UIButton[7];
        var labels = new UILabel[7];
        var toggles = new UISprite[4];
        for (int i = 0; i < names.Length; i++)
        {
            buttons[i] = ExButton(names[i], list, null, null);
            labels[i] = ExLabel(names[i] + "Label", buttons[i].gameObject);
            if (i < toggles.Length)
                toggles[i] = Add<UISprite>(names[i] + "Toggle", buttons[i].gameObject);
        }
        GameObject back = Go("OptionsBackContainer", go);
        SetField(options, "m_backButtonContainer", back);
        buttons[6] = ExButton("OptionsBack", back, options, "Back");
        labels[6] = ExLabel("OptionsBackLabel", buttons[6].gameObject);
        SetField(options, "m_optionsButtons", buttons);
        SetField(options, "m_optionsLabels", labels);
        SetField(options, "m_optionsToggle", toggles);

        GameObject about = Go("AboutContainer", go);
        about.SetActive(false);
        SetField(options, "m_aboutContainer", about);
        SetField(options, "m_AboutLabels", new UILabel[] { ExLabel("AboutTitle", about), ExLabel("AboutBody", about) });

        // One button per language, in Constants.LANGUAGES order: the sibling index is the language.
        GameObject language = Go("LanguageContainer", go);
        language.SetActive(false);
        SetField(options, "m_languageContainer", language);
        GameObject rows = Go("LanguageButtons", language);
        Type rowType = typeof(NGOptions).GetNestedType("LanguageButton", BindingFlags.NonPublic);
        Array languageButtons = Array.CreateInstance(rowType, ExLanguages.Length);
        for (int i = 0; i < languageButtons.Length; i++)
        {
            object row = Activator.CreateInstance(rowType);
            var button = ExButton("Language" + ExLanguages[i], rows, null, null);
            rowType.GetField("button").SetValue(row, button);
            rowType.GetField("toggleSprite").SetValue(row, Add<UISprite>("Language" + ExLanguages[i] + "Toggle", button.gameObject));
            languageButtons.SetValue(row, i);
        }
        SetField(options, "m_languageButtons", languageButtons);
        var ok = ExButton("LanguageOk", language, options, "ChangeLanguage");
        var cancel = ExButton("LanguageCancel", language, options, "Back");
        SetField(options, "m_languageLabels", new UILabel[] { ExLabel("LanguageTitle", language), ExLabel("LanguageOkLabel", ok.gameObject), ExLabel("LanguageCancelLabel", cancel.gameObject) });

        go.SetActive(false);
        return options;
    }

    static NGShop BuildShop(GameObject root)
    {
        var shop = Add<NGShop>("NGShop", root);
        GameObject go = shop.gameObject;
        var scroll = Add<UIScrollView>("ShopScroll", go);
        SetField(shop, "m_scroll", scroll);
        var grid = Add<UIGrid>("ShopGrid", scroll.gameObject);
        SetField(shop, "m_grid", grid);
        SetField(shop, "m_currencyLabels", new UILabel[] { ExLabel("ShopGold", go), ExLabel("ShopGems", go) });
        SetField(shop, "m_cardPrefab", EngineHost.BuildPrefab(ShopCardPrefab));
        TextAsset catalogue = Resources.Load<TextAsset>("Shop/ShopItems");
        foreach (string field in new[] { "textItemsFile", "textItemsFilePremium", "textItemsFilePremiumWelmeDex", "textItemsFileSamsungApps", "textItemsFileAmazon", "textItemFileWelrabex" })
            SetField(shop, field, catalogue);
        ExButton("ShopBack", go, shop, "BackFromStore");

        BuildDailyDeals(go, grid);

        var starter = Add<NGShopStarterPack>("NGShopStarterPack", go);
        GameObject starterContent = Go("StarterPackContent", starter.gameObject);
        SetField(starter, "m_content", starterContent);

        go.SetActive(false);
        return shop;
    }

    /// <summary>
    /// The daily hero-card deals over the shop's cards: a hero icon per deal with its amount, price and
    /// buy button (DailyDeal1Buy..), and dummies that keep their room in the shop's card grid.
    /// </summary>
    static void BuildDailyDeals(GameObject go, UIGrid grid)
    {
        var deals = Add<NGShopCard>("NGShopCard", go);
        GameObject container = Go("DailyDeals", deals.gameObject);
        SetField(deals, "m_container", container);
        SetField(deals, "m_gridDummies", new GameObject[] { Go("DailyDealsDummy1", grid.gameObject), Go("DailyDealsDummy2", grid.gameObject) });
        SetField(deals, "m_cardsGrid", grid);
        const int count = 3;
        var cards = new NGHeroSelectionIcon[count];
        var buttons = new UIButton[count];
        var prices = new UILabel[count];
        var amounts = new UILabel[count];
        for (int i = 0; i < count; i++)
        {
            string n = "DailyDeal" + (i + 1);
            GameObject card = Go(n, container);
            cards[i] = card.AddComponent<NGHeroSelectionIcon>();
            var bar = Add<UIProgressBar>(n + "CardsBar", card);
            SetField(cards[i], "m_sprites", new UISprite[] { Add<UISprite>(n + "Portrait", card), Add<UISprite>(n + "State", card), Add<UISprite>(n + "FreeTomorrow", card), Add<UISprite>(n + "EventTag", card), Add<UISprite>(n + "CardsFill", bar.gameObject) });
            SetField(cards[i], "m_labels", new UILabel[] { ExLabel(n + "Level", card), ExLabel(n + "Unlock", card), ExLabel(n + "Event", card), ExLabel(n + "Cards", bar.gameObject) });
            SetField(cards[i], "m_cardsBar", bar);
            SetField(cards[i], "m_upgradeableEffect", Go(n + "Upgradeable", card));
            amounts[i] = ExLabel(n + "Amount", card);
            buttons[i] = ExButton(n + "Buy", card, null, null);
            prices[i] = ExLabel(n + "Price", buttons[i].gameObject);
        }
        SetField(deals, "m_cards", cards);
        SetField(deals, "m_buttons", buttons);
        SetField(deals, "m_priceLabels", prices);
        SetField(deals, "m_amountLabels", amounts);
        SetField(deals, "m_labels", new UILabel[] { ExLabel("DailyDealsPurchased1", container), ExLabel("DailyDealsPurchased2", container), ExLabel("DailyDealsTime", container) });
    }

    /// <summary>The shop card: the card itself is the button, named after nothing but its kind.</summary>
    static GameObject ShopCardPrefab()
    {
        GameObject go = new GameObject("NGIAPCard");
        var card = go.AddComponent<NGIAPCard>();
        SetField(card, "m_button", go.AddComponent<UIButton>());
        SetField(card, "m_labels", new UILabel[] { ExLabel("CardDescription", go), ExLabel("CardPrice", go) });
        SetField(card, "m_texture", Add<UITexture>("CardImage", go));
        GameObject icon = Go("CardCrystalIcon", go);
        SetField(card, "m_icon", icon);
        return go;
    }

    static void BuildPopups(GameObject root)
    {
        GameObject go = Go("UIPopup", root);
        var extra = go.AddComponent<UIPopupExtraParameters>();
        var popup = go.AddComponent<UIPopup>();

        // Each element: its container, its labels (the texts Display fills, in order) and its buttons.
        var elements = new UIPopupElement[19];
        elements[(int)UIPopup.PopupType.Message] = ExPopup(go, popup, "PopupMessage", new[] { "Text", "Ok", "Title" }, "MessageOk", null);
        elements[(int)UIPopup.PopupType.TwoOptions] = ExPopup(go, popup, "PopupTwoOptions", new[] { "Text", "Button1", "Button2", "Title" }, "TwoOptions1", "TwoOptions2");
        elements[(int)UIPopup.PopupType.MoreIap] = ExPopup(go, popup, "PopupMoreIap", new[] { "Text", "Button1", "Button2", "Button3" }, "MoreIap1", "MoreIap2");
        elements[(int)UIPopup.PopupType.UnlockedHero] = ExPopup(go, popup, "PopupUnlockedHero", new[] { "Text", "Ok", "Hero" }, "UnlockedHeroOk", null);
        elements[(int)UIPopup.PopupType.UpdateMessage] = ExPopup(go, popup, "PopupUpdate", new[] { "Text", "Ok" }, "UpdateOk", null);
        elements[(int)UIPopup.PopupType.Refound] = ExPopup(go, popup, "PopupRefund", new[] { "Text", "Ok", "Gold", "Crystals" }, "RefundOk", null);
        elements[(int)UIPopup.PopupType.Waiting] = ExPopup(go, popup, "PopupWaiting", new[] { "Text" }, null, null);
        elements[(int)UIPopup.PopupType.UnlockFull] = ExPopup(go, popup, "PopupUnlockFull", new[] { "Title", "Subtitle", "Text", "Buy", "Cancel" }, "UnlockFullBuy", "UnlockFullCancel");
        elements[(int)UIPopup.PopupType.StatsDetails] = ExPopup(go, popup, "PopupStats", new string[0], "StatsOk", null);
        elements[(int)UIPopup.PopupType.ArenaDetail] = ExPopup(go, popup, "PopupArena", new[] { "Title", "Ok" }, "ArenaOk", null);
        elements[(int)UIPopup.PopupType.News3] = ExPopup(go, popup, "PopupNews3", new string[0], "News3Ok", null);
        elements[(int)UIPopup.PopupType.Rewards3] = ExPopup(go, popup, "PopupRewards3", new string[0], "Rewards3Ok", null);
        elements[(int)UIPopup.PopupType.UnlockAllChests] = ExPopup(go, popup, "PopupUnlockAllChests", new string[0], "UnlockAllChestsOk", "UnlockAllChestsCancel");
        elements[(int)UIPopup.PopupType.StarterPack] = ExPopup(go, popup, "PopupStarterPack", new string[0], "StarterPackBuy", "StarterPackCancel");
        elements[(int)UIPopup.PopupType.Feedback] = ExPopup(go, popup, "PopupFeedback", new string[0], null, "FeedbackCancel");
        elements[(int)UIPopup.PopupType.DailyRewards] = ExPopup(go, popup, "PopupDailyRewards", new[] { "Title", "Text", "Claim" }, null, "DailyRewardsClose");
        elements[(int)UIPopup.PopupType.HelpIndonesia] = ExPopup(go, popup, "PopupHelpIndonesia", new[] { "Title", "Text", "Sub", "Confirm", "Cancel" }, "HelpIndonesiaConfirm", "HelpIndonesiaCancel");
        elements[(int)UIPopup.PopupType.VipPassDailyGem] = ExPopup(go, popup, "PopupVipPassDailyGem", new[] { "Title", "Claim" }, null, "VipPassDailyGemClose");
        elements[(int)UIPopup.PopupType.VipWeekPass] = ExPopup(go, popup, "PopupVipWeekPass", new[] { "Title", "Buy", "Heroes", "Chests" }, "VipWeekPassBuy", "VipWeekPassClose");
        SetField(popup, "m_popupElements", elements);

        // Claim buttons: the popup content's own claim, then the popup closes.
        GameObject daily = elements[(int)UIPopup.PopupType.DailyRewards].container;
        var dailyContent = daily.AddComponent<NGDailyRewardPopup>();
        dailyContent.goldPerDay = new[] { 50, 75, 100, 150, 200, 250, 300 };
        dailyContent.rewardLabel = ExLabel("DailyRewardsReward", daily);
        var claim = ExButton("DailyRewardsClaim", daily, dailyContent, "Claim");
        claim.onClick.Add(new EventDelegate(popup, "Hide"));
        extra.dailyRewardPopup = dailyContent;
        GameObject gem = elements[(int)UIPopup.PopupType.VipPassDailyGem].container;
        var gemContent = gem.AddComponent<VipPassDailyGemPopup>();
        ExButton("VipPassDailyGemClaim", gem, gemContent, "Claim").onClick.Add(new EventDelegate(popup, "Hide"));
        ExButton("HelpIndonesiaLink", elements[(int)UIPopup.PopupType.HelpIndonesia].container, extra, "HelpIndonesiaOpenURL");

        BuildFeedback(elements[(int)UIPopup.PopupType.Feedback].container);

        extra.heroSkinAtlas = Add<UIAtlas>("HeroSkinAtlas", elements[(int)UIPopup.PopupType.UnlockedHero].container);
        extra.heroSprite = Add<UISprite>("HeroSkin", elements[(int)UIPopup.PopupType.UnlockedHero].container);
        extra.refundLabels = new GameObject[] { Go("RefundGold", elements[(int)UIPopup.PopupType.Refound].container), Go("RefundCrystals", elements[(int)UIPopup.PopupType.Refound].container) };
        extra.refundGrid = Add<UIGrid>("RefundGrid", elements[(int)UIPopup.PopupType.Refound].container);
        extra.statsLabels = ExLabels("StatsLabel", 6, elements[(int)UIPopup.PopupType.StatsDetails].container);
        extra.arenaStatsGrid = Add<UIGrid>("ArenaCards", elements[(int)UIPopup.PopupType.ArenaDetail].container);
        extra.arenaStatsCardPrefab = EngineHost.BuildPrefab(delegate { GameObject card = new GameObject("ArenaCard"); card.AddComponent<UISprite>(); return card; });
        extra.news3Labels = ExLabels("News3Label", 12, elements[(int)UIPopup.PopupType.News3].container);
        extra.unlockAllLabels = ExLabels("UnlockAllLabel", 5, elements[(int)UIPopup.PopupType.UnlockAllChests].container);
        extra.starterpackLabels = ExLabels("StarterPackLabel", 6, elements[(int)UIPopup.PopupType.StarterPack].container);
        extra.starterpackIcon = Add<HeroModelAltar>("StarterPackHero", elements[(int)UIPopup.PopupType.StarterPack].container);
    }

    /// <summary>A popup element: container with its labels; button 1 runs UIPopup.Action1, button 2 Action2.</summary>
    static UIPopupElement ExPopup(GameObject parent, UIPopup popup, string name, string[] labelNames, string button1, string button2)
    {
        var element = new UIPopupElement();
        element.container = Go(name, parent);
        element.labels = new UILabel[labelNames.Length];
        for (int i = 0; i < labelNames.Length; i++)
            element.labels[i] = ExLabel(name + labelNames[i], element.container);
        if (button1 != null)
            ExButton(button1, element.container, popup, "Action1");
        if (button2 != null)
            ExButton(button2, element.container, popup, "Action2");
        element.misc = new GameObject[0];
        return element;
    }

    static void BuildFeedback(GameObject container)
    {
        var feedback = Add<FeedbackPopup>("FeedbackPopup", container);
        GameObject go = feedback.gameObject;
        // Label 0 is the suggestion the player types; it starts with its placeholder text.
        SetField(feedback, "m_labels", new UILabel[]
        {
            ExLabel("FeedbackSuggestion", go), ExLabel("FeedbackTitle", go), ExLabel("FeedbackDesc", go), ExLabel("FeedbackRate", go),
            ExLabel("FeedbackSendLabel", go), ExLabel("FeedbackCancelLabel", go), ExLabel("FeedbackCards", go), ExLabel("FeedbackGems", go)
        });
        SetField(feedback, "m_tweens", new UITweener[] { ExTween<TweenScale>("FeedbackSuggestionShake", go, null, null), ExTween<TweenScale>("FeedbackRateShake", go, null, null) });
        var stars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            ExButton("FeedbackRate" + (i + 1), go, feedback, "Rate" + (i + 1));
            stars[i] = Go("FeedbackStarCover" + (i + 1), go);
        }
        SetField(feedback, "m_stars", stars);
        SetField(feedback, "m_contentGrid", Add<UIGrid>("FeedbackContent", go));
        var rewards = Add<UIGrid>("FeedbackRewards", go);
        SetField(feedback, "m_rewardGrid", rewards);
        SetField(feedback, "m_rewards", new GameObject[] { Go("FeedbackCardReward", rewards.gameObject), Go("FeedbackGemReward", rewards.gameObject) });
        SetField(feedback, "m_heroIcon", Add<UISprite>("FeedbackHero", rewards.gameObject));
        var blocker = Go("FeedbackBlocker", go);
        SetField(feedback, "m_blocker", blocker);
        ExButton("FeedbackSend", go, feedback, "SendFeedback");
    }

    // ---- small helpers ----

    static UILabel ExLabel(string name, GameObject parent)
    {
        return Add<UILabel>(name, parent);
    }

    static UILabel[] ExLabels(string name, int count, GameObject parent)
    {
        var labels = new UILabel[count];
        for (int i = 0; i < count; i++)
            labels[i] = ExLabel(name + i, parent);
        return labels;
    }

    /// <summary>An NGUI button whose onClick calls method on target, as set in the inspector.</summary>
    static UIButton ExButton(string name, GameObject parent, MonoBehaviour target, string method)
    {
        var button = Add<UIButton>(name, parent);
        if (target != null)
            button.onClick.Add(new EventDelegate(target, method));
        return button;
    }

    /// <summary>A tween left off, as inspector tweens are until played; onFinished calls method on target.</summary>
    static T ExTween<T>(string name, GameObject parent, MonoBehaviour target, string method) where T : UITweener
    {
        var tween = Add<T>(name, parent);
        tween.duration = 0.5f;
        tween.enabled = false;
        if (target != null)
            tween.onFinished.Add(new EventDelegate(target, method));
        return tween;
    }
}
