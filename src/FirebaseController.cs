using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Firebase bootstrap. Firebase is not present here: InitAsync answers "not available" a moment
/// later, so remote config keeps the local values.
/// </summary>
public static class FirebaseController
{
    public static bool isAvailable { get; private set; }

    public static void InitAsync(Action<bool> onInitialized)
    {
        Melmera.CoroutineHelper.StartCoroutine(InitRoutine(onInitialized));
    }

    private static IEnumerator InitRoutine(Action<bool> onInitialized)
    {
        yield return new WaitForSeconds(0.1f);
        isAvailable = false;
        Debug.Log("[Firebase] not available");
        if (onInitialized != null) onInitialized(isAvailable);
    }
}
