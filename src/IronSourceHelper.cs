/*
 * Passes Unity's application pause and resume to the IronSource agent; AdsManager.Init attaches
 * it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IronSourceHelper : MonoBehaviour
{
    void OnApplicationPause(bool pause)
    {
        IronSource.Agent.onApplicationPause(pause);
    }
}
