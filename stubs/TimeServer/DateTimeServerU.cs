// Stand-in for the time-server client (not the real server): SyncTime answers at once, from this
// machine's clock run on by the engine's clock, so the game runs on a synced clock without any connection.
using System;

namespace Melmera
{
    public static class DateTimeServerU
    {
        public static event Action<bool> onSyncTime;

        public static bool syncing { get; private set; }

        public static bool synced { get; private set; }

        static DateTime start;
        static double lastSeconds = double.MaxValue;

        /// <summary>
        /// The server's time now: the machine's UTC clock when first asked since the engine's clock
        /// (re)started, run on by the engine's unscaled time, so server timers run with the player's
        /// frames (`wait 5` lets a 5 s timer end).
        /// </summary>
        public static DateTime UtcNow
        {
            get
            {
                double seconds = UnityEngine.Time.realtimeSinceStartup;
                if (seconds < lastSeconds)
                    start = DateTime.UtcNow - TimeSpan.FromSeconds(seconds);
                lastSeconds = seconds;
                return start + TimeSpan.FromSeconds(seconds);
            }
        }

        public static void SyncTime()
        {
            syncing = true;
            synced = true;
            syncing = false;
            UnityEngine.Debug.Log("[TimeServer] synced to this machine's clock");
            if (onSyncTime != null) onSyncTime(true);
        }
    }
}
