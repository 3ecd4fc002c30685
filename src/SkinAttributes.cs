/*
 * Applies a skin. It assigns skinMaterial to two renderer groups but enables only the first group,
 * and it destroys the listed objects. When a buff target is given, an IndependentBuffApplier on
 * this object, if present, applies its buff to that target with -1 as the argument.
 */
using UnityEngine;

public class SkinAttributes : MonoBehaviour
{
	public Material skinMaterial;
	public Renderer[] skinRenders;
	public GameObject[] gameObjectsToDestroy;
	public Renderer[] setMaterialOnly;
	
	private IndependentBuffApplier skinBuffs;
	
	public void InitSkin(GameObject buffTarget = null)
	{
		int tam = skinRenders.Length;
		for(int i = 0; i < tam; i ++)
		{
			Renderer skin = skinRenders[i];
			skin.enabled = true;
			skin.material = skinMaterial;
		}
		
		tam = setMaterialOnly.Length;
		for(int i = 0; i < tam; i ++)
		{
			Renderer skin = setMaterialOnly[i];
			skin.material = skinMaterial;
		}

		tam = gameObjectsToDestroy.Length;
		for(int i = 0; i < tam; i ++)
		{
			// Unity defers Destroy to the end of the frame, so these objects still exist for the
			// rest of this call.
			Destroy(gameObjectsToDestroy[i]);
		}
		
		if (buffTarget != null)
		{
			// The applier is looked up only when a target is given; without one, no buff is
			// applied.
			skinBuffs = GetComponent<IndependentBuffApplier>();
			
			if (skinBuffs != null)
			{
				skinBuffs.ApplyEffectBuffAgent(buffTarget, -1);
			}
		}
	}
	
	public void SwitchMaterial(Material newMaterial)
	{	
		int tam = skinRenders.Length;
		for(int i = 0; i < tam; i ++)
		{
			skinRenders[i].material = newMaterial;
		}
		
		tam = setMaterialOnly.Length;
		for(int i = 0; i < tam; i ++)
		{
			setMaterialOnly[i].material = skinMaterial;
		}
	}
}
