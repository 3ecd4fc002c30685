using UnityEngine;

/// <summary>
/// Sends FSM changes of a multiplayer unit. On the game server a change is applied to the unit's
/// own PlayMaker graph and replicated to the clients; requests from a client go to the server.
/// Units without a network view (single process, no connection) apply every change locally.
/// </summary>
public class NetFSMWrapper : MonoBehaviour
{
    const string OPPONENT = "Opponent";
    const string TARGET = "target";
    const string SET_CHASE = "SetChase";
    const string TARGET_SET = "Target Set";

    PlayMakerFSM m_fsm;
    NetAttributesController m_attributes;
    uLink.NetworkView m_view;

    /// <summary>
    /// On the server, sends the change on to the clients; on a client, sends it to the server as a
    /// request and returns true, so it is applied when the server sends it back.
    /// </summary>
    bool SentToServer(string call, params object[] args)
    {
        if (m_view == null)
            m_view = GetComponent<uLink.NetworkView>();
        if (m_view == null)
            return false;
        if (uLink.Network.isServer)
        {
            m_view.RPC(call, uLink.RPCMode.Others, args);
            return false;
        }
        if (uLink.Network.isClient && !uLink.Network.isApplyingServerCall)
        {
            m_view.RPC(call, uLink.RPCMode.Server, args);
            return true;
        }
        return false;
    }

    PlayMakerFSM Behavior()
    {
        if (m_attributes == null)
        {
            m_attributes = GetComponent<NetAttributesController>();
        }
        if (m_attributes != null && m_attributes.behavior != null)
        {
            m_fsm = m_attributes.behavior;
        }
        else if (m_fsm == null)
        {
            m_fsm = GetComponent<PlayMakerFSM>();
        }
        return m_fsm;
    }

    public void NetEvent(string eventName)
    {
        if (SentToServer("NetEvent", eventName))
            return;
        PlayMakerFSM fsm = Behavior();
        if (fsm != null)
        {
            fsm.Fsm.Event(eventName);
        }
    }

    public void SetNetBool(string variableName, bool value)
    {
        if (SentToServer("SetNetBool", variableName, value))
            return;
        PlayMakerFSM fsm = Behavior();
        if (fsm != null)
        {
            fsm.FsmVariables.GetFsmBool(variableName).Value = value;
        }
    }

    public void SetNetFloat(string variableName, float value)
    {
        if (SentToServer("SetNetFloat", variableName, value))
            return;
        PlayMakerFSM fsm = Behavior();
        if (fsm != null)
        {
            fsm.FsmVariables.GetFsmFloat(variableName).Value = value;
        }
    }

    /// <summary>
    /// Gives the unit a new opponent and sends it chasing it.
    /// </summary>
    public void SetNetOpponent(GameObject opponent)
    {
        uLink.NetworkView other = opponent != null ? opponent.GetComponent<uLink.NetworkView>() : null;
        if (SentToServer("SetNetOpponent", other != null ? other.viewID : -1))
            return;
        PlayMakerFSM fsm = Behavior();
        if (fsm == null)
            return;

        fsm.FsmVariables.GetFsmGameObject(OPPONENT).Value = opponent;
        if (m_attributes != null)
        {
            m_attributes.netOpponent = opponent;
        }

        if (opponent != null)
        {
            if (m_attributes != null && m_attributes.target != null)
            {
                m_attributes.target.transform.position = opponent.transform.position;
            }
            fsm.Fsm.Event(SET_CHASE);
        }
    }

    /// <summary>
    /// Moves the unit's target marker to the position and sends the unit's graph walking to it (Target Set).
    /// </summary>
    public void SetChaseOnServer(Vector3 position)
    {
        if (SentToServer("SetChaseOnServer", position.x, position.y, position.z))
            return;
        PlayMakerFSM fsm = Behavior();
        if (fsm == null || m_attributes == null || m_attributes.target == null)
            return;

        GameObject target = m_attributes.target;
        target.transform.position = position;
        fsm.FsmVariables.GetFsmGameObject(TARGET).Value = target;
        fsm.FsmVariables.GetFsmGameObject(OPPONENT).Value = null;
        fsm.Fsm.Event(TARGET_SET);
    }
}
