/*
 * Turns trigger contacts on a unit's range sphere into PlayMaker FSM events or Brain calls on its
 * parent. Each instance acts as an Attack, View or Chase range. StartMe resolves the enemy unit
 * and structure layers from the parent's side and fetches the FSM; until it runs, behavior is null
 * and the callbacks return early. OnTriggerStay assigns the FSM's Opponent and raises range
 * events, and OnTriggerExit handles the opponent leaving. FixedUpdate ends minion chases that last
 * too long and reacts when an attacked opponent drifts beyond the sphere radius.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TriggerControllers : MonoBehaviour {

	/// <summary>
	/// Stay events act on Attack and View; exit events act on Attack and Chase.
	/// </summary>
	public enum tipo
    {
        Attack,
        View,
        Chase,
		
    }
    public tipo range;
    /// <summary>
    /// Seconds a minion may stay in Chase, counted on its Attack-range instance.
    /// </summary>
    private float timeToQuitChase = 1f;
    
    private PlayMakerFSM behavior;
    private int unitLayer;
    private int structureLayer;
    private int redStructuresLayer;
    private int blueStructuresLayer;
    private int otherLayer;
    private GameObject otherGameObject;

    private float tmpTimeToQuitChase = 0f;
    private FsmGameObject opponent;
    private FsmBool isValid;
    private float structureCompensation;


     /// <summary>
     /// Runs once, guarded by bActivated. A RedSide parent targets BlueSide and BlueStructures, a
     /// BlueSide parent the reverse, and any other parent layer leaves both at 0.
     /// </summary>
     void StartMe()
    {
		if (bActivated)
			return;

        if (transform.parent.gameObject.layer == LayerMask.NameToLayer("RedSide"))
        {
            unitLayer = LayerMask.NameToLayer("BlueSide");
            structureLayer = LayerMask.NameToLayer("BlueStructures");
        }
        else if (transform.parent.gameObject.layer == LayerMask.NameToLayer("BlueSide"))
        {
            unitLayer = LayerMask.NameToLayer("RedSide");
            structureLayer = LayerMask.NameToLayer("RedStructures");
        }

		bActivated = true;
		behavior = transform.parent.GetComponent<AttributesController>().behavior;
        redStructuresLayer = LayerMask.NameToLayer("RedStructures");
        blueStructuresLayer = LayerMask.NameToLayer("BlueStructures");
    }

    void OnTriggerStay(Collider other)
    {
		// No reaction while the own FSM is not fetched yet or is in Stun, Skill, Skill
		// Anticipation or Dead.
		if (!enabled || behavior == null || behavior.ActiveStateName == "Stun" || behavior.ActiveStateName == "Skill" || behavior.ActiveStateName == "Skill Anticipation" || behavior.ActiveStateName == "Dead")
		{
			return;
		}

        AttributesController attrCont = other.GetComponent<AttributesController>();
        if (attrCont != null)
        {
            // Invisible units and objects without an FSM are ignored; isValid is read from the
            // other object's FSM.
            if (attrCont.isInvisible || attrCont.behavior == null) return;

            otherGameObject = other.gameObject;
            otherLayer = otherGameObject.layer;

            opponent = behavior.FsmVariables.GetFsmGameObject("Opponent");
            isValid = attrCont.behavior.FsmVariables.GetFsmBool("isValid");
            switch (range)
            {
                case tipo.Attack:
                    // While attacking, attack-range contacts change nothing.
                    if (behavior.ActiveStateName == "Attack") return;
                    
                    //se ignora el trigger para los héroes, ya que su y pos es la misma que en la capa de estructura (tower), solo se quitó DeathZone
                    if (otherLayer == structureLayer && isValid.Value == true && opponent.Value != otherGameObject && otherGameObject.CompareTag("Tower") && behavior.gameObject.CompareTag("Minion"))
                    {
                        // A minion switches its opponent to any valid enemy tower it touches, even
                        // if it already had another opponent.
                        opponent.Value = otherGameObject;
                        behavior.Fsm.Event("OnAttackRange");
                    }

                    if (otherLayer == unitLayer || otherLayer == structureLayer)
                    {
                        if (isValid.Value == true)
                        {
                            // A minion with no opponent adopts the first valid enemy in range;
                            // heroes only react to their existing opponent.
                            if (opponent.Value == null && behavior.gameObject.CompareTag("Minion"))
                            {
                                opponent.Value = otherGameObject;
                            }

                            if (otherGameObject == opponent.Value)
                            {
                                //Esto es para controlar que no se quede atascado el héroe, regresando al altar y atacando la torre. Nota: si no lo deja el timer para sostener la COnversión, entonces no se activa EvTime
                                if (behavior.gameObject.CompareTag("Hero"))
                                {
                                    // Heroes go through Brain rather than FSM events, and do not
                                    // attack while returning to the altar.
                                    Brain h = behavior.GetComponent<Brain>();
                                    if (h && h.returningToAltar == false)
                                        h.SetAttack();
                                }
                                else
                                {
                                    //fix 11/feb. antes no estaba controlado el autómata de Minion ya que, si no lo atacaba, se la pasaba dormido. Ahora no hay necesidad de checar el ataque.
                                    behavior.Fsm.Event("OnAttackRange");
                                }
                            }
                        }
                    }
                    break;
                case tipo.View:
                    // View range does not interrupt a chase.
                    if (behavior.ActiveStateName == "Chase") return;

                    // Same tower preference as the attack case, but not while attacking. Otherwise
                    // a minion adopts the first valid enemy only when it has no opponent, and
                    // OnViewRange is sent.
                    if (otherLayer == structureLayer && isValid.Value == true && behavior.ActiveStateName != "Attack" && opponent.Value != otherGameObject && otherGameObject.CompareTag("Tower") && behavior.gameObject.CompareTag("Minion"))
                    {
                        opponent.Value = otherGameObject;
                        if (opponent.Value != null)
                            behavior.Fsm.Event("OnViewRange");
                    }

                    if (otherLayer == unitLayer || otherLayer == structureLayer)
                    {
                        if (isValid.Value == true && opponent != null && opponent.Value == null && behavior.gameObject.CompareTag("Minion"))
                        {
                            opponent.Value = otherGameObject;
                            if (opponent.Value != null)
                                behavior.Fsm.Event("OnViewRange");
                        }
                    }

                    break;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
		if (!enabled || behavior == null)
		{
			return;
		}

        AttributesController attrCont = other.GetComponent<AttributesController>();
        if (attrCont != null && attrCont.behavior != null)
        {
            otherGameObject = other.gameObject;
            otherLayer = otherGameObject.layer;

            opponent = behavior.FsmVariables.GetFsmGameObject("Opponent");
            switch (range)
            {
                case tipo.Attack:
                    // Only the current opponent leaving counts: a hero falls back to Brain chase,
                    // and a minion gets OutOfAttackRange.
                    if (otherLayer == unitLayer || otherLayer == structureLayer)
                    {
                        if (opponent.Value != null && attrCont.behavior.FsmVariables.GetFsmBool("isValid").Value == true && otherGameObject == opponent.Value)
                        {
                            if (behavior.CompareTag("Hero"))
                            {
                                behavior.GetComponent<Brain>().SetChase();
                            }
                            else
                            {
                                behavior.Fsm.Event("OutOfAttackRange");
                            }
                        }
                    }
                    break;
                case tipo.Chase:
                    // When the opponent leaves the chase sphere, a hero goes idle, a minion leaves
                    // chase, and the chase timer restarts.
                    if (otherLayer == unitLayer || otherLayer == structureLayer)
                    {
                        if (attrCont.behavior.FsmVariables.GetFsmBool("isValid").Value == true)
                        {
                            if (opponent.Value != null && otherGameObject == opponent.Value)
                            {
                                if (behavior.CompareTag("Hero"))
                                {
                                    behavior.GetComponent<Brain>().SetIdle();
                                }
                                else
                                {
                                    behavior.Fsm.Event("OutOfChaseRange");
                                }
                                tmpTimeToQuitChase = 0f;
                            }
                        }
                    }
                    break;
            }
        }
    }

	/// <summary>
	/// Set by StartMe; the chase timer below runs only afterwards.
	/// </summary>
	bool bActivated;
	void FixedUpdate()
	{
		// Only the Attack-range instance of a chasing minion counts time. Subtracting the limit
		// keeps the remainder, so with 0.02 s steps OutOfChaseRange fires after about 50 steps and
		// then every 50 more; any other state resets the count.
		if (bActivated && range == tipo.Attack && behavior.CompareTag("Minion") && behavior.ActiveStateName == "Chase")
		{
	   		tmpTimeToQuitChase += Time.deltaTime;
	        if (tmpTimeToQuitChase > timeToQuitChase)
	        {
	            behavior.Fsm.Event("OutOfChaseRange");
	            tmpTimeToQuitChase -= timeToQuitChase;
	        }
		}
		else
		{
			tmpTimeToQuitChase = 0f;
		}

		if (behavior == null)
			return;
		
        // While attacking, the opponent's centre must stay within the sphere radius plus a margin.
        opponent = behavior.FsmVariables.GetFsmGameObject("Opponent");
        //Controlador de distancia para Hero y Minions
        if (opponent.Value != null && behavior.ActiveStateName == "Attack")
        {
            if (opponent.Value.layer == redStructuresLayer || opponent.Value.layer == blueStructuresLayer)
            {
                // Structures add their collider's half-depth: radius 2 with extents.z 1.5 allows
                // 3.6 units, while a unit opponent allows 2.1.
                structureCompensation = opponent.Value.GetComponent<Collider>().bounds.extents.z + 0.1f;
            }
            else
            {
                structureCompensation = 0.1f;
            }
            if (Vector3.Distance(opponent.Value.transform.position, transform.parent.position) > GetComponent<SphereCollider>().radius + structureCompensation)
            {
                // A hero drops a minion opponent with OutOfAttackRange but chases any other
                // opponent via AIChase; a minion always drops its opponent.
                if (behavior.CompareTag("Hero"))
                {
                    //Esta parte era cuando un héroe atacaba a un minion y se salía de ataque, solo que entraba a un estado de chase
                    if (opponent.Value.CompareTag("Minion"))
                    {
                        behavior.Fsm.Event("OutOfAttackRange");
                        opponent.Value = null;
                    }
                    else
                    {
                        behavior.Fsm.Event("AIChase");
                    }
                }
                else
                {
                    behavior.Fsm.Event("OutOfAttackRange");
                    opponent.Value = null;
                }
            }
        }
    }
}
