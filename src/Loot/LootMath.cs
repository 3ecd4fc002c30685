/*
 * Picks a random index from a list of weights, each index's chance being its weight divided by
 * their sum.
 */
using System;
using UnityEngine;

namespace Loot {
    public sealed class LootMath {

        private LootMath() { }

        public static int GetDropRate(params float[] rate) {
            return GetDropRate(1, rate);
        }

        /// <summary>
        /// Multiplies the <value>rate</value> and <value>multiplyer</value>  and then uses the result to define the drop rate.
        /// </summary>
        /// <param name="multiplier">Multiplier.</param>
        /// <param name="rate">Rate.</param>
        public static int GetDropRate(int multiplier, params float[] rate) {
            int iDropRate = -1;
            int length = rate.Length;
            // With one weight or none there is nothing to choose between, so index 0 is returned.
            if (length <= 1)
                return 0;

            float limitRnd = 0;
            float normalized = 0;

            for (int i = 0; i < length; i++) {
                // The weights are scaled inside the passed array itself, so an array handed in by
                // a caller is changed.
                rate[i] *= multiplier;
                normalized += rate[i];
            }

            limitRnd += UnityEngine.Random.Range(0f, normalized);
            normalized = 0;

            for (int i = 0; i < length; i++) {
                normalized += rate[i];
                // Example: weights {1, 3} sum to 4; a roll of 2.5 passes the running sum 1 and
                // stops at 4, giving index 1, while any roll up to 1 gives index 0.
                if (limitRnd <= normalized) {
                    iDropRate = i;
                    break;
                }
            }


            return iDropRate;
        }
    }
}
