/*
 * Feeds a unit's PlayMaker FSM with range events from one of its trigger spheres, chosen by range
 * as Attack, View or Chase. StartMe picks the enemy unit and structure layers from the trigger's
 * own layer and fetches the FSM from the parent's NetAttributesController. Until then, Update,
 * FixedUpdate and the trigger handlers do nothing. OnTriggerStay writes the FSM's Opponent
 * variable and sends OnAttackRange or OnViewRange. OnTriggerExit sends OutOfAttackRange or
 * OutOfChaseRange when the opponent leaves, while FixedUpdate and Update end attacks and chases by
 * distance and by time.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class NetTriggerControllers : MonoBehaviour
{
    private PlayMakerFSM behavior;
    private int unitLayer;
    private int structureLayer;
    public tipo range;

    /// <summary>
    /// Seconds spent in the current Chase state; only an Attack trigger uses it.
    /// </summary>
    private float tmpTimeToQuitChase;
    private float timeToQuitChase = 2.5f;


    private bool bActivated;
    public enum tipo { Attack, View, Chase };

    private int redStructuresLayer;
    private int blueStructuresLayer;
    private int otherLayer;
    private GameObject otherGameObject;

    FsmGameObject opponent;
    FsmBool isValid;
    /// <summary>
    /// Extra attack reach for structures, recomputed on each FixedUpdate.
    /// </summary>
    float structureCompensation;

    // Update is called once per frame
    void Update()
    {
        // Only an Attack trigger ends chases by time: after 2.5 seconds in Chase, the FSM gets
        // OutOfChaseRange.
        if (bActivated)
        {
            if (range == tipo.Attack)
            {
                if (behavior.ActiveStateName == "Chase")
                {
                    // Time only builds up while the Chase state is active and is reset once
                    // Chase ends, so each chase starts from zero.
                    tmpTimeToQuitChase += Time.deltaTime;
                    if (tmpTimeToQuitChase > timeToQuitChase)
                    {
                        behavior.Fsm.Event("OutOfChaseRange");
                        tmpTimeToQuitChase = 0;
                    }
                }
                else
                {
                    tmpTimeToQuitChase = 0;
                }
            }
        }
    }

    /// <summary>
    /// A TriggerRed trigger targets the blue layers and a TriggerBlue trigger targets the red ones.
    /// On any other layer, the enemy layer fields keep their previous values.
    /// </summary>
    private void StartMe()
    {
        if (gameObject.layer == LayerMask.NameToLayer("TriggerRed"))
        {
            unitLayer = LayerMask.NameToLayer("BlueSide");
            structureLayer = LayerMask.NameToLayer("BlueStructures");
        }
        else if (gameObject.layer == LayerMask.NameToLayer("TriggerBlue"))
        {
            unitLayer = LayerMask.NameToLayer("RedSide");
            structureLayer = LayerMask.NameToLayer("RedStructures");
        }
        bActivated = true;
        behavior = transform.parent.GetComponent<NetAttributesController>().behavior;
        redStructuresLayer = LayerMask.NameToLayer("RedStructures");
        blueStructuresLayer = LayerMask.NameToLayer("BlueStructures");
    }

    /// <summary>
    /// Ends an attack whose opponent has moved beyond this trigger's own SphereCollider radius,
    /// measured from the parent's position, and clears the opponent. Structures add half their
    /// collider depth plus 0.1, because the distance is taken to their position: a tower with
    /// bounds extents z of 1.5 against a radius of 2 allows up to 3.6.
    /// </summary>
    private void FixedUpdate()
    {
        if (behavior == null)
        {
            return;
        }

        opponent = behavior.FsmVariables.GetFsmGameObject("Opponent");
        if (opponent.Value != null && behavior.ActiveStateName == "Attack")
        {
            if (opponent.Value.layer == redStructuresLayer || opponent.Value.layer == blueStructuresLayer)
            {
                structureCompensation = opponent.Value.GetComponent<Collider>().bounds.extents.z + 0.1f;
            }
            else
            {
                structureCompensation = 0;
            }
            if (Vector3.Distance(opponent.Value.transform.position, transform.parent.position) > GetComponent<SphereCollider>().radius + structureCompensation)
            {
                behavior.Fsm.Event("OutOfAttackRange");
                opponent.Value = null;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (!enabled)
        {
            return;
        }
        if (behavior == null)
        {
            return;
        }

        // No targeting while the FSM is in the Stun, Skill, Skill Anticipation or Dead state.
        if ((behavior.ActiveStateName == "Stun") || (behavior.ActiveStateName == "Skill") || (behavior.ActiveStateName == "Skill Anticipation") || (behavior.ActiveStateName == "Dead"))
        {
            return;
        }

        if (other.GetComponent<NetAttributesController>() != null)
        {
            if (other.GetComponent<NetAttributesController>().isInvisible)
            {
                return;
            }
            otherGameObject = other.gameObject;
            otherLayer = otherGameObject.layer;
            opponent = behavior.FsmVariables.GetFsmGameObject("Opponent");
            // Colliders whose NetAttributesController has no behavior FSM are skipped here.
            if (other.GetComponent<NetAttributesController>().behavior == null)
            {
                return;
            }
            // isValid is read from the other unit's FSM and gates every targeting branch below.
            isValid = other.GetComponent<NetAttributesController>().behavior.FsmVariables.GetFsmBool("isValid");

            if (range == tipo.Attack)
            {

                // An attack in progress keeps its current opponent.
                if (behavior.ActiveStateName == "Attack")
                {
                    return;
                }

                // Minions switch to an enemy tower whenever one is in attack range, even when they
                // already have another opponent.
                if (otherLayer == structureLayer && isValid.Value && opponent.Value != otherGameObject && otherGameObject.tag == "Tower" && behavior.gameObject.tag == "Minion")
                {
                    opponent.Value = otherGameObject;
                    behavior.Fsm.Event("OnAttackRange");
                }

                // For any valid enemy unit or structure, the opponent ends up as this collider and
                // OnAttackRange is sent, whether Opponent was empty, already this collider or
                // another one. A tower that met the rule above gets the event a second time in the
                // same call.
                if (otherLayer == unitLayer || otherLayer == structureLayer)
                {

                    if (isValid.Value)
                    {
                        if (opponent.Value == null)
                        {
                            if (behavior.gameObject.tag == "Minion")
                            {
                                opponent.Value = otherGameObject;
                            }
                        }
                        if (otherGameObject == opponent.Value)
                        {
                            behavior.Fsm.Event("OnAttackRange");
                        }
                        else
                        {
                            opponent.Value = otherGameObject;
                            behavior.Fsm.Event("OnAttackRange");
                        }
                    }
                }
            }
            else if (range == tipo.View)
            {
                // A chasing unit ignores the view range.
                if (behavior.ActiveStateName == "Chase")
                {
                    return;
                }

                // Minions that are not attacking turn to a tower seen in view range, as in the
                // Attack branch.
                if (otherLayer == structureLayer
                    && isValid.Value
                    && behavior.ActiveStateName != "Attack"
                    && opponent.Value != otherGameObject
                    && otherGameObject.tag == "Tower"
                    && behavior.gameObject.tag == "Minion")
                {
                    opponent.Value = otherGameObject;
                    if (opponent.Value != null)
                    {
                        behavior.Fsm.Event("OnViewRange");
                    }
                }

                // Only a minion with no opponent picks up a unit from view range; other units
                // never take a target here.
                if (otherLayer == unitLayer || otherLayer == structureLayer)
                {
                    if (isValid.Value && opponent != null)
                    {
                        if (opponent.Value == null)
                        {
                            if (behavior.gameObject.tag == "Minion")
                            {
                                opponent.Value = otherGameObject;
                                if (opponent.Value != null)
                                {
                                    behavior.Fsm.Event("OnViewRange");
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike OnTriggerStay, this runs for invisible units too and ignores the FSM state. A View
    /// trigger reacts to no exits.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (!enabled)
        {
            return;
        }
        if (behavior == null)
        {
            return;
        }

        if (other.GetComponent<NetAttributesController>() != null)
        {
            otherGameObject = other.gameObject;
            otherLayer = otherGameObject.layer;
            opponent = behavior.FsmVariables.GetFsmGameObject("Opponent");
            if (other.GetComponent<NetAttributesController>().behavior == null)
            {
                return;
            }

            if (range == tipo.Chase)
            {
                if (otherLayer == unitLayer || otherLayer == structureLayer)
                {
                    // Without braces, this if covers the whole block below, so an invalid unit
                    // leaving does not end the chase.
                    if (other.GetComponent<NetAttributesController>().behavior.FsmVariables.GetFsmBool("isValid").Value)

                        if (opponent.Value != null)
                        {
                            if (otherGameObject == opponent.Value)
                            {
                                behavior.Fsm.Event("OutOfChaseRange");
                                tmpTimeToQuitChase = 0;
                            }
                        }
                }
            }

            else if (range == tipo.Attack)
            {
                if (otherLayer == unitLayer || otherLayer == structureLayer)
                {

                    // The opponent stays in the Opponent variable here, unlike in FixedUpdate,
                    // which clears it.
                    if (opponent.Value != null && other.GetComponent<NetAttributesController>().behavior.FsmVariables.GetFsmBool("isValid").Value
                        && otherGameObject == opponent.Value
                        )
                    {
                        behavior.Fsm.Event("OutOfAttackRange");
                    }
                }
            }
        }
    }
}
