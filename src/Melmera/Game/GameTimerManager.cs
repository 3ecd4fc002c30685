using System;
using System.Collections.Generic;
using UnityEngine;

namespace Melmera.Game
{
    /// <summary>
    /// Named charge timers, kept across scenes. GetTimer enables a timer: enabled timers report
    /// through onTimerUpdate once a second and on every change; DisableTimer stops the reports
    /// (the timer still counts, against dateTimeFeeder's clock).
    /// </summary>
    public class GameTimerManager : Singleton<GameTimerManager>
    {
        public event Action<string> onTimerUpdate;

        /// <summary>
        /// Clock the timers count against; the machine's UTC clock while unset.
        /// </summary>
        public IDateTimeFeeder dateTimeFeeder;

        private Dictionary<string, GameTimer> m_timers = new Dictionary<string, GameTimer>();
        private List<string> m_dirty = new List<string>();
        private float m_secondTick;

        internal DateTime utcNow
        {
            get { return dateTimeFeeder != null ? dateTimeFeeder.UtcNow : DateTime.UtcNow; }
        }

        public GameTimer this[string id]
        {
            get
            {
                GameTimer timer;
                return m_timers.TryGetValue(id, out timer) ? timer : null;
            }
        }

        protected override void Awake()
        {
            InitSinglenton(true);
        }

        /// <summary>
        /// Creates the timer, or reads it back from PlayerPrefs when it is persistent and was saved
        /// before. A timer that already exists is kept as it is. New timers start enabled.
        /// </summary>
        public GameTimer CreateTimer(string id, TimeSpan interval, int maxValue, GameTimerOptions options)
        {
            GameTimer timer = this[id];
            if (timer == null)
            {
                timer = new GameTimer(this, id, interval, maxValue, options);
                timer.enabled = true;
                m_timers.Add(id, timer);
                timer.Save();
            }
            return timer;
        }

        /// <summary>
        /// Returns the timer (null for an unknown id) and enables its reports.
        /// </summary>
        public GameTimer GetTimer(string id)
        {
            GameTimer timer = this[id];
            if (timer != null && !timer.enabled)
            {
                timer.enabled = true;
                Notify(id);
            }
            return timer;
        }

        public void DisableTimer(string id)
        {
            GameTimer timer = this[id];
            if (timer != null)
            {
                timer.enabled = false;
            }
        }

        internal void Notify(string id)
        {
            if (!m_dirty.Contains(id)) m_dirty.Add(id);
        }

        void Update()
        {
            m_secondTick += Time.unscaledDeltaTime;
            bool everyTimer = m_secondTick >= 1f;
            if (everyTimer) m_secondTick = 0f;

            foreach (GameTimer timer in new List<GameTimer>(m_timers.Values))
            {
                if (timer.Refresh()) Notify(timer.id);
                if (everyTimer)
                {
                    // Keeps the saved "last seen running" time fresh for timers that pause while closed.
                    timer.Save();
                    if (timer.enabled) Notify(timer.id);
                }
            }

            if (m_dirty.Count == 0) return;

            string[] ids = m_dirty.ToArray();
            m_dirty.Clear();
            for (int i = 0; i < ids.Length; i++)
            {
                GameTimer timer = this[ids[i]];
                if (timer != null && timer.enabled)
                {
                    onTimerUpdate.Fire(ids[i]);
                }
            }
        }
    }
}
