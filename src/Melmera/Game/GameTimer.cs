/*
 * Keeps one charge timer's state in memory and in PlayerPrefs, reading all time from the manager's
 * clock. Each public read of value or remaining span, and each change, first calls Refresh, which
 * grants every charge whose wait end has passed, so callers see current numbers. Changes then
 * save, and most ask the manager to notify listeners. The manager itself calls Refresh every frame
 * and Save once a second. Saved state lets a restarted game resume the wait.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Melmera.Game
{
    /// <summary>
    /// A charge timer: one charge (value) comes due per interval, up to maxValue. A value below
    /// the max means a wait is running; lowering the value of a full timer starts a new wait.
    /// </summary>
    public class GameTimer
    {
        private const string PREF_PREFIX = "GameTimer.";

        private readonly GameTimerManager m_manager;
        private int m_value;
        private bool m_running;
        private DateTime m_waitStart;
        private DateTime m_waitEnd;

        public string id { get; private set; }
        private TimeSpan interval { get; set; }
        private int maxValue { get; set; }
        private GameTimerOptions options { get; set; }
        internal bool enabled { get; set; }

        internal GameTimer(GameTimerManager manager, string id, TimeSpan interval, int maxValue, GameTimerOptions options)
        {
            m_manager = manager;
            this.id = id;
            this.interval = interval;
            this.maxValue = maxValue;
            this.options = options;

            // With no usable saved state (not persistent, no key, or an unreadable record), the
            // timer starts at zero with a full wait from now.
            if (!Load())
            {
                m_value = 0;
                StartWait(now);
            }
            // Grants charges whose wait end Load left in the past, e.g. time spent closed when
            // AllowTimerExpired is set.
            Refresh();
        }

        private DateTime now
        {
            get { return m_manager.utcNow; }
        }

        /// <summary>
        /// True only when every bit of option is set.
        /// </summary>
        private bool Has(GameTimerOptions option)
        {
            return (options & option) == option;
        }

        public int value
        {
            get
            {
                Refresh();
                return m_value;
            }
        }

        public TimeSpan remainingSpan
        {
            get
            {
                Refresh();
                // A stopped timer has nothing left to wait for: it is at its max, or a charge came
                // due without AutoRestart.
                if (!m_running) return TimeSpan.Zero;
                TimeSpan left = m_waitEnd - now;
                return left < TimeSpan.Zero ? TimeSpan.Zero : left;
            }
        }

        /// <summary>
        /// "1d 02:03:04" above a day, "02:03:04" above an hour, else "03:04".
        /// </summary>
        public string remainingSpanFormated
        {
            get
            {
                TimeSpan left = remainingSpan;
                // Example: 26h 3m 4s gives "1d 02:03:04"; Hours holds only the part past whole
                // days.
                if (left.TotalDays >= 1) return string.Format("{0}d {1:00}:{2:00}:{3:00}", (int)left.TotalDays, left.Hours, left.Minutes, left.Seconds);
                if (left.TotalHours >= 1) return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
                return string.Format("{0:00}:{1:00}", left.Minutes, left.Seconds);
            }
        }

        /// <summary>
        /// Changes the stored charges; a running wait goes on, and a stopped timer that drops
        /// below the max starts a new wait from now.
        /// </summary>
        public void Add(int amount)
        {
            Refresh();
            Change(m_value + amount, false);
        }

        /// <summary>
        /// Resets the timer to a value: below the max the wait restarts from now.
        /// </summary>
        public void Set(int newValue)
        {
            Refresh();
            Change(newValue, true);
        }

        private void Change(int newValue, bool restart)
        {
            // Only the floor is clamped: a value above maxValue is kept and the timer just stops.
            m_value = Mathf.Max(0, newValue);

            if (m_value >= maxValue)
            {
                m_running = false;
            }
            else if (restart || !m_running)
            {
                // Add passes restart false, so a wait that is already running keeps its countdown;
                // Set always restarts it.
                StartWait(now);
            }
            Save();
            m_manager.Notify(id);
        }

        public void SetInterval(TimeSpan newInterval)
        {
            Refresh();
            interval = newInterval;
            // Without AllowWaitEnd the running wait keeps its old end, and the new interval
            // applies from the next StartWait.
            if (m_running && Has(GameTimerOptions.AllowWaitEnd))
            {
                m_waitEnd = m_waitStart + interval;
            }
            // A shorter interval can put the new end in the past, so this grants that charge now.
            // This method saves but does not call Notify.
            Refresh();
            Save();
        }

        /// <summary>
        /// Adds to the remaining time of the running wait (a negative span shortens it).
        /// </summary>
        public void AddSpan(TimeSpan span)
        {
            Refresh();
            if (!m_running) return;
            m_waitEnd += span;
            // A negative span may move the end into the past, and Refresh then grants the charge.
            // Example: with 3 of 10 minutes left, RemoveSpan(5 min) grants one charge; with
            // AutoRestart the next wait starts from the moved end, leaving 8 minutes.
            Refresh();
            Save();
            m_manager.Notify(id);
        }

        public void RemoveSpan(TimeSpan span)
        {
            AddSpan(-span);
        }

        private void StartWait(DateTime from)
        {
            m_running = true;
            m_waitStart = from;
            m_waitEnd = from + interval;
        }

        /// <summary>
        /// Grants every charge that came due by now.
        /// </summary>
        internal bool Refresh()
        {
            bool changed = false;
            DateTime t = now;
            while (m_running && t >= m_waitEnd)
            {
                m_value++;
                changed = true;
                // The next wait starts at the previous end, not at now, so no time is lost between
                // checks. Example: interval 10 min, value 1, max 5, end 12:00, checked at 12:25:
                // charges at 12:00, 12:10 and 12:20 give value 4, with the next end at 12:30. A
                // zero interval would never move the end, so it stops the loop instead.
                if (m_value < maxValue && Has(GameTimerOptions.AutoRestart) && interval > TimeSpan.Zero)
                {
                    StartWait(m_waitEnd);
                }
                else
                {
                    m_running = false;
                }
            }
            if (changed) Save();
            return changed;
        }

        private string prefKey
        {
            get { return PREF_PREFIX + id; }
        }

        internal void Save()
        {
            if (!Has(GameTimerOptions.Persistent)) return;

            // Layout is value|running flag|wait start ticks|wait end ticks|save time ticks, in
            // invariant culture so the text parses alike under any locale; Load measures time away
            // from the save time.
            PlayerPrefs.SetString(prefKey, string.Join("|",
                m_value.ToString(CultureInfo.InvariantCulture),
                m_running ? "1" : "0",
                m_waitStart.Ticks.ToString(CultureInfo.InvariantCulture),
                m_waitEnd.Ticks.ToString(CultureInfo.InvariantCulture),
                now.Ticks.ToString(CultureInfo.InvariantCulture)));
        }

        private bool Load()
        {
            if (!Has(GameTimerOptions.Persistent) || !PlayerPrefs.HasKey(prefKey)) return false;

            string[] parts = PlayerPrefs.GetString(prefKey).Split('|');
            long start, end, savedAt;
            // Any malformed field drops the whole record and the constructor starts fresh;
            // parts[1] needs no parse, as anything but "1" reads as stopped.
            if (parts.Length != 5 || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out m_value)
                || !long.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out start)
                || !long.TryParse(parts[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out end)
                || !long.TryParse(parts[4], NumberStyles.Integer, CultureInfo.InvariantCulture, out savedAt))
            {
                return false;
            }

            m_running = parts[1] == "1";
            m_waitStart = new DateTime(start, DateTimeKind.Utc);
            m_waitEnd = new DateTime(end, DateTimeKind.Utc);

            if (m_running && !Has(GameTimerOptions.AllowTimerExpired))
            {
                // The time away does not count: the wait goes on from where it was saved.
                TimeSpan away = now - new DateTime(savedAt, DateTimeKind.Utc);
                // Example: saved at 10:00 with the end at 10:05, reopened at 11:00: both ends move
                // by one hour, so 5 minutes are still left. A clock that went backwards leaves the
                // wait as saved.
                if (away > TimeSpan.Zero)
                {
                    m_waitStart += away;
                    m_waitEnd += away;
                }
            }
            return true;
        }
    }
}
