using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading overlay of the multiplayer loading scene. BringIn keeps it alive across the load
/// of the target level; LoadingManager destroys it once the level is in.
/// </summary>
public class KeepOnSceneMultiplayer : MonoBehaviour
{
    public static KeepOnSceneMultiplayer instance;

    public GameObject loadingText;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public void BringIn(string level)
    {
        DontDestroyOnLoad(gameObject);

        if (loadingText != null)
            loadingText.SetActive(true);

        StartCoroutine(LoadRoutine(level));
    }

    private IEnumerator LoadRoutine(string level)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(level);
        while (operation != null && !operation.isDone)
            yield return null;
    }
}
