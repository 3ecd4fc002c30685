// Stand-in for PlayMaker's FSM variables (not the real PlayMaker): named values an FSM and the game read and write.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class NamedVariable
	{
		public string Name;

		// a variable the FSM does not declare (or one made with no name) is "none"
		public bool IsNone
		{
			get { return string.IsNullOrEmpty(Name); }
		}

		public abstract object RawValue { get; }

		internal NamedVariable Copy()
		{
			return (NamedVariable)MemberwiseClone();
		}
	}

	public class FsmBool : NamedVariable
	{
		public bool Value;

		public FsmBool() { }

		public FsmBool(string name, bool value = false)
		{
			Name = name;
			Value = value;
		}

		public override object RawValue
		{
			get { return Value; }
		}
	}

	public class FsmInt : NamedVariable
	{
		public int Value;

		public FsmInt() { }

		public FsmInt(string name, int value = 0)
		{
			Name = name;
			Value = value;
		}

		public override object RawValue
		{
			get { return Value; }
		}
	}

	public class FsmFloat : NamedVariable
	{
		public float Value;

		public FsmFloat() { }

		public FsmFloat(string name, float value = 0f)
		{
			Name = name;
			Value = value;
		}

		public override object RawValue
		{
			get { return Value; }
		}
	}

	public class FsmGameObject : NamedVariable
	{
		public GameObject Value;

		public FsmGameObject() { }

		public FsmGameObject(string name, GameObject value = null)
		{
			Name = name;
			Value = value;
		}

		public override object RawValue
		{
			get { return Value; }
		}
	}

	public class FsmVariables
	{
		private Dictionary<string, NamedVariable> variables = new Dictionary<string, NamedVariable>();

		public void Add(NamedVariable variable)
		{
			variables[variable.Name] = variable;
		}

		public NamedVariable GetVariable(string name)
		{
			NamedVariable v;
			variables.TryGetValue(name ?? string.Empty, out v);
			return v;
		}

		private HashSet<string> missing = new HashSet<string>();

		private T Get<T>(string name) where T : NamedVariable, new()
		{
			T v = GetVariable(name) as T;
			if (v == null && missing.Add(name ?? string.Empty))
			{
				Debug.LogWarning("[PlayMaker] no " + typeof(T).Name + " variable " + name);
			}
			return v ?? new T();
		}

		public FsmBool GetFsmBool(string name)
		{
			return Get<FsmBool>(name);
		}

		public FsmInt GetFsmInt(string name)
		{
			return Get<FsmInt>(name);
		}

		public FsmFloat GetFsmFloat(string name)
		{
			return Get<FsmFloat>(name);
		}

		public FsmGameObject GetFsmGameObject(string name)
		{
			return Get<FsmGameObject>(name);
		}
	}
}
