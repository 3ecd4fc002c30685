using System;
using UnityEngine;

namespace Melmera.Game
{
    /// <summary>
    /// Cards and gold a hero needs for its next level; level 0 is the unlock.
    /// </summary>
    [Serializable]
    [MelmeraClass(Internal.GeneralClassType.Data)]
    public class HeroesCardsAmount : AbsGameData
    {
        [Serializable]
        public struct CardsAmount
        {
            public ushort cards;
            public uint gold;
        }

        [SerializeField] private CardsAmount[] m_levels;

        /// <summary>
        /// Levels past the table use its last entry.
        /// </summary>
        public CardsAmount GetCardsAmount(byte level)
        {
            if (m_levels == null || m_levels.Length == 0) return new CardsAmount();
            return m_levels[Mathf.Min(level, m_levels.Length - 1)];
        }
    }
}
