/// <summary>
/// Byte-backed hero kinds numbered 0 to 12 in declaration order, so reordering changes stored
/// values; None is 255.
/// </summary>
public enum HeroType : byte
{
    Orc,
    Paladin,
    Soultaker,
    SandQueen,
    MindEater,
    Sunbird,
    PillBug,
    RedStorm,
    GhostEmperor,
    ShadeCountess,
    ElectricDemon,
    Giant,
    Barbarian,
    None = 255
}
