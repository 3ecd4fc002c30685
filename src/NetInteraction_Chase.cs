/*
 * Drives a navigation agent toward a chase target and reports the outcome to the object's
 * PlayMaker FSM and its networked FSM wrapper. SetChaseTarget sets the target, and Update then
 * pursues it with one MoveToGameObject request at a time. The m_bNavRequestCompleted flag blocks
 * new requests until a success or failure handler resets it. Success also clears the target and
 * stops steering, while failure keeps the target so the next frame requests again.
 */
using UnityEngine;

[RequireComponent(typeof(NavigationAgentComponent))]
public class NetInteraction_Chase : MonoBehaviour
{
    public GameObject m_chaseObject;
    public float m_replanInterval = 0.5f;

    NavigationAgentComponent m_navigationAgent;
    /// <summary>
    /// True when no request is in flight; Update only asks the agent to move while it is set.
    /// </summary>
    bool m_bNavRequestCompleted;

    PlayMakerFSM m_playMakerFSM;
    NetFSMWrapper m_netFSM;

    void StartMe()
    {
        m_bNavRequestCompleted = true;

        m_navigationAgent = GetComponent<NavigationAgentComponent>();

        m_playMakerFSM = GetComponent<NetAttributesController>().behavior;
        m_netFSM = GetComponent<NetFSMWrapper>();
    }

    void Update()
    {
        if (m_chaseObject == null)
        {
            return;
        }

        if (m_bNavRequestCompleted)
        {
            // A true return means the request was taken, so no new request is made until a result
            // handler sets the flag back.
            if (m_navigationAgent.MoveToGameObject(m_chaseObject, m_replanInterval))
            {
                m_bNavRequestCompleted = false;
            }
        }
    }

    public void SetChaseTarget(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        ClearChaseTarget();
        if (go.tag != "Nexus")
        {
            m_chaseObject = go;
        }            
        else
        {
            // A Nexus is chased through its nearest pivot. The search starts from the first pivot
            // and any strictly closer one replaces it, so with pivots 8 and 5 units away the
            // second wins, and a tie keeps the earlier one. The list must hold at least one pivot,
            // since index 0 is read first.
            m_chaseObject = go.GetComponent<NetNexus>().sourcePivots[0].gameObject;
            foreach (Transform t in go.GetComponent<NetNexus>().sourcePivots)
            {
                if (Vector3.Distance(m_chaseObject.transform.position, transform.position) > Vector3.Distance(t.position, transform.position))
                    m_chaseObject = t.gameObject;
            }
        }            
    }

    public void ClearChaseTarget()
    {
        m_chaseObject = null;
        // Resetting the flag lets the next target get a fresh request on its first Update.
        m_bNavRequestCompleted = true;

        GetComponent<SteeringAgentComponent>().StopSteering();
    }

    void OnNavigationRequestSucceeded()
    {
        m_bNavRequestCompleted = true;

        if (m_chaseObject != null)
        {
            m_playMakerFSM.Fsm.Event("OnNavigationRequestSucceeded");
            m_netFSM.NetEvent("OnNavigationRequestSucceeded");

            ClearChaseTarget();
        }
    }

    void OnNavigationRequestFailed()
    {
        // The target is kept here, so Update issues a new request for it on the next frame.
        m_bNavRequestCompleted = true;

        m_playMakerFSM.Fsm.Event("OnNavigationRequestFailed");
        m_netFSM.NetEvent("OnNavigationRequestFailed");
    }
}
