/*
 * Checks PlayMaker state machines described by an FsmGraph. Make puts a Receiver and a
 * PlayMakerFSM on one object and hands it the graph. Each test ticks once before sending events,
 * then advances time with EngineHost.RunSeconds.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class PlayMakerTests
{
	/// <summary>
	/// Target of the SendMessage and animation clip events that actions send to their owner; it
	/// records each call in order, with the int argument for Hit.
	/// </summary>
	public class Receiver : MonoBehaviour
	{
		public List<string> got = new List<string>();

		public void OnSpawned()
		{
			got.Add("OnSpawned");
		}

		public void Hit(int i)
		{
			got.Add("Hit " + i);
		}
	}

	static PlayMakerFSM Make(FsmGraph graph, out Receiver receiver)
	{
		GameObject go = new GameObject("Unit");
		receiver = go.AddComponent<Receiver>();
		PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
		fsm.graph = graph;
		return fsm;
	}

	[Fact]
	public void EventFollowsTransitionsOfTheActiveStateAndGlobalOnes()
	{
		EngineHost.Reset();
		FsmGraph g = new FsmGraph("AI", "Idle");
		g.Var(new FsmBool("isValid", true));
		g.State("Idle").On("Chase", "Chase");
		g.State("Chase").On("Attack", "Attack");
		g.State("Attack");
		g.State("Dead");
		g.Global("Die", "Dead");
		Receiver r;
		PlayMakerFSM fsm = Make(g, out r);
		EngineHost.Tick();

		Assert.Equal("Idle", fsm.ActiveStateName);
		// Attack has no transition from Idle and isn't global, so the event is ignored.
		fsm.Fsm.Event("Attack");
		Assert.Equal("Idle", fsm.ActiveStateName);
		fsm.Fsm.Event("Chase");
		Assert.Equal("Chase", fsm.Fsm.ActiveState.Name);
		// Die is global, so it leaves Chase even though Chase declares no such transition.
		fsm.Fsm.Event("Die");
		Assert.Equal("Dead", fsm.ActiveStateName);
		Assert.Equal(4, fsm.FsmStates.Length);
		Assert.True(fsm.FsmVariables.GetFsmBool("isValid").Value);
		Assert.False(fsm.Fsm.GetFsmBool("isValid").IsNone);
		// An undeclared name gives a variable marked IsNone, not null.
		Assert.True(fsm.Fsm.GetFsmBool("notDeclared").IsNone);
	}

	[Fact]
	public void WaitReadsItsVariableThenSendsFinished()
	{
		EngineHost.Reset();
		FsmGraph g = new FsmGraph("AI", "Idle");
		g.Var(new FsmFloat("stunTime", 0f));
		g.State("Idle").On("Stun", "Stun");
		// The 0 seconds passed in are replaced by stunTime. Set to 1 below, the state is still
		// Stun at 0.5 s and back in Idle by 1.1 s.
		g.State("Stun", new Wait(0f) { variable = "stunTime" }).On("FINISHED", "Idle");
		Receiver r;
		PlayMakerFSM fsm = Make(g, out r);
		EngineHost.Tick();

		fsm.Fsm.GetFsmFloat("stunTime").Value = 1f;
		fsm.Fsm.Event("Stun");
		EngineHost.RunSeconds(0.5f);
		Assert.Equal("Stun", fsm.ActiveStateName);
		EngineHost.RunSeconds(0.6f);
		Assert.Equal("Idle", fsm.ActiveStateName);
	}

	[Fact]
	public void ActionsSendMessagesAndAnimationEventsToTheOwner()
	{
		EngineHost.Reset();
		FsmGraph g = new FsmGraph("AI", "Wait Spawn");
		g.Var(new FsmInt("indexSkill", 0));
		g.State("Wait Spawn");
		g.State("Spawn", new SendMessage("OnSpawned")).On("FINISHED", "Idle");
		g.State("Idle").On("Skill", "Skill");
		g.State("Skill", new PlayAnimation("skill", 1f, new ClipEvent(0.3f, "Hit") { intVariable = "indexSkill" })).On("FINISHED", "Idle");
		g.Global("Spawn", "Spawn");
		Receiver r;
		PlayMakerFSM fsm = Make(g, out r);
		EngineHost.Tick();

		fsm.Fsm.Event("Spawn");
		// The message is sent on entering Spawn, and FINISHED then moves on to Idle within the
		// same Event call.
		Assert.Equal(new[] { "OnSpawned" }, r.got.ToArray());
		Assert.Equal("Idle", fsm.ActiveStateName);

		fsm.Fsm.GetFsmInt("indexSkill").Value = 2;
		fsm.Fsm.Event("Skill");
		// The clip event sits at 0.3 s of a 1 s clip: there is none at 0.2 s, Hit 2 has arrived by
		// 0.4 s while still in Skill, and the machine is back in Idle by 1.1 s.
		EngineHost.RunSeconds(0.2f);
		Assert.Single(r.got);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal("Hit 2", r.got[1]);
		Assert.Equal("Skill", fsm.ActiveStateName);
		EngineHost.RunSeconds(0.7f);
		Assert.Equal("Idle", fsm.ActiveStateName);
	}

	[Fact]
	public void AnInstantiatedCopyHasItsOwnStatesAndVariables()
	{
		EngineHost.Reset();
		FsmGraph g = new FsmGraph("AI", "Idle");
		g.Var(new FsmGameObject("SpawnPoint"));
		g.State("Idle").On("Chase", "Chase");
		g.State("Chase");
		Receiver r;
		PlayMakerFSM fsm = Make(g, out r);
		EngineHost.Tick();
		GameObject spawn = new GameObject("BlueSpawn1");
		fsm.Fsm.GetFsmGameObject("SpawnPoint").Value = spawn;

		// The copy shares the graph but keeps its own state and variables: SpawnPoint was set
		// before copying, yet the copy's stays null, and Chase on the original leaves the copy in
		// Idle.
		GameObject copy = (GameObject)Object.Instantiate(fsm.gameObject);
		PlayMakerFSM other = copy.GetComponent<PlayMakerFSM>();
		EngineHost.Tick();
		fsm.Fsm.Event("Chase");

		Assert.Same(g, other.graph);
		Assert.Equal("Idle", other.ActiveStateName);
		Assert.Equal("Chase", fsm.ActiveStateName);
		Assert.Null(other.Fsm.GetFsmGameObject("SpawnPoint").Value);
		Assert.Same(spawn, fsm.Fsm.GetFsmGameObject("SpawnPoint").Value);
	}
}
