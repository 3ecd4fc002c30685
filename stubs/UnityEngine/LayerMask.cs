// Stand-in for Unity's LayerMask with a fixed layer table (not the real engine)
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        // Unity's built-in layers, then the user layers the game's code names.
        static readonly string[] names = {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "BlueSide", "RedSide", "Morto", "BlueStructures", "RedStructures", "TriggerBlue", "TriggerRed", "Obstaculo",
            "NGUI", "GUI", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        /// <summary>
        /// Names are looked up only in the fixed table above, not in a project's tag and layer
        /// settings as in Unity, so a layer named only in those settings gives -1 here.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(names, layerName);
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= names.Length) return "";
            return names[layer];
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }
}
