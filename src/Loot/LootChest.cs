/*
 * Serializable chest definition whose opening time is limited in the inspector to 0 to 172800
 * seconds (48 hours). Its idName joins id and name, for example 3.Gold.
 */
using UnityEngine;
using System;

namespace Loot
{
    [Serializable]
    public class LootChest
    {
        public string name;
        public byte id;
        public byte spriteId;
        public bool canBeForced;

        [Tooltip("0s a 48h em segundos")]
        [Range(0, (60 * 60 * 48))]
        public int openSecconds;

        public string idName
        {
            get { return string.Format("{0}.{1}", id, name); }
        }
    }
}
