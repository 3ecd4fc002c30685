/*
 * Drives one reusable homing projectile. Shoot places it at the origin and stores the target,
 * rounded damage and shooter index. Update steers it each frame until it is close enough, and
 * HitEvent then applies the damage and plays the hit effect. One second later, FinishShot returns
 * the hit effect to the projectile and deactivates the object.
 */
using UnityEngine;

public class NetAmmunition : MonoBehaviour {
	//Se realmente atirou
	public bool activated;
	//Nosso alvo
	public Transform target;
	//Velocidade do ataque
	public float speed = 0;
	//Dano causado
	private int damage;
	//Mecanismo de bater no chão
	public GameObject hit;
	//Mecanismo de tiro (efeito visual)
	public GameObject shot;
	private Transform myTransform;
	//Mecanisco de movimento frontal inicial
	public bool BeginShotForward;
	public float NumberOfMovesForward;
	private int shooterIndex = -1000;
	
	private void Awake() {
		myTransform = transform;
	}
	
	/// <summary>
	/// Returns false and fires nothing when the target is invisible, leaving activated unchanged.
	/// </summary>
	public bool Shoot(Vector3 origin, Transform newTarget, float hitDamage, int ShooterIndex) {
		
		if(newTarget.GetComponent<NetAttributesController>().isInvisible)
			return false;
			
		if (shot != null) {
			shot.SetActive(true);
		}
			
		myTransform.position = origin;
		target = newTarget;
		activated = true;
		
		if(BeginShotForward) {
			myTransform.LookAt(target);
			// The forward hop is NumberOfMovesForward tenths of a world unit, so 5 gives 0.5.
			myTransform.Translate(transform.forward*NumberOfMovesForward/10f, Space.World);
		}
		
		shooterIndex = ShooterIndex;
		
		damage = Mathf.RoundToInt(hitDamage);
		
		return true;
	}
		
	public void HitEvent() {
		if (target != null && target.GetComponent<NetAttributesController>() != null) {
			target.GetComponent<NetAttributesController>().SetCurrentHealth(damage, shooterIndex, false, false);
			
			if (hit != null)
				hit.transform.parent = target.transform;
			if (shot != null) {
				shot.SetActive(false);
			}			
		}
		
		activated = false;
		
		Invoke("FinishShot", 1f);
		
		if (hit != null) {
			hit.transform.position = target.GetComponent<Collider>().bounds.center;
			hit.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		}
	}
			
	void FinishShot() {
		if (hit != null) {
			hit.transform.parent = transform;
			hit.transform.position = new Vector3(0, 1, 0);
		}
		gameObject.SetActive(false);
	}
	
	void Update() {
		// Nothing moves while the game is paused.
		if (Time.timeScale <= 0) {
			return;
		}
		
		if (activated && myTransform != null && target != null) {
			myTransform.LookAt(target);
			myTransform.Translate(transform.forward*(speed * Time.smoothDeltaTime), Space.World);
			
			// Hits when within two frames of travel: speed 20 at a smoothed frame time of 0.02 s
			// gives 0.8 units.
			if (Vector3.Distance(myTransform.position, target.position) <= speed *Time.smoothDeltaTime * 2)
				HitEvent();
		}
	}
}
