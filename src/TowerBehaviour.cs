/*
 * Drives a defensive tower. Its trigger sphere sorts enemy-side units into separate minion and
 * hero queues. FixedUpdate picks one target at a fixed interval, preferring minions, and fires
 * pooled projectiles at it. AwakeCharacter prepares the layers, the range indicator, the
 * projectile pool and the audio, and records every tower in a shared static array. Through the
 * static targetingHero property and lateUpdate flag, one tower per frame tells the tutorial
 * manager whether any tower aims at the InputController hero. DestroyTower switches the tower off
 * and swaps its static model for the animated destruction model, and Finish hides that model
 * again.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Melmera;

public class TowerBehaviour : MonoBehaviour
{
	/// <summary>
	/// Filled by AwakeCharacter with every TowerBehaviour present at that moment; each later call
	/// replaces the whole array.
	/// </summary>
	private static TowerBehaviour[] allTowers;
	/// <summary>
	/// Shared by all towers: the first LateUpdate of a frame sets it and reports, and the first
	/// Update of the next frame clears it, so the tutorial report is sent once per frame.
	/// </summary>
	private static bool lateUpdate;

	private bool m_targetingHero;
	/// <summary>
	/// True when at least one recorded tower's current target is the InputController hero; false
	/// while allTowers is still null.
	/// </summary>
	public static bool targetingHero
	{
		get
		{
			bool targeting = false;
			if (allTowers != null)
			{
				for (int i = 0, length = allTowers.Length; i < length; ++i)
				{
					if (targeting) break;
					targeting = targeting || allTowers[i].m_targetingHero;
				}
			}
			return targeting;
		}
	}

	private bool bActive = true;
	public List<Transform> minionsTargets = new List<Transform>();
	public List<Transform> heroesTargets = new List<Transform>();
	/// <summary>
	/// Target currently fired at. While set it sits in neither queue, and retargeting pushes a live
	/// one back to the end of its queue.
	/// </summary>
	public Transform mainTarget;
	private AttributesController attributes;
	private Transform heroAttackerTarget;

	/// <summary>
	/// Projectile pool: AwakeCharacter expands one assigned entry to totalAmmunition inactive
	/// instances, which are used round-robin through shootIndex.
	/// </summary>
	public List<Ammunition> lstAmmunition = new List<Ammunition>();
	public int totalAmmunition = 10;

	public int myLayer;
	private Target target;

	/// <summary>
	/// Seconds between target re-evaluations. Trigger enter and exit set checkoutTimer to this
	/// value, so the next FixedUpdate re-evaluates at once.
	/// </summary>
	public float targetCheckoutInterval = 0.5f;
    public float shootingInterval = 0.5f;
    public Transform Shooter;
	public float damage;

	private float checkoutTimer;
	private float shootTimer;
	private int shootIndex;
	private bool hasShot;

	private Renderer rangeIndicatorRenderer;
	private float maxRange;

	private int enemyLayer;
	private int otherLayer;
	private int mortoLayer;

    public GameObject radial;
    public GameObject towerStatic;
    public GameObject towerAnim;
    public GameObject healthBar;
	public Transform rangeIndicator;
    private AudioSource attackSound;
    private AudioSource destroyTower;
    public bool isUndestructible;

	[SerializeField]
	private Collider m_collider;

	private void AwakeCharacter()
	{
		myLayer = gameObject.layer;
		maxRange = GetComponent<SphereCollider>().radius;

		// TriggerBlue towers aim at RedSide units. All other towers aim at BlueSide units and are
		// the only ones given a range indicator, so colour updates are skipped for blue towers.
		if (LayerMask.LayerToName(myLayer).Equals("TriggerBlue"))
		{
			enemyLayer = LayerMask.NameToLayer("RedSide");
		}
		else
		{
			enemyLayer = LayerMask.NameToLayer("BlueSide");
			Transform tempRangeIndicator = (Transform)Instantiate(rangeIndicator);
			tempRangeIndicator.parent = transform.parent;
			tempRangeIndicator.Reset();
			// Scaled to the range diameter in x and z; a collider radius of 7 gives a 14 by 14
			// footprint.
			tempRangeIndicator.localScale = new Vector3(maxRange * 2f, 1f, maxRange * 2f);
			rangeIndicatorRenderer = tempRangeIndicator.GetComponentInChildren<Renderer>();
		}

		mortoLayer = LayerMask.NameToLayer("Morto");

		shootTimer = shootingInterval;
		attributes = transform.parent.GetComponent<AttributesController>();
		attributes.onRefreshDamage += this.OnRefreshDamage;

		//si hemos asignado un proyectil de ataque
		if (lstAmmunition.Count > 0)
		{
			//creamos los demás proyectiles
			for (int i = 1; i < totalAmmunition; ++i)
			{
				// With one assigned projectile and totalAmmunition 10, nine copies are appended
				// here and entry 0 is then swapped for a tenth copy, leaving 10 inactive instances
				// parked at (5000, 5000, 5000).
				GameObject newAmmunition = (GameObject)Instantiate(lstAmmunition[0].gameObject, new Vector3(5000f, 5000, 5000), Quaternion.identity);
				newAmmunition.SetActive(false);
				lstAmmunition.Add(newAmmunition.GetComponent<Ammunition>());
			}

			//primero recreamos el proyectil inicial, para que le sigan los copiados
			GameObject tmp = (GameObject)Instantiate(lstAmmunition[0].gameObject, new Vector3(5000f, 5000, 5000), Quaternion.identity);
			tmp.SetActive(false);
			lstAmmunition[0] = tmp.GetComponent<Ammunition>();
		}

        attackSound = GetComponent<AudioSource>();
        //destruyendo la torre
        if (towerAnim != null)
        {
            destroyTower = towerAnim.GetComponent<AudioSource>();
        }
        if (attackSound != null)
        {
            attackSound.dopplerLevel = 1f;
            attackSound.minDistance = 3f;
            attackSound.maxDistance = 22f;
        }
        if (destroyTower != null)
        {
            destroyTower.dopplerLevel = 1f;
            destroyTower.minDistance = 3f;
            destroyTower.maxDistance = 22f;
        }

		allTowers = GameObject.FindObjectsOfType<TowerBehaviour>();
    }
    private void OnTriggerEnter(Collider col)
    {
        // Disabled towers ignore contacts. Only enemy-side colliders carrying an
        // AttributesController are queued: heroes by tag into heroesTargets, everything else into
        // minionsTargets.
        if (!enabled) return;

        otherLayer = col.gameObject.layer;

        //comparo las capas que involucra en la colisión de la torre
        if (bActive && otherLayer == enemyLayer && col.GetComponent<AttributesController>() != null)
        {
            if (col.gameObject.tag == "Hero")
                heroesTargets.Add(col.transform);
            else
                minionsTargets.Add(col.transform);

            checkoutTimer = targetCheckoutInterval;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (!enabled) return;

        if (bActive)
        {
            // Whatever role the leaving collider had, it is dropped and an immediate re-evaluation
            // is requested.
            if (mainTarget == col.transform)
            {
                mainTarget = null;
                checkoutTimer = targetCheckoutInterval;
            }

            if (heroesTargets.Contains(col.transform))
            {
                heroesTargets.Remove(col.transform);
                checkoutTimer = targetCheckoutInterval;
            }

            if (minionsTargets.Contains(col.transform))
            {
                minionsTargets.Remove(col.transform);
                checkoutTimer = targetCheckoutInterval;
            }

            if (heroAttackerTarget == col.transform)
            {
                heroAttackerTarget = null;
                checkoutTimer = targetCheckoutInterval;
            }
        }
    }

    void OnRefreshDamage()
    {
        // Stores the negated value, so an attributes.damage of 30 sends -30 to each Shoot call.
        damage = -attributes.damage;
    }

    private void Update()
    {
        if (lateUpdate)
        {
            lateUpdate = false;
        }
    }	

    private void FixedUpdate()
    {
        if (bActive)
        {
            // Retargets once checkoutTimer reaches the interval; otherwise only the indicator
            // colour is refreshed.
            if (checkoutTimer >= targetCheckoutInterval)
            {
                checkoutTimer = 0f;
                // Retargets when there is no target, when the target is on the Morto layer or
                // beyond maxRange, or when any minion is queued. The last case rotates minion
                // targets every interval: shooting A with [B] queued gives B next, with the queue
                // [A].
                if (mainTarget == null || mainTarget.gameObject.layer == mortoLayer || (mainTarget != null && Vector3.Distance(mainTarget.position, transform.position) > maxRange) || minionsTargets.Count > 0)
                {
                    //si había un héroe atacando y aparece un minion en el rango, este debería ser atacado, se añade el héroe a la lista y se da prioridad a los minions
                    if (mainTarget != null && mainTarget.gameObject.layer != mortoLayer)
                    {
                        // A live current target returns to the tail of its own queue before the
                        // pick; a target on the Morto layer is dropped instead.
                        if (mainTarget.gameObject.CompareTag("Hero"))
                        {
                            heroesTargets.Add(mainTarget);
                        }
                        else
                        {
                            minionsTargets.Add(mainTarget);
                        }
                    }
                    if (minionsTargets.Count > 0)
                    {
                        mainTarget = minionsTargets[0];
                        minionsTargets.RemoveAt(0);
                        target = Target.Minion;
                        if (rangeIndicatorRenderer != null)
                        {
    						// Green while more minions are still queued, yellow once the chosen
    						// minion was the last; red marks a hero target and yellow no target.
    						rangeIndicatorRenderer.material.color = new Color32((byte)(minionsTargets.Count > 0 ? 0 : 255), 255, 0, 210);
                        }
                    }
                    else if (heroesTargets.Count > 0)
                    {
                        mainTarget = heroesTargets[0];
                        heroesTargets.RemoveAt(0);
                        target = Target.Hero;

                        if (rangeIndicatorRenderer != null)
                        {
                            rangeIndicatorRenderer.material.color = new Color32(255, 0, 0, 210);
                        }
                    }
                    else 
                    {
                        mainTarget = null;
                        target = Target.None;
                        if (rangeIndicatorRenderer != null)
                        {
                            rangeIndicatorRenderer.material.color = new Color32(255, 255, 0, 210);
                        }
                    }
                    m_targetingHero = mainTarget == InputController.instance.hero.transform;
				}
				else
				{
					if (rangeIndicatorRenderer != null)
					{
						// Without retargeting, the colour is rebuilt from the remembered Target
						// kind, so the green/yellow switch follows minions joining the queue.
						switch (target)
						{
							case Target.None: { rangeIndicatorRenderer.material.color = new Color32(255, 255, 0, 210); break; }
							case Target.Minion: { rangeIndicatorRenderer.material.color = new Color32((byte)(minionsTargets.Count > 0 ? 0 : 255), 255, 0, 210); break; }
							case Target.Hero: { rangeIndicatorRenderer.material.color = new Color32(255, 0, 0, 210); break; }
						}
					}
				}
            }

            // A set heroAttackerTarget takes precedence; mainTarget is shot at only while it is
            // null.
            if (heroAttackerTarget == null)
            {
                if (mainTarget != null && shootTimer >= shootingInterval && mainTarget)
                {
                    //Wait shooting interval.
                    //Is not Hero Attacker, so check if Hero Attacker appears
                    //Shoot!
                    if (mainTarget.GetComponent<AttributesController>().isInvisible)
                    {
                        // An invisible target goes back into its queue and the step ends early,
                        // which also skips the timer increments at the bottom.
                        if (mainTarget.tag == "Hero")
                        {
                            heroesTargets.Add(mainTarget);
                        }
                        else
                        {
                            minionsTargets.Add(mainTarget);
                        }

                        mainTarget = null;
                        return;
                    }

                    // The pooled projectile at shootIndex is activated before Shoot and
                    // deactivated again if Shoot returns false. It fires from Shooter when one is
                    // assigned, otherwise from the tower.
                    lstAmmunition[shootIndex].gameObject.SetActive(true);
                    if (Shooter != null)
                    {
                        hasShot = lstAmmunition[shootIndex].Shoot(Shooter.position, mainTarget, damage);
                    }
                    else
                    {
                        hasShot = lstAmmunition[shootIndex].Shoot(transform.position, mainTarget, damage);
                    }

                    if (hasShot)
                    {
						if (attackSound != null) AudioManager.instance.Play(attackSound);
						shootTimer = 0f;
                        radial.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
                        radial.GetComponent<Animation>().Play();
                        // Round-robin through the pool: with 10 projectiles, index 9 wraps to 0. A
                        // failed shot leaves the index unchanged.
                        shootIndex++;
                        if (shootIndex >= lstAmmunition.Count)
                        {
                            shootIndex = 0;
                        }
                    }
                    else
                    {
                        lstAmmunition[shootIndex].gameObject.SetActive(false);
                    } // else target of mainTarget is dead.
                }
                
            }
			else
				//Choose Hero Attacker
				if (shootTimer >= shootingInterval)
				{
					// Same firing sequence for heroAttackerTarget, except that an invisible
					// attacker is forgotten rather than queued.
					if (heroAttackerTarget.GetComponent<AttributesController>().isInvisible)
                    {
						heroAttackerTarget = null;
						return;
					}

					lstAmmunition[shootIndex].gameObject.SetActive(true);
					if (Shooter != null)
					{
						hasShot = lstAmmunition[shootIndex].Shoot(Shooter.position, heroAttackerTarget, damage);
					}
					else
					{
						hasShot = lstAmmunition[shootIndex].Shoot(transform.position, heroAttackerTarget, damage);
					}

					if (hasShot)
					{
						if (attackSound != null) AudioManager.instance.Play(attackSound);
						shootTimer = 0f;
                        radial.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
                        radial.GetComponent<Animation>().Play();
                        shootIndex++;
                        if (shootIndex >= lstAmmunition.Count)
                        {
                            shootIndex = 0;
                        }
                    }
                    else
                    {
                        lstAmmunition[shootIndex].gameObject.SetActive(false);
                    } // else target of mainTarget is dead.
                }

            // shootTimer stops growing at the interval, so a ready tower fires on the first step
            // with a target; with 0.5 s and 0.02 s steps, that is at most one shot per 25 steps.
            if (shootTimer < shootingInterval)
                shootTimer += Time.fixedDeltaTime;
            
            checkoutTimer += Time.fixedDeltaTime;
        }
    }

	private void LateUpdate()
	{
		if (!lateUpdate)
		{
			lateUpdate = true;
			// Reported only when a PosTutorialManager singleton exists.
			if (Singleton<PosTutorialManager>.hasInstance) Singleton<PosTutorialManager>.instance.TowerTargeted(targetingHero);
		}
	}

    /// <summary>
    /// Unless isUndestructible, it stops targeting, hides the indicator and health bar, and shakes
    /// the main camera. It then hides the static renderers, shows and plays the destruction model,
    /// disables the collider and footprints, and moves the parent onto the Morto layer.
    /// </summary>
    void DestroyTower()
    {
		if (!isUndestructible)
		{
	    	if (destroyTower != null)
	        {
				AudioManager.instance.Play(destroyTower);
	        }
			bActive = false;
	        if (rangeIndicatorRenderer != null)
	            rangeIndicatorRenderer.enabled = false;
	        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", 0.5, "time", 0.5f));
	        healthBar = transform.parent.GetComponent<HealthManager>().healthBar.gameObject;
	        Transform[] healthBarT = healthBar.transform.GetComponentsInChildren<Transform>();
	        for (int i = 0; i < healthBarT.Length; i++)
	        {
	            healthBarT[i].gameObject.SetActive(false);
	        }
	        
	        Renderer[] towerStaticT = towerStatic.transform.GetComponentsInChildren<Renderer>();
	        for (int i = 0; i < towerStaticT.Length; i++)
	        {
	            towerStaticT[i].enabled = false;
	        }

	        Renderer[] towerAnimT = towerAnim.GetComponentsInChildren<Renderer>();
	        for (int i = 0; i < towerAnimT.Length; i++)
	        {
	            towerAnimT[i].enabled = true;
	        }

	        Animation[] towerAnimA = towerAnim.GetComponentsInChildren<Animation>();
	        for (int i = 0; i < towerAnimA.Length; i++)
	        {
	            towerAnimA[i].Play();
	        }
	        
	        m_collider.enabled = false;
	        towerAnim.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
	        transform.parent.gameObject.layer = mortoLayer;
	        FootprintComponent[] fpC = transform.parent.GetComponentsInChildren<FootprintComponent>();
	        foreach (FootprintComponent f in fpC)
	        {
	            f.enabled = false;
            }
        }

        // This part runs even for an undestructible tower; only red-side towers notify the
        // tutorial.
        if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL && myLayer == LayerMask.NameToLayer("TriggerRed"))
        {
            TutorialManager.instance.OnTowerDestroyed();
        }
        m_targetingHero = false;
    }

    /// <summary>
    /// Hides the destruction-model renderers that DestroyTower turned on.
    /// </summary>
    void Finish()
    {
        Renderer[] towerAnimT = towerAnim.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < towerAnimT.Length; i++)
        {
            towerAnimT[i].enabled = false;
        }
    }

	/// <summary>
	/// Kept between checks so the indicator colour can be refreshed without retargeting.
	/// </summary>
	private enum Target
	{
		None,
		Minion,
		Hero
	}
}
