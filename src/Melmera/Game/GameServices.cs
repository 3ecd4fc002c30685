using System;
using UnityEngine;

namespace Melmera.Game
{
    /// <summary>
    /// Play Games / Game Center sign-in. No sign-in service here: the player stays signed out.
    /// </summary>
    public static class GameServices
    {
        public static event Action<bool> onSignedInOut;

        public static void Init()
        {
            Debug.Log("[GameServices] Init: signed out");
            onSignedInOut.Fire(false);
        }
    }

    /// <summary>
    /// The name ChestUI reaches as Melmera.Game.AnalyticsController; the calls go to the global
    /// AnalyticsController.
    /// </summary>
    public static class AnalyticsController
    {
        public static void SendUsedChestAdSkip(int skipsLeft, string chest)
        {
            global::AnalyticsController.SendUsedChestAdSkip(skipsLeft, chest);
        }
    }
}
