// The boot's scenes: the managers of the first scene that live across scenes, SplashScene and
// LoadingScene, with the values an inspector would have set.
using System.Collections.Generic;
using Melmera.IAP;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    static partial void RegisterBoot()
    {
        SceneManager.RegisterScene("SplashScene", BuildSplash);
        SceneManager.RegisterScene("LoadingScene", BuildLoading);
    }

    static partial void BuildManagers()
    {
        var transition = Add<SceneTransitionEffect>("SceneTransitionEffect");
        Go("FadePlane", transition.gameObject).AddComponent<MeshRenderer>();
        transition.blockInput = Go("BlockInput", transition.gameObject);
        transition.blockInput.SetActive(false);

        Add<LoadingManager>("LoadingManager");
        Add<Melmera.Game.GameTimerManager>("GameTimerManager");
        Add<TrialManager>("TrialManager");
        Add<BackButtonManager>("BackButtonManager");

        var fonts = Go("FontManager");
        fonts.AddComponent<FontManager>();
        fonts.AddComponent<LanguagesFontEN>();
        fonts.AddComponent<LanguagesFontRU>();
        fonts.AddComponent<LanguagesFontCN>();
        fonts.AddComponent<LanguagesFontJP>();
        fonts.AddComponent<LanguagesFontKR>();
        fonts.AddComponent<LanguagesFontDE>();
        fonts.AddComponent<LanguagesFontIRN>();

        var iap = Add<IAPManager>("IAPManager");
        var products = new List<IAPManager.ProductData>();
        foreach (string id in IAPManager.products)
            products.Add(StoreProduct(id, id.Contains("subscription") ? ProductTypeU.Subscription : id.Contains("pack") ? ProductTypeU.Consumable : ProductTypeU.NonConsumable));
        products.Add(StoreProduct("lh_unlock_heroes_subscription_02", ProductTypeU.Subscription));
        products.Add(StoreProduct("lh_unlock_levels", ProductTypeU.NonConsumable));
        products.Add(StoreProduct("lh_mp_monthone", ProductTypeU.Consumable));
        products.Add(StoreProduct(Constants.vipPassConfig.iapID, ProductTypeU.Consumable));
        products.Add(StoreProduct(Constants.starterPackConfig.iapId, ProductTypeU.NonConsumable));
        SetField(iap, "m_products", products);
        SetField(iap, "m_storeInfo", new StoreSpecificInformation());
    }

    static IAPManager.ProductData StoreProduct(string id, ProductTypeU type)
    {
        return new IAPManager.ProductData(id, type) { googleKey = id, iosKey = id };
    }

    static void BuildSplash()
    {
        var splash = Add<SplashScreen>("SplashScreen");
        splash.multilanguageGroup = Go("MultilanguageGroup", splash.gameObject);
        splash.blackScreenMultiLanguage = Go("BlackScreenMultiLanguage", splash.gameObject);
        splash.gameCenterPopUp = Go("GameCenterPopUp", splash.gameObject);
        splash.gameCenterPopUp.SetActive(false);
        splash.loadingText = Add<SpriteText>("LoadingText", splash.gameObject);
        splash.loadingText.gameObject.AddComponent<MeshRenderer>().enabled = false;
        splash.loadingTextFontSelector = splash.loadingText.gameObject.AddComponent<FontSelector>();
        splash.loadingTextFontSelector.enabled = false;
    }

    static void BuildLoading()
    {
        var keep = Add<KeepOnScene>("KeepOnScene");
        keep.loadingText = Go("loadingText", keep.gameObject);
        keep.tapText = Go("tapText", keep.gameObject);
        ScreenView.watched.Add(keep.loadingText.AddComponent<MeshRenderer>());
        ScreenView.watched.Add(keep.tapText.AddComponent<MeshRenderer>());
        keep.tapText.SetActive(false);
        Add<Camera>("loadingCamera", keep.gameObject);
    }
}
