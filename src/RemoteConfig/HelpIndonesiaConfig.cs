using System;
using UnityEngine;

namespace RemoteConfig
{
    /// <summary>
    /// The "HelpIndonesia" popup may show once a day, on a synced clock, until the event ends.
    /// </summary>
    public static class HelpIndonesiaConfig
    {
        public static bool isValid
        {
            get
            {
                var rc = Constants.helpIndonesiaConfig;
                if (rc == null || !DateTimeLogic.instance.synced) return false;

                DateTime now = DateTimeLogic.instance.Now;
                if (now > rc.eventEndDate) return false;

                long lastShown;
                if (long.TryParse(PlayerPrefs.GetString("helpIndonesiaInterval"), out lastShown))
                {
                    return DateTime.FromBinary(lastShown).Date < now.Date;
                }
                return true;
            }
        }
    }
}
