/*
 * Tracks how many valid, visible objects on the BlueSide and RedSide layers are inside this
 * trigger, and reports to PosTutorialManager whether this unit is outnumbered. OnTriggerStay adds
 * each qualifying object once per list while the trigger overlaps it. FixedUpdate empties both
 * lists every m_checkInterval seconds so that objects that left stop counting. When the parent
 * AttributesController reports damage, the latest counts decide whether Alone(true) is sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AloneChecker : MonoBehaviour
{
    [SerializeField] private float m_checkInterval = 1f; // Intervalo entre conferências (por exemplo, 1 segundo)
    public byte m_alliesCount;
    public byte m_enemiesCount;
    private int m_blueLayer;
    private int m_redLayer;
    private bool m_recount;
    private float m_delay;
    private List<GameObject> m_allies = new List<GameObject>();
    private List<GameObject> m_enemies = new List<GameObject>();

    private AttributesController m_attributes;
    // Start is called before the first frame update
    void Start()
    {
        m_blueLayer = LayerMask.NameToLayer("BlueSide");
        m_redLayer = LayerMask.NameToLayer("RedSide");
        m_attributes = GetComponentInParent<AttributesController>();
        m_attributes.onReceiveDamage += OnReceiveDamage;
    }

    private void OnReceiveDamage(int damage)
    {
        // The bytes are promoted to int, so the difference can go negative. For example, 3 enemies
        // and 1 ally gives 2, which reports being alone.
        if (m_enemiesCount - m_alliesCount >= 2 && PosTutorialManager.hasInstance)
        {
            PosTutorialManager.instance.Alone(true);
        }
    }

    void OnTriggerStay(Collider other)
    {
        AttributesController p_attributes = other.GetComponent<AttributesController>();
        if (p_attributes)
        {
            if (p_attributes.isInvisible)
                return;

            GameObject p_object = other.gameObject;

            int layer = p_object.layer;

            // Skips objects whose FSM marks them as not valid.
            bool _isValid = p_attributes.behavior.FsmVariables.GetFsmBool("isValid").Value;
            if (_isValid)
            {
                if (m_blueLayer == p_object.layer)
                {
                    // OnTriggerStay fires on every physics step for each overlap, so Contains
                    // keeps each object from being counted twice.
                    if (!m_allies.Contains(p_object))
                        m_allies.Add(p_object);
                    m_alliesCount = (byte)m_allies.Count;
                }
                else if (m_redLayer == p_object.layer)
                {
                    if (!m_enemies.Contains(p_object))
                        m_enemies.Add(p_object);
                    m_enemiesCount = (byte)m_enemies.Count;
                }

                // With 0 enemies the right side is -1, so this is always true. With 2 allies and 3
                // enemies, 2 >= 2 also clears the alone state.
                if (m_alliesCount >= m_enemiesCount - 1 && PosTutorialManager.hasInstance)
                {
                    PosTutorialManager.instance.Alone(false);
                }

                if (m_enemiesCount > 0 && PosTutorialManager.hasInstance)
                {
                    PosTutorialManager.instance.SkillAux();
                }
            }
        }
    }

    void FixedUpdate()
    {
        m_delay += Time.fixedDeltaTime;

        if (m_delay >= m_checkInterval)
        {
            // Subtracting instead of zeroing carries the leftover time, keeping resets on the
            // interval grid.
            m_delay -= m_checkInterval;

            // Resetar listas e contagens
            m_allies.Clear();
            m_enemies.Clear();

            m_alliesCount = (byte)m_allies.Count;
            m_enemiesCount = (byte)m_enemies.Count;
        }
    }

}
