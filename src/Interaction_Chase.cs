using UnityEngine;

[RequireComponent(typeof(NavigationAgentComponent))]
public class Interaction_Chase : MonoBehaviour
{
    public GameObject m_chaseObject;
    public float m_replanInterval = 0.5f;

    NavigationAgentComponent m_navigationAgent;
    bool m_bNavRequestCompleted = true;

    PlayMakerFSM m_playMakerFSM;

    void StartMe()
    {
        m_bNavRequestCompleted = true;

        m_navigationAgent = GetComponent<NavigationAgentComponent>();

        // StartMe is broadcast again when the hero changes hands, so the current behaviour (AI or
        // player FSM) is picked up each time.
        m_playMakerFSM = GetComponent<AttributesController>().behavior;
    }

    void Update()
    {
        if (m_chaseObject == null || m_navigationAgent == null)
        {
            return;
        }

        // Only one move request is in flight at a time; the flag is set again by ClearChaseTarget
        // or by either navigation callback.
        if (m_bNavRequestCompleted)
        {
            if (m_navigationAgent.MoveToGameObject(m_chaseObject, m_replanInterval))
            {
                m_bNavRequestCompleted = false;
            }
        }
    }

    public void SetChaseTarget(GameObject go)
    {
        SetChaseTarget(go, false);
    }

    /// <summary>
    /// With moveNow the move request goes out at once instead of on the next Update, so a tap
    /// on the ground turns the hero in the same frame.
    /// </summary>
    public void SetChaseTarget(GameObject go, bool moveNow)
    {
        if (go == null)
        {
            return;
        }
        ClearChaseTarget();
        // A Nexus is chased through its closest pivot rather than its own transform.
        if (go.tag != "Nexus" || go.GetComponent<Nexus>() == null || go.GetComponent<Nexus>().sourcePivots.Count == 0)
        {
            m_chaseObject = go;
        }
        else
        {
            m_chaseObject = go.GetComponent<Nexus>().sourcePivots[0].gameObject;
            foreach (Transform t in go.GetComponent<Nexus>().sourcePivots)
            {
                if (Vector3.Distance(m_chaseObject.transform.position, transform.position) > Vector3.Distance(t.position, transform.position))
                    m_chaseObject = t.gameObject;
            }
        }

        if (moveNow)
        {
            Update();
        }
    }

    public void ClearChaseTarget()
    {
        m_chaseObject = null;
        m_bNavRequestCompleted = true;

        SteeringAgentComponent steering = GetComponent<SteeringAgentComponent>();
        if (steering != null)
        {
            steering.StopSteering();
        }
    }

    void OnNavigationRequestSucceeded()
    {
        m_bNavRequestCompleted = true;

        // A success that arrives after the target was cleared raises no FSM events.
        if (m_chaseObject != null)
        {
            GetBehavior().Fsm.Event("OnNavigationRequestSucceeded");

            // Reaching the target ends the chase, so Update sends no new request until
            // SetChaseTarget is called again.
            ClearChaseTarget();
        }
    }

    void OnNavigationRequestFailed()
    {
        m_bNavRequestCompleted = true;

        GetBehavior().Fsm.Event("OnNavigationRequestFailed");
    }

    PlayMakerFSM GetBehavior()
    {
        // The hero's behaviour swaps between the AI and player FSMs; the live one is read back.
        AttributesController attributes = GetComponent<AttributesController>();
        if (attributes != null && attributes.behavior != null)
        {
            m_playMakerFSM = attributes.behavior;
        }
        return m_playMakerFSM;
    }
}
