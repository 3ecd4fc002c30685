/*
 * Serializable drop definition with a rarity, tag flags and a 0 to 100 weight. absoluteId adds the
 * type base (0, 256, 512 or 768) to the byte id, so an Item with id 5 is 261 and ids of different
 * types never collide.
 */
using UnityEngine;
using System;

namespace Loot 
{
    [Serializable]
    public class LootDrop
    {
        public enum Rarity : int
        {
            Common = 0,
            Rare,
            Epic,
            Legendary
        }

        public enum Type : int
        {
            Hero = 0x00,
            Item = 0x100,
            Skins = 0x200,
            TutorialCards = 0x300
        }

        [HideInInspector] public LootDrop.Type type;

        public string name;
        public byte id;
        public LootDrop.Rarity rarity;
        [Melmera.EnumFlagDrawer] public LootTag tags;

        [Range(0, 100)] public float rate = 50;

        public ushort absoluteId {
            get { return Convert.ToUInt16((ushort)type + id); }
        }
    }
}
