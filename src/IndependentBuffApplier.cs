/*
 * Finds every SkillEffect below the child named "Effects" once in Awake, then passes each apply or
 * remove call on to all of them in order.
 */
using UnityEngine;

public class IndependentBuffApplier : MonoBehaviour 
{
	private SkillEffect[] effects;

	private void Awake()
	{
		effects = transform.Find("Effects").GetComponentsInChildren<SkillEffect>();
	}
	
	public void ApplyEffectBuffAgent(GameObject go, int layer)
	{
		for (int i = 0,j = effects.Length; i < j; i++) 
		{
			effects [i].ApplyEffectBuffAgent (go, layer);
		}
	}

	public void RemoveBuff(GameObject go)
	{
		for (int i = 0,j = effects.Length; i < j; i++) 
		{
			effects [i].RemoveBuff (go);
		}
	}
}
