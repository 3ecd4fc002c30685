/*
 * Serializable description of one hero: its id, level, skin number, an optional set of six float
 * attributes, and an optional array of skill replacements that each pair a skill slot index with a
 * prefab name. The nested types are plain data holders filled through their constructors. Each
 * type's ToString builds a one-line debug text.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Melmera;

[Serializable]
public class HeroConfig {
    public int level;
    public string id;
    public int skinID;
    public HERO_ATTRIBUTES attributes;
    public SKILL_REPLACE[] newSkills;

    public HeroConfig(string id, int level, int skinID, HERO_ATTRIBUTES attributes, SKILL_REPLACE[] newSkills) {
        this.level = level;
        this.id = id;
        this.skinID = skinID;
        this.attributes = attributes;
        this.newSkills = newSkills;
    }

    public override string ToString() {
        // Null attributes or skills print as "null" instead of throwing, e.g. "id:a lvl:3 skin:0
        // att:null skills:null".
        return "id:" + id + " lvl:" + level + " skin:" + skinID + " att:" + ((attributes==null)?"null":attributes.ToString()) + " skills:" + ((newSkills==null) ? "null" : newSkills.ToStringFull(false)); 
    }

    [Serializable]
    public class HERO_ATTRIBUTES { 
        public float HP;
        public float Damage;
        public float Armor;
        public float Move;
        public float Ability;
        public float Range;

        public HERO_ATTRIBUTES(float hp, float damage, float armor, float move, float ability, float range) {
            HP = hp;
            Damage = damage;
            Armor = armor;
            Move = move;
            Ability = ability;
            Range = range;
        }

        public override string ToString() {
            return "{ Hp: " + HP + " Dmg:" + Damage + " Armor:" + Armor + " Move:" + Move + " Ability:" + Ability + " Range:" + Range + " }"; 
        } 
    }

    [Serializable]
    public class SKILL_REPLACE {
        public int index;
        public string prefabName;
        public SKILL_REPLACE(int index,string prefabName) {
            this.index = index;
            this.prefabName = prefabName;
        }
        public override string ToString() {
            // For index 2 and prefab name Fireball this gives "2. Fireball".
            return index + ". " + prefabName; 
        }
    }
}
