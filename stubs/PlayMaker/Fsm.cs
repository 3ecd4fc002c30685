// Stand-in for PlayMaker's Fsm, FsmState and FsmGraph data (not the real PlayMaker): named states, event transitions, variables.
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace HutongGames.PlayMaker
{
	// The graph as plain data: states with actions and transitions {event -> state}, global transitions and variables.
	// It is an asset: copies of an FSM share it.
	public class FsmGraph : Object
	{
		public string startState;
		public List<FsmState> states = new List<FsmState>();
		public Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
		public List<NamedVariable> variables = new List<NamedVariable>();

		public FsmGraph(string name, string startState)
		{
			this.name = name;
			this.startState = startState;
		}

		public FsmState State(string name, params FsmStateAction[] actions)
		{
			FsmState state = new FsmState(name, actions);
			states.Add(state);
			return state;
		}

		public FsmGraph Global(string eventName, string toState)
		{
			globalTransitions[eventName] = toState;
			return this;
		}

		public FsmGraph Var(NamedVariable variable)
		{
			variables.Add(variable);
			return this;
		}
	}

	public class FsmState
	{
		public string Name;
		public FsmStateAction[] Actions;
		public Dictionary<string, string> Transitions = new Dictionary<string, string>();
		public Fsm Fsm;

		public FsmState(string name, params FsmStateAction[] actions)
		{
			Name = name;
			Actions = actions ?? new FsmStateAction[0];
		}

		public FsmState On(string eventName, string toState)
		{
			Transitions[eventName] = toState;
			return this;
		}

		internal FsmState Copy(Fsm fsm)
		{
			FsmState copy = new FsmState(Name, new FsmStateAction[Actions.Length]);
			copy.Transitions = Transitions;
			copy.Fsm = fsm;
			for (int i = 0; i < Actions.Length; i++)
			{
				copy.Actions[i] = Actions[i].Copy(fsm);
			}
			return copy;
		}

		internal void Enter()
		{
			int change = Fsm.changes;
			for (int i = 0; i < Actions.Length; i++)
			{
				Actions[i].Finished = false;
			}
			for (int i = 0; i < Actions.Length; i++)
			{
				Actions[i].OnEnter();
				if (Fsm.changes != change)
				{
					return;
				}
			}
			CheckFinished();
		}

		internal void Update()
		{
			int change = Fsm.changes;
			bool finished = false;
			for (int i = 0; i < Actions.Length; i++)
			{
				if (!Actions[i].Finished)
				{
					Actions[i].OnUpdate();
					if (Fsm.changes != change)
					{
						return;
					}
					finished |= Actions[i].Finished;
				}
			}
			if (finished)
			{
				CheckFinished();
			}
		}

		internal void Exit()
		{
			for (int i = 0; i < Actions.Length; i++)
			{
				Actions[i].OnExit();
			}
		}

		// a state whose actions have all finished sends FINISHED
		internal void CheckFinished()
		{
			for (int i = 0; i < Actions.Length; i++)
			{
				if (!Actions[i].Finished)
				{
					return;
				}
			}
			Fsm.Event("FINISHED");
		}
	}

	public class Fsm
	{
		public PlayMakerFSM Owner;
		public FsmState[] States;
		public FsmVariables Variables;
		public FsmState ActiveState;
		public bool started;

		internal int changes;
		internal FsmGraph graph;
		private string startState;
		private Dictionary<string, string> globalTransitions;
		private int depth;

		public Fsm(PlayMakerFSM owner, FsmGraph graph)
		{
			Owner = owner;
			this.graph = graph;
			Variables = new FsmVariables();
			globalTransitions = graph != null ? graph.globalTransitions : new Dictionary<string, string>();
			startState = graph != null ? graph.startState : null;
			List<FsmState> states = new List<FsmState>();
			if (graph != null)
			{
				foreach (NamedVariable v in graph.variables)
				{
					Variables.Add(v.Copy());
				}
				foreach (FsmState s in graph.states)
				{
					states.Add(s.Copy(this));
				}
			}
			States = states.ToArray();
		}

		public GameObject GameObject
		{
			get { return Owner.gameObject; }
		}

		public string ActiveStateName
		{
			get { return ActiveState != null ? ActiveState.Name : string.Empty; }
		}

		public FsmState GetState(string stateName)
		{
			for (int i = 0; i < States.Length; i++)
			{
				if (States[i].Name == stateName)
				{
					return States[i];
				}
			}
			return null;
		}

		public void Start()
		{
			if (startState != null)
			{
				SetState(startState);
			}
		}

		public void Stop()
		{
			if (ActiveState != null)
			{
				changes++;
				FsmState state = ActiveState;
				ActiveState = null;
				state.Exit();
			}
		}

		public void Event(string eventName)
		{
			string toState = null;
			if (ActiveState != null)
			{
				ActiveState.Transitions.TryGetValue(eventName, out toState);
			}
			if (toState == null)
			{
				globalTransitions.TryGetValue(eventName, out toState);
			}
			if (toState != null)
			{
				SetState(toState);
			}
		}

		public void SetState(string stateName)
		{
			FsmState next = GetState(stateName);
			if (next == null)
			{
				Debug.LogWarning("[PlayMaker] " + Owner.name + ": no state " + stateName);
				return;
			}
			// More than 64 nested state changes are logged and dropped here; PlayMaker's own guard
			// is a per-frame loop count, 1000 by default.
			if (depth > 64)
			{
				Debug.LogError("[PlayMaker] " + Owner.name + ": state loop at " + stateName);
				return;
			}
			depth++;
			changes++;
			if (ActiveState != null)
			{
				ActiveState.Exit();
			}
			ActiveState = next;
			next.Enter();
			depth--;
		}

		public void Update()
		{
			if (ActiveState != null)
			{
				ActiveState.Update();
			}
		}

		public FsmBool GetFsmBool(string name)
		{
			return Variables.GetFsmBool(name);
		}

		public FsmInt GetFsmInt(string name)
		{
			return Variables.GetFsmInt(name);
		}

		public FsmFloat GetFsmFloat(string name)
		{
			return Variables.GetFsmFloat(name);
		}

		public FsmGameObject GetFsmGameObject(string name)
		{
			return Variables.GetFsmGameObject(name);
		}
	}
}
