/*
 * Switches a hero model between texture skins by enabling one skin's renderers with its texture
 * and disabling the renderers of the others.
 */
using System;
using UnityEngine;

public class HeroModelSkin : MonoBehaviour
{
    [SerializeField]
    private ModelSkin[] m_skins;

    private byte m_lastSkinIndex;
    
    public void SetSkin(byte index)
    {
        // A repeated index is ignored; since the field starts at 0, a first call with 0 changes
        // nothing.
        if (m_lastSkinIndex == index)
            return;
        m_lastSkinIndex = index;
        
        for (byte i = 0, length = (byte)m_skins.Length; i < length; i++)
            m_skins[i].SetActive(false);
        // Out-of-range indexes fall back to skin 0, e.g. 255 shows the first skin.
        m_skins[(index >= 0 && index < m_skins.Length) ? index : 0].SetActive(true);
    }

    [Serializable]
    private struct ModelSkin
    {
        public Texture2D texture;
        public Renderer[] renderers;
        
        public void SetActive(bool value)
        {
            if (!value)
            {
                for (byte i = 0, length = (byte)renderers.Length; i < length; i++)
                    renderers[i].enabled = false;
            }
            else
            {
                for (byte i = 0, length = (byte)renderers.Length; i < length; i++)
                {
                    renderers[i].enabled = true;
                    // In Unity, .material gives each renderer its own material instance.
                    renderers[i].material.mainTexture = texture;
                }
            }
        }
    }
}
