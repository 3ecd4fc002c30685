public class CharacterSelect
{
    /// <summary>
    /// Chest ids (cast to byte). NORMAL is the free chest, id 0 in LootChestData.
    /// </summary>
    public enum TYPED : byte
    {
        NORMAL = 0
    }
}
