/*
 * Plays a base structure's destruction once the match is still running, then reports it to
 * SceneInitializer 2.5 seconds later. Start appends each direct child of the "Pivots" child to
 * sourcePivots. DestroyNexus hides the health bar and swaps the static model for the animated one,
 * with sound and camera shake. In TIMEDSOURCE it also sets the aiStats flags. Finish passes the
 * structure's layer so the scene can tell which side fell.
 */
using UnityEngine;
using System.Collections.Generic;

public class Nexus : MonoBehaviour
{
    public GameObject sourceStatic;
    public GameObject sourceAnim;
    public List<Transform> sourcePivots;
    public AudioSource nexusDestroyedAudio;

    void Start()
    {
        Transform pivots;                
        // This needs a child named exactly "Pivots"; its children are appended after any pivots
        // already in the list.
        pivots = this.transform.Find("Pivots");
        foreach (Transform pivot in pivots)
        {
            sourcePivots.Add(pivot);
        }
    }

    public void DestroyNexus()
    {
        if (!SceneInitializer.instance.matchOver)
        {
            this.GetComponent<HealthManager>().healthBar.GetComponent<Renderer>().enabled = false;                       

            // In SURVIVAL, the red structure's destruction stops after hiding the health bar, so
            // no effects play and Finish is never invoked.
            if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.SURVIVAL && this.gameObject.layer == LayerMask.NameToLayer("RedStructures"))
            {
                return;
            }
            
            if (this.nexusDestroyedAudio != null)
            {
                // The sound fades between 3 and 22 units from the listener.
                this.nexusDestroyedAudio.dopplerLevel = 1;
                this.nexusDestroyedAudio.minDistance = 3;
                this.nexusDestroyedAudio.maxDistance = 22;
				AudioManager.instance.Play(this.nexusDestroyedAudio);
            }


			iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", 0.5, "time", 1.0f));

            // Child objects are deactivated and every renderer under sourceStatic, including its
            // own, is hidden, so the intact model disappears.
            foreach (Transform t in this.sourceStatic.transform)
            {
                t.gameObject.SetActive(false);
            }

            foreach (Renderer r in this.sourceStatic.transform.GetComponentsInChildren<Renderer>())
            {
                r.enabled = false;
            }

            foreach (Renderer r in this.sourceAnim.GetComponentsInChildren<Renderer>())
            {
                r.enabled = true;
            }

            foreach (Animation smoke in this.sourceAnim.GetComponentsInChildren<Animation>())
            {
                smoke.Play();
            }

            this.sourceAnim.GetComponentInChildren<Animation>().Play();
            // Every script under sourceAnim with an Activate method is called; objects without one
            // raise no error.
            this.sourceAnim.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);

            if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE)
            {
                // A red structure counts as the enemy's nexus and a blue one as the player's.
                if (this.gameObject.layer.Equals(LayerMask.NameToLayer("RedStructures")))
                {
                    SceneInitializer.instance.aiStats.BadgeEarnEffect(this.gameObject, 5, true);
                    SceneInitializer.instance.aiStats.enemyNexusDestroyed = true;
                }
                else if (this.gameObject.layer.Equals(LayerMask.NameToLayer("BlueStructures")))
                {
                    SceneInitializer.instance.aiStats.BadgeEarnEffect(this.gameObject, 5, false);
                    SceneInitializer.instance.aiStats.playerNexusDestroyed = true;
                }
            }
			// Invoked by name, so renaming Finish silently breaks the report to SceneInitializer.
			this.Invoke ("Finish", 2.5f);
		}
    }

	public void Finish () {
		SceneInitializer.instance.OnDestroyNexus(this.gameObject.layer);
	}
}
