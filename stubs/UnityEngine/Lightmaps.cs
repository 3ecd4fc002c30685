// Stand-in for Unity's lightmap settings (not the real engine): a scene's lightmaps as plain data
namespace UnityEngine
{
    public class LightmapData
    {
        public Texture2D lightmapColor;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }
}
