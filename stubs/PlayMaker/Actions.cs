// Stand-in for PlayMaker's FsmStateAction and the few actions the graphs use (not the real PlayMaker).
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		public Fsm Fsm;
		public bool Finished;

		public GameObject Owner
		{
			get { return Fsm.Owner.gameObject; }
		}

		public virtual void OnEnter() { }

		public virtual void OnUpdate() { }

		public virtual void OnExit() { }

		public void Finish()
		{
			Finished = true;
		}

		internal FsmStateAction Copy(Fsm fsm)
		{
			FsmStateAction copy = (FsmStateAction)MemberwiseClone();
			copy.Fsm = fsm;
			return copy;
		}
	}
}

namespace HutongGames.PlayMaker.Actions
{
	// An animation-clip event: sent by name (SendMessage) at a time after the clip starts.
	public class ClipEvent
	{
		public float time;
		public string name;
		public object arg;
		public string intVariable;

		public ClipEvent(float time, string name, object arg = null)
		{
			this.time = time;
			this.name = name;
			this.arg = arg;
		}
	}

	// Plays a clip on the Animation found in the owner (or its children); sends its events in time;
	// with a length it finishes (or loops) after that many seconds.
	public class PlayAnimation : FsmStateAction
	{
		public string animName;
		public float length;
		public bool loop;
		public ClipEvent[] events;

		private float time;
		private int next;

		public PlayAnimation(string animName, float length = 0f, params ClipEvent[] events)
		{
			this.animName = animName;
			this.length = length;
			this.events = events ?? new ClipEvent[0];
		}

		public override void OnEnter()
		{
			Animation anim = Owner.GetComponentInChildren<Animation>();
			if (anim != null && !string.IsNullOrEmpty(animName))
			{
				anim.Play(animName);
			}
			time = 0f;
			next = 0;
		}

		public override void OnUpdate()
		{
			int change = Fsm.changes;
			time += Time.deltaTime;
			while (next < events.Length && events[next].time <= time)
			{
				ClipEvent e = events[next++];
				Animation anim = Owner.GetComponentInChildren<Animation>();
				GameObject receiver = anim != null ? anim.gameObject : Owner;
				object arg = e.intVariable != null ? Fsm.GetFsmInt(e.intVariable).Value : e.arg;
				if (arg != null)
				{
					receiver.SendMessage(e.name, arg, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					receiver.SendMessage(e.name, SendMessageOptions.DontRequireReceiver);
				}
				if (Fsm.changes != change)
				{
					return;
				}
			}
			if (length > 0f && time >= length)
			{
				if (loop)
				{
					time -= length;
					next = 0;
				}
				else
				{
					Finish();
				}
			}
		}
	}

	public class SetIsKinematic : FsmStateAction
	{
		public bool isKinematic;

		public SetIsKinematic(bool isKinematic)
		{
			this.isKinematic = isKinematic;
		}

		public override void OnEnter()
		{
			Rigidbody body = Owner.GetComponent<Rigidbody>();
			if (body != null)
			{
				body.isKinematic = isKinematic;
			}
			Finish();
		}
	}

	// Calls a method on the owner's scripts, with a fixed argument or the value of a variable.
	public class SendMessage : FsmStateAction
	{
		public string methodName;
		public object arg;
		public string variable;

		public SendMessage(string methodName, object arg = null)
		{
			this.methodName = methodName;
			this.arg = arg;
		}

		public override void OnEnter()
		{
			object value = arg;
			if (variable != null)
			{
				NamedVariable v = Fsm.Variables.GetVariable(variable);
				value = v != null ? v.RawValue : null;
			}
			Finish();
			if (value != null || variable != null)
			{
				Owner.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				Owner.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// Waits (seconds, or the value of a float variable) then sends finishEvent.
	public class Wait : FsmStateAction
	{
		public float seconds;
		public string variable;
		public string finishEvent = "FINISHED";

		private float left;

		public Wait(float seconds, string finishEvent = "FINISHED")
		{
			this.seconds = seconds;
			this.finishEvent = finishEvent;
		}

		public override void OnEnter()
		{
			left = variable != null ? Fsm.GetFsmFloat(variable).Value : seconds;
		}

		public override void OnUpdate()
		{
			left -= Time.deltaTime;
			if (left <= 0f)
			{
				Finished = true;
				Fsm.Event(finishEvent);
			}
		}
	}

	// Moves the owner in a straight line toward a GameObject variable; sends finishEvent on arrival.
	// Speed 0 takes the SteeringAgentComponent's m_maxSpeed, finishDistance 0 its m_arrivalDistance.
	public class MoveToward : FsmStateAction
	{
		public string target;
		public float speed;
		public float finishDistance;
		public string finishEvent = "FINISHED";

		public MoveToward(string target, float speed = 0f, float finishDistance = 0f)
		{
			this.target = target;
			this.speed = speed;
			this.finishDistance = finishDistance;
		}

		public override void OnUpdate()
		{
			GameObject go = Fsm.GetFsmGameObject(target).Value;
			if (go == null)
			{
				return;
			}
			SteeringAgentComponent agent = Owner.GetComponent<SteeringAgentComponent>();
			float v = speed > 0f || agent == null ? speed : agent.m_maxSpeed;
			float arrive = finishDistance > 0f || agent == null ? finishDistance : agent.m_arrivalDistance;
			Transform t = Owner.transform;
			if (SteeringAgentComponent.Step(t, go.transform.position, v * Time.deltaTime, arrive))
			{
				Finished = true;
				Fsm.Event(finishEvent);
			}
		}
	}
}
