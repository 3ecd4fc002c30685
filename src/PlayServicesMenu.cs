/*
 * Manages a grid of game-service buttons. Start destroys every button in both arrays. OnEnable and
 * OnDisable subscribe to sign-in changes only when Constants.USEPLAYSERVICES is set. A sign-in
 * shows the play-services buttons and records a silent-attempt flag; a sign-out or failure hides
 * them.
 */
using UnityEngine;
using Melmera;

public class PlayServicesMenu : Singleton<PlayServicesMenu> {

    [SerializeField]
    GameObject[] GameCenterButtons;

    [SerializeField]
    GameObject[] PlayServicesButtons;

    UIGrid m_grid;

    // Use this for initialization
    void Start () 
	{
        m_grid = GetComponent<UIGrid>();
        DestroyButtons(true, true);
    }

    void userSignedOutEvent()
    {
        HideButtons();
    }

    void OnsignedInOut(bool value)
    {
        if (value)
            authenticationSucceededEvent(string.Empty);
        else
            userSignedOutEvent();
    }  

    void authenticationSucceededEvent(string param)
    {
        ShowButtons();

        // PlayerPrefs.Save writes the flag to disk right away.
        PlayerPrefs.SetInt("PP_attemptSilent", 1);
        PlayerPrefs.Save();
    }

    void authenticationFailedEvent(string error)
    {
        HideButtons();
    }

    void OnEnable()
    {
        if (!Constants.USEPLAYSERVICES)
            return;

        Melmera.Game.GameServices.onSignedInOut += OnsignedInOut;        
    }

    void OnDisable()
    {
        if (!Constants.USEPLAYSERVICES)
            return;

        Melmera.Game.GameServices.onSignedInOut -= OnsignedInOut;
    }

    public void ShowButtons()
    {
        for (byte i = 0, max = (byte)PlayServicesButtons.Length; i < max; i++)
        {
            // Entry 0 is hidden and every other entry is shown; HideButtons does the reverse. The
            // byte counter limits this to 255 entries.
            PlayServicesButtons[i].SetActive(i > 0);
        }

        // Asks the UIGrid to lay out its children again after their visibility changes.
        m_grid.repositionNow = true;
    }

    public void HideButtons()
    {
        for (byte i = 0, max = (byte)PlayServicesButtons.Length; i < max; i++)
        {
            PlayServicesButtons[i].SetActive(i <= 0);
        }

        m_grid.repositionNow = true;
    }

    void DestroyButtons(bool playServices, bool gameCenter)
    {
        if (playServices)
        {
            foreach(GameObject g in PlayServicesButtons)
            {
                if (g != null)
                    DestroyImmediate(g);
            }
        }
        if (gameCenter)
        {
            foreach (GameObject g in GameCenterButtons)
            {
                if (g != null)
                    DestroyImmediate(g);
            }
        }
        m_grid.repositionNow = true;
    }
}
