/*
 * Waits one second, shows the logo renderer, then after 2.5 more seconds loads SplashScene; Invoke
 * finds both steps by method name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSplash : MonoBehaviour {

    public Renderer logoRenderer;

	void Start () {
        Invoke("SetLegendaryLogo", 1.0f);
    }

    void SetLegendaryLogo() {
        logoRenderer.enabled = true;
        Invoke("StartLoadSplash", 2.5f);
    }
    void StartLoadSplash() {
        SceneManager.LoadScene("SplashScene");
    }
}
