// Stand-in for PlayMaker's PlayMakerFSM component (not the real PlayMaker): runs the FsmGraph given to it as plain data.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	public FsmGraph graph;
	public bool resetOnDisable = true;

	[System.NonSerialized]
	private Fsm fsm;

	public Fsm Fsm
	{
		get
		{
			// built per component (and graph), so a copied component gets its own states and variables
			if (fsm == null || fsm.Owner != this || (object)fsm.graph != (object)graph)
			{
				fsm = new Fsm(this, graph);
			}
			return fsm;
		}
	}

	public string FsmName
	{
		get { return graph != null ? graph.name : "FSM"; }
	}

	public FsmState[] FsmStates
	{
		get { return Fsm.States; }
	}

	public FsmVariables FsmVariables
	{
		get { return Fsm.Variables; }
	}

	public string ActiveStateName
	{
		get { return Fsm.ActiveStateName; }
	}

	void Start()
	{
		Fsm.started = true;
		if (Fsm.ActiveState == null)
		{
			Fsm.Start();
		}
	}

	void OnEnable()
	{
		if (fsm != null && fsm.Owner == this && fsm.started && fsm.ActiveState == null)
		{
			fsm.Start();
		}
	}

	void OnDisable()
	{
		if (resetOnDisable && fsm != null && fsm.Owner == this)
		{
			fsm.Stop();
		}
	}

	void Update()
	{
		Fsm.Update();
	}
}
