using System;

namespace Loot
{
    /// <summary>
    /// Where a chest or drop belongs; drops match a chest when they share a bit.
    /// </summary>
    [Flags]
    public enum LootTag
    {
        Free = 1 << 0,
        Arena_01 = 1 << 1,
        Arena_02 = 1 << 2,
        Arena_03 = 1 << 3,
        Arena_04 = 1 << 4,
        Arena_05 = 1 << 5,
        Arena_06 = 1 << 6,
        Arena_07 = 1 << 7,
    }
}
