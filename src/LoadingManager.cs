using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using Melmera;

public class LoadingManager : MonoBehaviour 
{
    public static LoadingManager instance;

    bool bInstance;

    string levelToLoad;

    public bool showLabels, showItems, tutorial;

    public string multiplayerCharacterChosen = String.Empty;

    public string multiplayerSkinChosen = String.Empty;

    bool fadeEffect = true;

    bool alreadyLoading;

    SceneTransitionEffect m_transition;

    public PlayerData[] players;

    void Awake()
    {
        // Only the first instance survives scene loads; later copies destroy themselves and never
        // subscribe to sceneLoaded.
        if (instance == null)
        {           
            instance = this;
            bInstance = true;

            //Sets this to not be destroyed when reloading scene
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        m_transition = SceneTransitionEffect.instance;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        StartCoroutine(OnSceneLoadedRoutine(scene.name));
    }

    /// <summary>
    /// Every finished scene load lands here and clears alreadyLoading, so the next SetLoading call
    /// is accepted again.
    /// </summary>
    IEnumerator OnSceneLoadedRoutine(string sceneName)
    {
        alreadyLoading = false;
        if(sceneName.Equals("LoadingScene") ||
           sceneName.Equals("LoadingSceneMultiplayer")||
           sceneName.Equals("EmptyScene"))
        {
            if (fadeEffect)
            {
                SceneTransitionEffect.instance.FadeToTransparent(null);
            }

            // BringIn must wait until the fade-in has ended, whether or not it was started here.
            while (m_transition.inTransition)
                yield return null;

            SetLoadingScene();
        }
        //Deve carregar a ngui depois do termino do loading (Previne o odioso drag drop da unity ao recarregar o level)
        else if (sceneName.Equals("MainMenu_03"))
        {
            // The additive load fires sceneLoaded again for the ngui scene; that name matches no
            // branch, so it only resets alreadyLoading.
            SceneManager.LoadScene(sceneName + "ngui", LoadSceneMode.Additive);
            // One frame lets the additive scene start before the loading screen is dismissed.
            yield return null;
            DismissLoading();
        }
    }

    void OnDestroy()
    {
        // Only the kept instance clears the static, so a destroyed duplicate cannot null out the
        // live one.
        if (bInstance)
        {
            instance = null;
        }
    }

    /// <summary>
    /// uLink: the game server went away. A player who left on purpose (isQuitingMatch), or whose
    /// match is over, is not told; any other is told so, and its OK takes it back to the menu.
    /// </summary>
    void uLink_OnDisconnectedFromServer()
    {
        if (!GameClient.isQuitingMatch && !PostMatchMP.instance.MatchEnded())
            PopUpManager.instance.ShowMessageWithAction(Strings.MULTIPLAYER_MSG_CANT_CONNECT, new ConfirmationAction(string.Empty, string.Empty, OnDisconnectedFromServer));
    }

    /// <summary>uLink: no game server answered: the loading overlay goes and the player is told, as above.</summary>
    void uLink_OnFailedToConnect()
    {
        DismissLoading();
        uLink_OnDisconnectedFromServer();
    }

    void OnDisconnectedFromServer()
    {
        SetLoadingLevel("MainMenu_03", false, false, false);
    }

    void LoadLevel() //Callback to load the loading scene
    {
        SceneManager.LoadScene("LoadingScene");
    }
    
    void LoadLevelMultiplayer() //Callback to load the multiplayer loading scene
    {
        SceneManager.LoadScene("LoadingSceneMultiplayer");
    }
    
    public void SetLoadingMultiplayerLevel(string level, bool showHeroes, PlayerData[] players)
    {
        //To stop the method from being called twice
        if (alreadyLoading)
            return;

        alreadyLoading = true;


        // The multiplayer load always fades to black, so the loading scene always fades in.
        fadeEffect = true;
        showItems = showHeroes;
        this.players = players;

        // A load can start while DismissLoadingRoutine has timeScale at 0, so the new scene is
        // unpaused here.
        Time.timeScale = 1;
        levelToLoad = level;
        //disable back button
        BackButtonManager.instance.enabled = false;
        //start tranition
        SceneTransitionEffect.instance.FadeToBlack(LoadLevelMultiplayer);
    }

    public void SetLoadingLevel(string level)// loads level
    {
        SetLoadingLevel(level, true, false, true);
    }

    public void SetLoadingLevel(string level, bool showLoadingLabels, bool showItemLabels, bool fadeOut, bool tutorial = false)// loads level
    {
        //To stop the method from being called twice
        if (alreadyLoading)
            return;

        alreadyLoading = true;
        //will save these specifications for later calls
        showLabels = showLoadingLabels;
        showItems = showItemLabels;
        fadeEffect = fadeOut;
        this.tutorial = tutorial;

        Time.timeScale = 1;// reset time scale 
        levelToLoad = level;
        //disable back button
        BackButtonManager.instance.enabled = false;

        //start transition
        if (fadeEffect)
        {
            SceneTransitionEffect.instance.FadeToBlack(LoadLevel);
        }
        else
        {
            LoadLevel();
        }
    }

    public void SetLoadingLevelTutorial(string level, bool fadeOut)
    {
        // The counter is saved on every call. Stored 4 gives 5, so only the first four loads show
        // the tutorial variant without labels.
        int tutorialLoadCount = Profile.instance.RestoreInt("loadTutorialShown") + 1;
        Profile.instance.Save("loadTutorialShown", tutorialLoadCount, true);
        if(tutorialLoadCount > 4)
        {
            SetLoadingLevel(level, true, false, fadeOut);
            return;
        }
        SetLoadingLevel(level, false, false, fadeOut, true);
    }

    void SetLoadingScene()
    {
        Clear(() =>
        {
            if (KeepOnScene.instance != null)
            {
                KeepOnScene.instance.BringIn(levelToLoad);
            }
            else if (KeepOnSceneMultiplayer.instance != null)
            {
                KeepOnSceneMultiplayer.instance.BringIn(levelToLoad);
            }
        });
    }

    void Clear(System.Action onClear = null)
    {
        StartCoroutine(ClearRoutine(onClear));
    }

    IEnumerator ClearRoutine(System.Action onClear)
    {
        // Assets are unloaded and the callback run only after any running fade has ended.
        while (m_transition.inTransition)
            yield return null;

        Resources.UnloadUnusedAssets();
        onClear.Fire();
    }

    public void DismissLoading()
    {
        Clear(() =>
        {
            SceneTransitionEffect.instance.FadeToBlack(FadedToBlack);
        });
    }

    public void DismissOnClick()
    {
        // The tutorial skips the tap-to-continue step.
        if(MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL)
        {
            DismissLoading();
        }
        else
        {
            StartCoroutine(DismissLoadingRoutine());
        }
    }

    IEnumerator DismissLoadingRoutine()
    {
        InputController.instance.EnableInputs = false;
        // The game is paused while the tap text is shown, so the delay uses unscaled time.
        Time.timeScale = 0;
        bool click = false;

        yield return new WaitForUnscaledSeconds(.42f);

        if (KeepOnScene.instance != null)
        {
            KeepOnScene.instance.enabled = false;
            KeepOnScene.instance.loadingText.gameObject.SetActive(false);
            KeepOnScene.instance.tapText.gameObject.SetActive(true);
        }

        while(!click)
        {
            // Any left click or touch ends the wait; inputs and timeScale are restored only after
            // it.
            if (Input.GetMouseButtonDown(0))
            {
                click = true;
            }

            yield return null;
        }

        InputController.instance.EnableInputs = true;

        if (KeepOnScene.instance != null)
        {
            KeepOnScene.instance.tapText.gameObject.SetActive(false);
        }

        Time.timeScale = 1f;
        DismissLoading();
    }

    void FadedToBlack()
    {
        // Runs once the screen is black, so the loading objects disappear out of sight before the
        // fade-in.
        if (KeepOnScene.instance != null)
        {
            Destroy(KeepOnScene.instance.gameObject);
        }
        else if (KeepOnSceneMultiplayer.instance != null)
        {
            Destroy(KeepOnSceneMultiplayer.instance.gameObject);
        }

        if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL && GameObject.Find("loadingCamera") != null)
        {
            Destroy(GameObject.Find("loadingCamera"));
        }
        
        BackButtonManager.instance.enabled = true;
        SceneTransitionEffect.instance.FadeToTransparent(null);
    }
}
