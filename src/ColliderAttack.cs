/*
 * Reports touching enemies to the unit's PlayMaker behavior. StartMe caches the FSM and its
 * Opponent variable, then picks the opposing side's unit and structure layers from this object's
 * own side layer. While a collision persists, any contact on those two layers is stored as the
 * opponent and the OnAttackRange event is sent to the FSM.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Melmera.Internal;

public class ColliderAttack : MonoBehaviour 
{
    private int unitLayer, structureLayer;
    private PlayMakerFSM behavior;
    private FsmGameObject fsmOpponent;
    private int otherLayer;

    private string opponent = "Opponent";
    private string onAttackRange = "OnAttackRange";


    /// <summary>
    /// StartMe must have run before any contact, since the collision handler uses behavior and
    /// fsmOpponent.
    /// </summary>
    private void StartMe() {

        behavior = transform.GetComponent<AttributesController>().behavior;
        fsmOpponent = behavior.FsmVariables.GetFsmGameObject(opponent);

        int redSideLayerIndex = LayerMask.NameToLayer("RedSide");
        int redStructLayerIndex = LayerMask.NameToLayer("RedStructures");
        int blueSideLayerIndex = LayerMask.NameToLayer("BlueSide");
        int blueStructLayerIndex = LayerMask.NameToLayer("BlueStructures");

        // An object on neither side layer leaves both enemy layer fields at their default of 0.
        if (gameObject.layer == redSideLayerIndex) {

            unitLayer = blueSideLayerIndex;
            structureLayer = blueStructLayerIndex;

        } else if (gameObject.layer == blueSideLayerIndex) {

            unitLayer = redSideLayerIndex;
            structureLayer = redStructLayerIndex;
        }
    }

    private void OnCollisionStay(Collision other) 
    {
        // Unity still delivers collision callbacks to disabled components, so without this check
        // disabling the component would not stop the reports.
        if (!enabled) return;

        otherLayer = other.gameObject.layer;

        if (otherLayer == unitLayer || otherLayer == structureLayer) {

            fsmOpponent.Value = other.gameObject;
            behavior.Fsm.Event(onAttackRange);
        }
    }
}
