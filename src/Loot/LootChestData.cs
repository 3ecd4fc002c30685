/*
 * Holds the chest definitions and rolls their contents. OnLoaded indexes the serialized chests by
 * id. OpenChest fetches the chest's loot table for a tag and builds the drop list: guaranteed
 * drops first, then hero, item and skin draws. Each draw picks a rarity from the table's weighted
 * dropList and then a random matching drop from LootDropData. OnLoaded must run before GetChest or
 * OpenChest, because both read only the dictionary.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

using Melmera;
using Melmera.Game;

namespace Loot
{
    [Serializable]
    [MelmeraClass(Melmera.Internal.GeneralClassType.Data)]
    public class LootChestData : AbsGameData 
    {
        [Header("Chests")]
        [SerializeField] [BetterArrayDrawer("{0}.", ArrayDrawerColumn.ONE, ArrayDrawerColumn.ONE, ArrayDrawerColumn.ONE)] private LootChest[] m_lootChests;

        private Dictionary<byte, LootChest> m_lootChestsDict = new Dictionary<byte, LootChest>(); 

        public override void OnLoaded() {

            for (int i = 0, imax = m_lootChests.Length; i < imax; i++) {

                LootChest chest = m_lootChests[i];

                // The first chest with a given id is kept; later ones with that id are logged and
                // left out of the dictionary.
                if (!m_lootChestsDict.ContainsKey(chest.id)) {

                    // In the tutorial build, chest 1's opening time becomes 1800 seconds (30
                    // minutes); the change is made on the serialized array element itself.
                    if (chest.id == 1 && Constants.VERSION == Constants.VERSIONS.V1_CLASH_TUTORIAL) {

                        chest.openSecconds = 1800;
                    }

                    m_lootChestsDict.Add(chest.id, chest);

                } else {

                    LootChest duplicatedChest = m_lootChestsDict[chest.id];
                    Debug.LogError(this.GetObjectClassLogPrefix() + " duplicated chest id. Contains [" + duplicatedChest.id + "]" + duplicatedChest.name + ", trying to add [" + chest.id + "]" + chest.name + ";");
                }
            }

            // The base call runs after the dictionary is filled.
            base.OnLoaded();
        }

        /// <summary>
        /// Returns null for an id that was not loaded.
        /// </summary>
        public LootChest GetChest(byte id) {

            LootChest chest = null;

            if (m_lootChestsDict.ContainsKey(id)) {

                chest = m_lootChestsDict[id];
            }
            
            return chest;
        }

        public LootDrop[] OpenChest(byte id, LootTag tag) {

            LootChest chest = GetChest(id);

            return OpenChest(chest, tag);
        }

        /// <summary>
        /// A null chest gives an empty array. Otherwise the chest id and tag must have an entry in
        /// LootTableData, because the content is used directly.
        /// </summary>
        public LootDrop[] OpenChest(LootChest chest, LootTag tag) {

            if (chest == null) return new LootDrop[0];

            LootDropData lootDropData = GameDataManager.GetDataBase<LootDropData>();
            LootTableData lootTable = GameDataManager.GetDataBase<LootTableData>();
            LootTableContent chestTableContent = lootTable.GetContent(chest.id, tag);

            List<LootDrop> dropContent = new List<LootDrop>();
            List<LootDrop.Rarity> heroRarityPool = new List<LootDrop.Rarity>();
            List<byte> uniqueDropGuaranteedPool = new List<byte>();
            int maxUniqueDrops = chestTableContent.maxUniqueDrops;

            // Guaranteed drops that LootDropData does not know are skipped, so fewer drops may be
            // added than are listed.
            int guaranteedDropsAmount = chestTableContent.guaranteedDrops.Length;
            for(int i = 0; i < guaranteedDropsAmount; i++)
            {
                var guaranteedDrop = chestTableContent.guaranteedDrops[i];
                LootDrop drop = lootDropData.GetDrop(guaranteedDrop.type, guaranteedDrop.id);

                if (drop != null)
                {
                    dropContent.Add(drop);
                }
            }

            // LootMath.GetDropRate returns an index into dropList from the rate array, so dropList
            // and dropRates must stay in the same order.
            for (int i = 0; i < chestTableContent.dropHeroAmount; i++) {

                LootDrop.Rarity rarity = chestTableContent.dropList[LootMath.GetDropRate(1000, chestTableContent.dropRates)].rarity;

                heroRarityPool.Add(rarity);
            }

            guaranteedDropsAmount = heroRarityPool.Count;
            for (int i = 0; i < guaranteedDropsAmount; i++) {

                // The pool is passed only once maxUniqueDrops is above 0 and that many ids have
                // been recorded; after that, draws are limited to ids already drawn. For example,
                // with a limit of 2 and heroes 5 and 9 drawn, the third hero can only be 5 or 9,
                // and a rarity with neither of them gives null.
                LootDrop drop = lootDropData.GetRandomDrop(LootDrop.Type.Hero, heroRarityPool[i], tag, maxUniqueDrops > 0 && uniqueDropGuaranteedPool.Count >= maxUniqueDrops ? uniqueDropGuaranteedPool : null);
                // A null draw, which happens when nothing matches, is skipped.
                if (drop == null) continue;
                // Ids are recorded even when already present, so the limit is reached after that
                // many successful draws, not that many distinct ids.
                if(maxUniqueDrops > 0) uniqueDropGuaranteedPool.Add(drop.id);
                
                dropContent.Add(drop);
            }

            // Both lists are reused for the item draws; clearing them keeps hero rarities and hero
            // ids from affecting item draws.
            heroRarityPool.Clear();
            uniqueDropGuaranteedPool.Clear();
            
            for (int i = 0; i < chestTableContent.dropItemAmount; i++) {

                LootDrop.Rarity rarity = chestTableContent.dropList[LootMath.GetDropRate(1000, chestTableContent.dropRates)].rarity;

                heroRarityPool.Add(rarity);
            }

            guaranteedDropsAmount = heroRarityPool.Count;
            for (int i = 0; i < guaranteedDropsAmount; i++) {

                LootDrop drop = lootDropData.GetRandomDrop(LootDrop.Type.Item, heroRarityPool[i], tag, maxUniqueDrops > 0 && uniqueDropGuaranteedPool.Count >= maxUniqueDrops ? uniqueDropGuaranteedPool : null);
                if (drop == null) continue;
                if (maxUniqueDrops > 0) uniqueDropGuaranteedPool.Add(drop.id);

                dropContent.Add(drop);
            }

            // Cleared again so item ids do not restrict the skin draws.
            heroRarityPool.Clear();
            uniqueDropGuaranteedPool.Clear();

            for (int i = 0; i < chestTableContent.dropSkinAmount; i++)
            {
                LootDrop.Rarity rarity = chestTableContent.dropList[LootMath.GetDropRate(1000, chestTableContent.dropRates)].rarity;

                heroRarityPool.Add(rarity);
            }


            guaranteedDropsAmount = heroRarityPool.Count;
            for (int i = 0; i < guaranteedDropsAmount; i++) {

                LootDrop drop = lootDropData.GetRandomDrop(LootDrop.Type.Skins, heroRarityPool[i], tag, maxUniqueDrops > 0 && uniqueDropGuaranteedPool.Count >= maxUniqueDrops ? uniqueDropGuaranteedPool : null);
                if (drop == null) continue;
                if (maxUniqueDrops > 0) uniqueDropGuaranteedPool.Add(drop.id);

                dropContent.Add(drop);
            }

            // The result holds guaranteed drops first, then heroes, items and skins, each in draw
            // order.
            return dropContent.ToArray();
        }
    }
}
