/*
 * Represents a team's nexus. Start gathers the children of its Pivots object as chase points and
 * registers the nexus with the scene initializer under its layer. DestroyNexus runs the
 * end-of-match sequence only while the match is not yet marked over. It hides the health bar and
 * minimap marker and plays the destruction sound and a camera shake. It then swaps the static
 * model for the animated one, reports the result to the post-match screen and ends the match.
 */
using UnityEngine;

/// <summary> Nexus is the base that teams protects, to win the game ( break it's way to the enemy nexus and destroy it)</summary>
public class NetNexus : MonoBehaviour {

    public GameObject sourceStatic;
    public GameObject sourceAnim;
    public System.Collections.Generic.List<Transform> sourcePivots;

    string win = string.Empty;

    public AudioSource nexusDestroyedAudio;

	// Use this for initialization
	void Start () 
    {
        Transform pivots = transform.Find("Pivots");

        // Only direct children of Pivots are added, appended after any entries already in the
        // list.
        foreach (Transform t in pivots)
        {
            sourcePivots.Add(t);
        }
        
        NetSceneInitializer.instance.SetNexus(this, gameObject.layer);
	}
    
    /// <summary> Handler called when Nexus has been destroyed.</summary>
    public void DestroyNexus()
    {
        if (!NetSceneInitializer.instance.matchOver)
        {            

            GetComponent<NetHealthManager>().healthBar.transform.GetComponent<Renderer>().enabled = false;
            transform.Find("plane_minimap").transform.GetComponent<Renderer>().enabled = false;
            if (nexusDestroyedAudio != null)
            {
                nexusDestroyedAudio.dopplerLevel = 1;
                nexusDestroyedAudio.minDistance = 3;
                nexusDestroyedAudio.maxDistance = 22;

                AudioManager.instance.Play(nexusDestroyedAudio);
            }            

            iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", .5, "time", 1f));

            // Deactivating the static children and disabling its renderers hides the intact model;
            // the animated model's renderers are then turned on and its animations played.
            foreach (Transform t in sourceStatic.transform)
            {
                t.gameObject.SetActive(false);
            }

            Renderer[] staticRenderers = sourceStatic.transform.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in staticRenderers)
            {
                r.enabled = false;
            }
            Renderer[] animRenderers = sourceAnim.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in animRenderers)
            {
                r.enabled = true;
            }

            Animation[] animations = sourceAnim.GetComponentsInChildren<Animation>();

            foreach (Animation anim in animations)
            {
                anim.Play();
            }

            sourceAnim.GetComponentInChildren<Animation>().Play();
            sourceAnim.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
            // The value passed depends only on this nexus's layer: 1 for BlueStructures, 0 for any
            // other layer.
            if (gameObject.layer == LayerMask.NameToLayer("BlueStructures"))
            {
                PostMatchMP.instance.MatchEnded(1);                
            }
            else
            {
                PostMatchMP.instance.MatchEnded(0);                
            }
            NetSceneInitializer.instance.OnMatchOver();
        }
    }

    public void Finish()
    {        
    }
}
