/*
 * Returns chest ids in a fixed repeating order. The profile's chestCycle is the position, and the
 * advanced, wrapped position is saved back. For example, with three ids and position 2, it returns
 * the third id and stores 0.
 */
using Melmera;
using Melmera.Game;
using System;

namespace Loot
{
    [Serializable]
    [MelmeraClass(Melmera.Internal.GeneralClassType.Data)]
    public class LootCycleData : AbsGameData  
    {
        [UnityEngine.SerializeField] private byte[] m_cycleChestId;

        public byte Next() {

            int nextIndex = Profile.instance.chestCycle;

            byte value = m_cycleChestId[nextIndex++];

            if (nextIndex >= m_cycleChestId.Length) {
                
                nextIndex = 0;
            }

            Profile.instance.chestCycle = nextIndex;
            
            return value;
        }
    }
}
