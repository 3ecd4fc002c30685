using System;
using UnityEngine;

namespace Melmera
{
    public enum ArrayDrawerColumn
    {
        ONE,
        TWO
    }

    /// <summary>
    /// Inspector hint: draws an array with a label format and a column layout per nesting level.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class BetterArrayDrawerAttribute : PropertyAttribute
    {
        public readonly string labelFormat;
        public readonly ArrayDrawerColumn[] columns;

        public BetterArrayDrawerAttribute()
        {
            labelFormat = "{0}";
            columns = new ArrayDrawerColumn[0];
        }

        public BetterArrayDrawerAttribute(string labelFormat, params ArrayDrawerColumn[] columns)
        {
            this.labelFormat = labelFormat;
            this.columns = columns;
        }
    }

    /// <summary>
    /// Inspector hint: draws a [Flags] enum as a set of toggles.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumFlagDrawerAttribute : PropertyAttribute
    {
    }

    /// <summary>
    /// Marks a framework class by kind, e.g. a data base loaded by GameDataManager.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MelmeraClassAttribute : Attribute
    {
        public readonly Internal.GeneralClassType type;

        public MelmeraClassAttribute(Internal.GeneralClassType type)
        {
            this.type = type;
        }
    }
}

namespace Melmera.Internal
{
    public enum GeneralClassType
    {
        Data
    }
}
