/*
 * Stores every drop definition and hands drops out. OnLoaded stamps each item, skin and tutorial
 * entry with its type and indexes all four arrays by absoluteId, keeping the first entry on a
 * clash. Lookups work by type and id or by absoluteId. GetDrops scans one type's id range.
 * GetRandomDrop filters by type, rarity, tag and an optional id pool, then draws by weight.
 * ApplyDrop grants drops to the profile and the owned items. OnLoaded must run first, since every
 * other method reads only the dictionary.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using Melmera;
using Melmera.Game;
using Melmera.Internal;

namespace Loot
{
    [Serializable]
    [MelmeraClass(GeneralClassType.Data)]
    public class LootDropData : AbsGameData 
    {
        [Header("Drops")]
        [BetterArrayDrawer("{0}.", ArrayDrawerColumn.ONE, ArrayDrawerColumn.ONE, ArrayDrawerColumn.ONE)]
        [SerializeField] private LootDrop[] m_heroCards;

        [BetterArrayDrawer("{0}.", ArrayDrawerColumn.ONE, ArrayDrawerColumn.ONE, ArrayDrawerColumn.ONE)]
        [SerializeField] private LootDrop[] m_itemCards;

        [BetterArrayDrawer("{0}.", ArrayDrawerColumn.ONE, ArrayDrawerColumn.ONE, ArrayDrawerColumn.ONE)]
        [SerializeField] private LootDrop[] m_skinCards;

        [BetterArrayDrawer("{0}.", ArrayDrawerColumn.ONE, ArrayDrawerColumn.ONE, ArrayDrawerColumn.ONE)]
        [SerializeField] private LootDrop[] m_tutorialCards;

        private Dictionary<ushort, LootDrop> m_lootDropsDict = new Dictionary<ushort, LootDrop>();

        public override void OnLoaded() {

            // Hero entries are keyed by their current type field, and a new LootDrop holds Hero
            // (0), so a hero with id 7 keys as 7.
            for (int i = 0, imax = m_heroCards.Length; i < imax; i++) {

                LootDrop drop = m_heroCards[i];

                // The first drop with a given absoluteId is kept; later ones are only logged.
                if (!m_lootDropsDict.ContainsKey(drop.absoluteId)) {

                    m_lootDropsDict.Add(drop.absoluteId, drop);

                } else {

                    LootDrop duplicatedDrop = m_lootDropsDict[drop.absoluteId];
                    drop.type = LootDrop.Type.Hero;

                    Debug.LogError(this.GetObjectClassLogPrefix() + " duplicated drop id. Contains [" + duplicatedDrop.absoluteId + "]" + duplicatedDrop.name + ", trying to add [" + drop.absoluteId + "]" + drop.name + ";");
                }
            }

            for (int i = 0, imax = m_itemCards.Length; i < imax; i++) {

                LootDrop drop = m_itemCards[i];
                // The type is set before absoluteId is read because the key depends on it: an item
                // with id 3 keys as 259, not 3.
                drop.type = LootDrop.Type.Item;

                if (!m_lootDropsDict.ContainsKey(drop.absoluteId)) {
                    
                    m_lootDropsDict.Add(drop.absoluteId, drop);

                } else {

                    LootDrop duplicatedDrop = m_lootDropsDict[drop.absoluteId];
                    Debug.LogError(this.GetObjectClassLogPrefix() + " duplicated drop id. Contains [" + duplicatedDrop.absoluteId + "]" + duplicatedDrop.name + ", trying to add [" + drop.absoluteId + "]" + drop.name + ";");
                }
            }

            for (int i = 0, imax = m_skinCards.Length; i < imax; i++) {

                LootDrop drop = m_skinCards[i];
                // Skins are keyed from 512 upward, so a skin may reuse any hero or item byte id.
                drop.type = LootDrop.Type.Skins;

                if (!m_lootDropsDict.ContainsKey(drop.absoluteId)) {

                    m_lootDropsDict.Add(drop.absoluteId, drop);

                } else {

                    LootDrop duplicatedDrop = m_lootDropsDict[drop.absoluteId];
                    Debug.LogError(this.GetObjectClassLogPrefix() + " duplicated drop id. Contains [" + duplicatedDrop.absoluteId + "]" + duplicatedDrop.name + ", trying to add [" + drop.absoluteId + "]" + drop.name + ";");
                }
            }

            for (int i = 0, imax = m_tutorialCards.Length; i < imax; i++) {

                LootDrop drop = m_tutorialCards[i];
                // Tutorial cards are keyed from 768 upward.
                drop.type = LootDrop.Type.TutorialCards;

                if (!m_lootDropsDict.ContainsKey(drop.absoluteId)) {

                    m_lootDropsDict.Add(drop.absoluteId, drop);

                } else {

                    LootDrop duplicatedDrop = m_lootDropsDict[drop.absoluteId];
                    Debug.LogError(this.GetObjectClassLogPrefix() + " duplicated drop id. Contains [" + duplicatedDrop.absoluteId + "]" + duplicatedDrop.name + ", trying to add [" + drop.absoluteId + "]" + drop.name + ";");
                }
            }

            // The base call runs after the dictionary is complete.
            base.OnLoaded();
        }

        /// <summary>
        /// Builds the same key as LootDrop.absoluteId. An unknown key returns null, and the error
        /// is logged only when Melmera.DebugU is enabled.
        /// </summary>
        public LootDrop GetDrop(LootDrop.Type type, byte id) {

            ushort absoluteId = Convert.ToUInt16((ushort)type + id);

            if (m_lootDropsDict.ContainsKey(absoluteId)) {

                return m_lootDropsDict[absoluteId];

            }

            if (Melmera.DebugU.enabled) {
                Debug.LogError(this.GetObjectClassLogPrefix() + " drop id[" + absoluteId + "] don't exists;");
            }

            return null;
        }

        /// <summary>
        /// Same lookup by a key that is already combined; null when absent.
        /// </summary>
        public LootDrop GetDrop(ushort absoluteId) {

            if (m_lootDropsDict.ContainsKey(absoluteId)) {

                return m_lootDropsDict[absoluteId];
            }

            if (Melmera.DebugU.enabled) {
                Debug.LogError(this.GetObjectClassLogPrefix() + " drop id[" + absoluteId + "] don't exists;");
            }

            return null;
        }

        /// <summary>
        /// Scans keys from the type base up to, but not including, base + 255; for Item that is 256
        /// through 510. Matches are returned in ascending key order.
        /// </summary>
        public LootDrop[] GetDrops(LootDrop.Type type) {

            List<LootDrop> drops = new List<LootDrop>();

            ushort startId = (ushort)type;
            ushort endId = (ushort)(startId + byte.MaxValue);

            for(; startId < endId; startId++) {

                if(m_lootDropsDict.ContainsKey(startId)) {
                    drops.Add(m_lootDropsDict[startId]);
                }
            }

            return drops.ToArray();
        }

        /// <summary>
        /// Keeps drops of the given type and rarity that share at least one tag bit with tag and,
        /// when pool is given, whose byte id is in the pool. The result always has amount slots,
        /// and all of them stay null when nothing matches.
        /// </summary>
        public LootDrop[] GetRandomDrop(LootDrop.Type type, LootDrop.Rarity rarity, byte amount, LootTag tag, List<byte> pool = null) {

            LootDrop[] drops = (from d in m_lootDropsDict.Values where d.type == type && d.rarity == rarity && (d.tags & tag) > 0 && ((pool != null && pool.Contains(d.id)) || pool == null) select d).ToArray();
            LootDrop[] heroes = new LootDrop[amount];
            int dropsAmount = drops.Length;
            if (dropsAmount == 0) return heroes;
            // Each match's rate becomes its weight, in the same order as the match array.
            float[] dropRates = new float[dropsAmount];

            for (int i = 0; i < dropsAmount; i++) {

                dropRates[i] = drops[i].rate;
            }

            // Each slot is drawn on its own, so the same drop can fill more than one slot.
            for (int i = 0; i < heroes.Length; i++) {

                // The match list is never empty here.
                heroes[i] = drops[LootMath.GetDropRate(1000, dropRates)];
            }

            return heroes;
        }

        /// <summary>
        /// With amount 1 the array always has one slot; it holds null when nothing matches, and
        /// OpenChest skips such draws.
        /// </summary>
        public LootDrop GetRandomDrop(LootDrop.Type type, LootDrop.Rarity rarity, LootTag tag, List<byte> pool = null) {

            return GetRandomDrop(type, rarity, 1, tag, pool)[0];
        }

        /// <summary>
        /// Grants drops in order. Heroes and skins add their absoluteId to the profile's cards. An
        /// item is added to the owned list once, then its quantity is increased and saved under the
        /// item quantity key for its name, and its icon is refreshed. Tutorial card id 0 grants the
        /// default hero's card; other tutorial ids grant nothing but still cause the card save.
        /// </summary>
        public void ApplyDrop(params LootDrop[] drops) {

            SetUpMatch setupMath = SetUpMatch.instance;
            bool applyCardChange = false;
            List<byte> charactersIdToEvolution = new List<byte>();

            for (int i = 0, imax = drops.Length; i < imax; i++) {

                LootDrop drop = drops[i];

                switch (drop.type) {

                    case LootDrop.Type.Hero:
                        Profile.instance.AddCard(drop.absoluteId);
                        // The flag makes card data save once after the loop rather than once per
                        // drop.
                        if (!applyCardChange) applyCardChange = true;
                        break;

                    case LootDrop.Type.Item:
                        // Every item drop increases the stored quantity by one, so two drops of
                        // the same item add 2.
                        Skill item = Singleton<SetUpMatch>.instance.GetItem(drop.id);
                        if (!setupMath.allOwnedItemsV2.Contains(item)) setupMath.allOwnedItemsV2.Add(item);
                        item.itemQuantity++;
                        Profile.instance.Save(SaveKey.ITEMV2_QUANTITY_PREFIX + item.sName, item.itemQuantity, true);
                        item.itemIcon.UpdateIcon();
                        break;

                    case LootDrop.Type.Skins:
                        Profile.instance.AddCard(drop.absoluteId);
                        if (!applyCardChange) applyCardChange = true;
                        break;

                    case LootDrop.Type.TutorialCards:

                        switch(drop.id)
                        {
                            case 0:
                                // Constants.defaultCharacterId must name a loaded hero drop,
                                // because absoluteId is read from the result directly.
                                ushort absoluteCardId = GetDrop(LootDrop.Type.Hero, Constants.defaultCharacterId).absoluteId;
                                Profile.instance.AddCard(absoluteCardId);
                                break;
                        }

                        if (!applyCardChange) applyCardChange = true;
                        break;
                }
            }

            if (applyCardChange) {

                Profile.instance.SaveCardData();
            }

            int howManyHeroToEvolution = (byte)charactersIdToEvolution.Count;
            for (byte i = 0; i < howManyHeroToEvolution; i++) {

                HeroSelectionTemplate.GetHeroStats(charactersIdToEvolution[i]).nguiIcon.UpdateIcon();
            }

            // When the character selection screen is the current panel, its selected hero is
            // refreshed so newly granted cards show.
            if (AbsNGUIPanel.current != null && AbsNGUIPanel.current is NGCharacterSelectionUI) {

                ((NGCharacterSelectionUI)AbsNGUIPanel.current).UpdateSelectedHero();
            }
        }

        /// <summary>
        /// Maps every loaded absoluteId to 0 except those in ignoreValues. For example, keys 1 and
        /// 257 with 257 ignored give a single entry, 1 mapped to 0.
        /// </summary>
        public Dictionary<ushort, ushort> GetDropIdQuantityDic(params ushort[] ignoreValues) {

            Dictionary<ushort, ushort> cardDropIdQuantityDic = new Dictionary <ushort, ushort > ();

            foreach (ushort absoluteId in m_lootDropsDict.Keys) {

                bool ignore = false;
                for (int i = 0, imax = ignoreValues.Length; i < imax; i++) {

                    if (absoluteId == ignoreValues[i]) {
                        ignore = true;
                        break;
                    } 
                }

                if (ignore) continue;

                cardDropIdQuantityDic.Add(absoluteId, 0);
            }

            return cardDropIdQuantityDic;
        }
    }
}
