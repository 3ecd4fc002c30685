/*
 * Rebinds this object's skinned mesh to another object's skeleton at startup by matching bones by
 * name, so the mesh follows the target rig.
 */
using UnityEngine;
using System.Collections.Generic;

public class SharedRig : MonoBehaviour {

    [SerializeField]
    private GameObject target;  // set in inspector
    
	void Start () {
        SkinnedMeshRenderer newTarget = target.GetComponent<SkinnedMeshRenderer>();
        SkinnedMeshRenderer currentObject = GetComponent<SkinnedMeshRenderer>();
        Transform[] boneList = currentObject.bones;
        // The target bone names are indexed here; Add throws if the target has two bones with the
        // same name.
        Dictionary<string, Transform> fasterLookUpTransform = new Dictionary<string, Transform>();
        foreach (Transform boneT in newTarget.bones)
            fasterLookUpTransform.Add(boneT.name, boneT);

	    // The loop goes through every bone slot of this mesh and rebinds each one by name.
	    for (int i = 0; i < boneList.Length; i++) {
	        if (boneList[i] == null)
	            continue;
	        string boneName = boneList[i].name;
	        if (fasterLookUpTransform.ContainsKey(boneName)) {
	            boneList[i] = fasterLookUpTransform[boneName];
	        }
	        else {
                // An unmatched bone keeps its own transform but is moved to the centre of this
                // mesh's bounds.
                boneList[i].position = currentObject.bounds.center;
	        }
	    }
        // The renderer uses the rebound bones only once the edited array is assigned back.
        currentObject.bones = boneList;
	}
}
