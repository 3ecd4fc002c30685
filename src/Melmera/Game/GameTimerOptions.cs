using System;

namespace Melmera.Game
{
    [Flags]
    public enum GameTimerOptions
    {
        None = 0,
        /// <summary>State is saved in PlayerPrefs and read back by CreateTimer after a restart.</summary>
        Persistent = 1 << 0,
        /// <summary>Time that passed while the game was closed counts; otherwise the saved wait resumes where it stopped.</summary>
        AllowTimerExpired = 1 << 1,
        /// <summary>After a charge comes due, the next wait starts at once while below the max; otherwise the timer stops until its value is lowered again.</summary>
        AutoRestart = 1 << 2,
        /// <summary>SetInterval moves the end of the running wait; otherwise the new interval applies from the next wait.</summary>
        AllowWaitEnd = 1 << 3,
    }

    /// <summary>
    /// Source of the clock timers count against (DateTimeLogic in the game).
    /// </summary>
    public interface IDateTimeFeeder
    {
        DateTime UtcNow { get; }
    }
}
