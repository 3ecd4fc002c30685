// Stand-in for the time-server client (not the real server): SyncTime answers this machine's
// clock at once, so the game runs on a synced clock without any connection.
using System;

namespace Melmera
{
    public static class DateTimeServerU
    {
        public static event Action<bool> onSyncTime;

        public static bool syncing { get; private set; }

        public static bool synced { get; private set; }

        /// <summary>
        /// The server's time now; here the machine's UTC clock.
        /// </summary>
        public static DateTime UtcNow
        {
            get { return DateTime.UtcNow; }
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
