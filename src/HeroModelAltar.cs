/*
 * Shows one hero model at a time, chosen by prefab index, with a selectable skin. Awake
 * instantiates every non-null prefab hidden under m_heroesContainer and keys it by its array
 * index. SetModel and SetSkin both go through SetModel(autoId, skinIndex), which swaps the active
 * model and forwards the skin to its HeroModelSkin. A model requested before Awake is kept in
 * m_next and applied at the end of Awake.
 */
using Melmera;
using System.Collections.Generic;
using UnityEngine;

public class HeroModelAltar : MonoBehaviour
{
    [BetterArrayDrawer]
    [SerializeField]
    private GameObject[] m_prefabs;
    [SerializeField]
    private Transform m_heroesContainer;
    [SerializeField]
    private Vector3 m_heroPosOffset;

    private Dictionary<byte, HeroModelSkin> m_modelPrefabs;

    [SerializeField]
    //x - model         y - skin
    private Vector2 m_startSet = new Vector2(-1, -1);
    
    /// <summary>
    /// 255 marks "none" for the last model, the last skin and the pending model.
    /// </summary>
    private byte m_lastModel = 255;
    private byte m_lastSkin = 255;
    private byte m_next = 255;
    
	private void Awake()
    {
        m_modelPrefabs = new Dictionary<byte, HeroModelSkin>();
        for (byte i = 0, length = (byte)m_prefabs.Length; i < length; i++)
        {
            if (m_prefabs[i] != null)
            {
                var go = (GameObject)Instantiate(m_prefabs[i]);
                go.transform.parent = m_heroesContainer;
                go.transform.Reset();
                go.transform.localPosition += m_heroPosOffset;
                var heroModel = go.GetComponent<HeroModelSkin>();
                go.SetActive(false);
                
                // Keys are array indexes, so null slots leave gaps, e.g. a null prefab at index 2
                // means SetModel(2) shows nothing.
                m_modelPrefabs.Add(i, heroModel);
            }
        }
        
        var renderer = GetComponent<PostEffectMaskRenderer>();
        if (renderer != null)
        {
            // Disabling and re-enabling runs the renderer's OnDisable and OnEnable again now that
            // the models exist.
            renderer.enabled = false;
            renderer.enabled = true;
        }

        if (m_next != 255)
        {
            SetModel(m_next);
            m_next = 255;
        }
    }
    
    private void Start()
    {
        if (m_startSet.x >= 0)
            SetModel((byte)m_startSet.x);
        if (m_startSet.y >= 1)
            SetSkin((byte)m_startSet.y);
    }
    
    public void SetModel(byte autoId)
    {
        // Reuses the last skin; until a skin is set that is 255, which HeroModelSkin treats as out
        // of range and maps to skin 0.
        SetModel(autoId, m_lastSkin);
    }
    
    public void SetSkin(byte skinIndex)
    {
        SetModel(m_lastModel, skinIndex);
    }
    
    public void SetModel(byte autoId, byte skinIndex)
    {
        if (m_modelPrefabs == null)
        {
            // Before Awake only the first requested model is kept; the skin is not stored.
            if (m_next == 255)
                m_next = autoId;
            return;
        }

        if (m_lastModel != autoId)
        {
            m_lastModel = autoId;
            // A model switch hides every model first, so an unknown id leaves none visible.
            DisableAll();
            
            if (m_modelPrefabs.ContainsKey(autoId))
                m_modelPrefabs[autoId].gameObject.SetActive(true);
        }
        
        // The skin is applied again even when the model did not change; m_lastSkin is updated only
        // for known ids.
        if (m_modelPrefabs.ContainsKey(autoId))
        {
            m_lastSkin = skinIndex;
            m_modelPrefabs[autoId].SetSkin(skinIndex);
        }
    }
    
    private void DisableAll()
    {
        var enumerator = m_modelPrefabs.Values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var modelScript = enumerator.Current;
            if (modelScript.gameObject.activeSelf)
                modelScript.gameObject.SetActive(false);
        }
    }
}
