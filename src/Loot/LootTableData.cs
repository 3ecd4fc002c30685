/*
 * Defines loot tables per chest and tag. Each LootTableId lists tag entries, and each entry points
 * to a LootTableContent. The content holds draw counts per type, a unique-drop limit, gold and gem
 * ranges, a weighted rarity list and guaranteed drops. OnLoaded flattens the tables into a
 * dictionary keyed by chest id and tag, keeping the first entry on a clash. GetContent returns
 * null for a pair that is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Melmera;
using Melmera.Game;
using Melmera.Internal;

namespace Loot
{
    [Serializable]
    public class LootTableId
    {
        public byte chestId;

        [BetterArrayDrawer("{0}.", ArrayDrawerColumn.TWO, ArrayDrawerColumn.TWO, ArrayDrawerColumn.TWO)]
        public LootTableTag[] chestTags;
    }

    [Serializable]
    public class LootTableTag
    {
        public LootTag chestTag;
        public LootTableContent chestContent;
    }

    [Serializable]
    public class LootTableContent {

        [Serializable]
        public struct ChestDrop
        {
            public LootDrop.Rarity rarity;
            [Range(0, 100)] public float rate;
        }

        [Serializable]
        public struct GuaranteedChestDrop
        {
            public LootDrop.Type type;
            public byte id;
        }

        public int dropHeroAmount;
        public int dropItemAmount;
        public int dropSkinAmount;
        /// <summary>
        /// Zero turns off the unique-drop restriction in LootChestData.OpenChest.
        /// </summary>
        public byte maxUniqueDrops;
        public uint[] goldRange;
        public uint[] gemRange;
        public ChestDrop[] dropList;
        public GuaranteedChestDrop[] guaranteedDrops;

        /// <summary>
        /// Builds a new array on each read, in dropList order, so weight i always belongs to
        /// dropList[i].
        /// </summary>
        public float[] dropRates {
            get {

                int dropListCount = dropList.Length;
                float[] chestDropsList = new float[dropListCount];
                for (int i = 0; i < dropListCount; i++) {
                    chestDropsList[i] = dropList[i].rate;
                }

                return chestDropsList;
            }
        }

        /// <summary>
        /// With CHEST_NO_SKINS set, only hero draws are counted: 3 heroes, 2 items and 1 skin give
        /// 3 instead of 6.
        /// </summary>
        public int dropTotalAmount {
            get { return Constants.CHEST_NO_SKINS ? dropHeroAmount : dropHeroAmount + dropItemAmount + dropSkinAmount; }
        }
    }

    [Serializable]
    [MelmeraClass(GeneralClassType.Data)]
    public class LootTableData : AbsGameData  {

        [BetterArrayDrawer("{0}.", ArrayDrawerColumn.TWO, ArrayDrawerColumn.TWO, ArrayDrawerColumn.TWO)]
        [SerializeField] private LootTableId[] m_table;

        /// <summary>
        /// Tuple keys compare by value, so a newly built tuple with the same chest id and tag finds
        /// the stored entry.
        /// </summary>
        private Dictionary<Tuple<byte, LootTag>, LootTableContent> m_tableDict = new Dictionary<Tuple<byte, LootTag>, LootTableContent>();

        public override void OnLoaded() {

            for (int i = 0, imax = m_table.Length; i < imax; i++) {

                LootTableId tableId = m_table[i];

                for (int j = 0, jmax = tableId.chestTags.Length; j < jmax; j++) {

                    LootTableTag tag = m_table[i].chestTags[j];
                            
                    // The duplicate check sees entries added earlier in this same pass, so
                    // repeated pairs across different LootTableId rows are also caught.
                    if (!Contains(tableId.chestId, tag.chestTag)) {

                        m_tableDict.Add(new Tuple<byte, LootTag>(tableId.chestId, tag.chestTag), tag.chestContent);

                    } else {

                        Debug.LogError(this.GetObjectClassLogPrefix() + " duplicated drop table id. Contains [" + tableId.chestId + ", " + tag.chestTag + "], trying to add [" + tableId.chestId + ", " + tag.chestTag + "];");
                    }
                }
            }

            base.OnLoaded();
        }

        /// <summary>
        /// The tag must match exactly, so a table stored under one flag value is not found with a
        /// combined flag value.
        /// </summary>
        public bool Contains(byte id, LootTag tag) {

            return m_tableDict.ContainsKey(new Tuple<byte, LootTag>(id, tag));
        }

        /// <summary>
        /// Returns null when no table exists for this chest id and tag.
        /// </summary>
        public LootTableContent GetContent(byte id, LootTag tag) {

            LootTableContent content = null;

            if (Contains(id, tag)) {

                content = m_tableDict[new Tuple<byte, LootTag>(id, tag)];
            }

            return content;

        }
    }
}
