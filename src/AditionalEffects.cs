/*
 * Swaps a character's skinned mesh material on death and puts it back on respawn, and tells an
 * optional death sprite to activate. Start caches a renderer and its original material only when
 * deathMaterial is assigned; Death and Respawn use that cache.
 */
using UnityEngine;

public class AditionalEffects : MonoBehaviour
{
	public Material deathMaterial;

	public Transform deathSprite;

	private SkinnedMeshRenderer skinnedMeshRenderer;

	private Material standardMaterial;

	private void Start()
	{
		if (!(deathMaterial != null))
		{
			return;
		}
		SkinnedMeshRenderer[] componentsInChildren = base.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		// If several child renderers are enabled, the last one found wins.
		foreach (SkinnedMeshRenderer skinnedMeshRenderer in componentsInChildren)
		{
			if (skinnedMeshRenderer.enabled)
			{
				this.skinnedMeshRenderer = skinnedMeshRenderer;
				standardMaterial = skinnedMeshRenderer.material;
			}
		}
	}

	private void Death()
	{
		if (deathMaterial != null && !(skinnedMeshRenderer == null))
		{
			skinnedMeshRenderer.material = deathMaterial;
		}
		if (deathSprite != null)
		{
			// DontRequireReceiver means nothing goes wrong if no child handles Activate.
			deathSprite.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Respawn()
	{
		if (standardMaterial != null)
		{
			skinnedMeshRenderer.material = standardMaterial;
		}
	}
}
