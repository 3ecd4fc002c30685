/*
 * Homing projectile. Shoot arms it with an origin, a target and rounded damage, and Update steers
 * it toward the target each frame. HitEvent applies the damage and plays the hit effect. One
 * second later, FinishShot moves that effect back under this object and deactivates the
 * projectile.
 */
using UnityEngine;

public class Ammunition : MonoBehaviour {
    public bool activated;
    public Transform target;
    public float speed;
    private int damage;
    public GameObject hit;
    public GameObject shot;
    private Transform myTransform;

    public bool BeginShotForward;
    public float NumberOfMovesForward;

    void Awake () {
        myTransform = transform;
    }

    void Update () {
		// Stays still while unarmed or while time is stopped.
		if (!activated || Time.timeScale <= 0) return;
		myTransform.LookAt(target);
		myTransform.Translate (transform.forward* (speed * Time.smoothDeltaTime), Space.World);
        // Hits once it is within two frames' travel, so it can't step past the target; speed 20 at
        // 0.02 s gives 0.8 units.
        if (Vector3.Distance(myTransform.position, target.position) <= speed * Time.smoothDeltaTime*2) HitEvent();
	}

    /// <summary>
    /// Returns false and leaves the projectile unarmed when the target is invisible.
    /// </summary>
    public bool Shoot(Vector3 origin, Transform newTarget, float hitDamage){
        if(newTarget.GetComponent<AttributesController>().isInvisible)
            return false;
        if (shot != null) {
		    shot.SetActive(true);
        }
		myTransform.position = origin;
		target = newTarget;
		activated = true;
        if(BeginShotForward){
            myTransform.LookAt(target);
            // Starts NumberOfMovesForward/10 units along the aim line; a value of 5 gives 0.5
            // units.
            myTransform.Translate (transform.forward* (NumberOfMovesForward/10f), Space.World);
        }
        damage = Mathf.RoundToInt(hitDamage);
        return true;
    }

    void HitEvent() {
        if(target && target.GetComponent<AttributesController>()) {
            target.GetComponent<AttributesController>().SetCurrentHealth(damage, false);
            if(hit != null) {
                hit.transform.parent=target;
            }
            if(shot!=null){
                shot.SetActive(false);
            }
        }
        activated=false;
        if(hit != null) {
            hit.transform.position=target.GetComponent<Collider>().bounds.center;
            hit.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
        }
        Invoke("FinishShot", 1f);
    }

    void FinishShot(){
        if (hit != null) {
            hit.transform.parent = this.transform;
            // Sets the world position to (0,1,0) after reparenting.
            hit.transform.position = new Vector3(0, 1, 0);
        }
        gameObject.SetActive(false);
    }
}
