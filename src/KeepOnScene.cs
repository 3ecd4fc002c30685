using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading overlay of LoadingScene. BringIn keeps it alive across the load of the target
/// level; LoadingManager later swaps the loading text for the tap text and destroys it.
/// </summary>
public class KeepOnScene : MonoBehaviour
{
    public static KeepOnScene instance;

    public GameObject loadingText;
    public GameObject tapText;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    /// <summary>
    /// Keeps the overlay (showing the loading text when LoadingManager asks for labels) and
    /// loads level in its place.
    /// </summary>
    public void BringIn(string level)
    {
        DontDestroyOnLoad(gameObject);

        if (loadingText != null)
            loadingText.SetActive(LoadingManager.instance == null || LoadingManager.instance.showLabels);
        if (tapText != null)
            tapText.SetActive(false);

        StartCoroutine(LoadRoutine(level));
    }

    private IEnumerator LoadRoutine(string level)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(level);
        while (operation != null && !operation.isDone)
            yield return null;
    }
}
