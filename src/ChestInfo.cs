public class ChestInfo
{
    /// <summary>
    /// Chest ids (cast to byte). ROYAELTY is the big chest (id 2, the one the badges also give).
    /// </summary>
    public enum ChestType : byte
    {
        ROYAELTY = 2
    }
}
