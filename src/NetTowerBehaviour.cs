/*
 * Drives a tower's targeting and shooting from its trigger sphere. OnTriggerEnter and
 * OnTriggerExit keep queues of enemy minions and heroes in range. On the server, FixedUpdate picks
 * mainTarget from those queues at a fixed interval and fires pooled NetAmmunition at it.
 * DestroyTower makes the tower inert and swaps its static model for the animated one.
 * AwakeCharacter must run before the first shot, since it sets up the ammunition pool, enemy
 * layer, damage and range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NetTowerBehaviour : MonoBehaviour
{
    public List<Transform> minionsTargets = new List<Transform>();
    public List<Transform> heroesTargets = new List<Transform>();
    public Transform mainTarget;

    /// <summary>
    /// Takes precedence over mainTarget when the tower picks what to shoot.
    /// </summary>
    private Transform heroAttackerTarget;
    public List<NetAmmunition> lstAmmunition = new List<NetAmmunition>();
    public int totalAmmunition = 10;
    public float targetCheckoutInterval = 0.5f;
    public float shootingInterval = 0.5f;
    public int myLayer;
    public Transform Shooter;
    private bool bActive = true;
    public float damage;

    private float checkoutTimer;
    private float shootTimer;
    /// <summary>
    /// Round-robin index into lstAmmunition for the next shot.
    /// </summary>
    private int shootIndex;
    private float maxRange;
    private int enemyLayer, otherLayer, mortoLayer;
    public GameObject radial;
    public GameObject towerStatic;
    public GameObject towerAnim;
    public GameObject healthBar;
    private AudioSource attackSound;
    private AudioSource destroyTower;
    public bool isUndestructible;
    private int matchIndex = -2;
    private bool hasShot;

    /// <summary>
    /// A tower on layer TriggerBlue targets RedSide, and a tower on any other layer targets
    /// BlueSide. damage holds the negated damage of the parent's NetAttributesController and is
    /// passed to each shot unchanged.
    /// </summary>
    private void AwakeCharacter()
    {
        myLayer = gameObject.layer;
        if (LayerMask.LayerToName(myLayer) == "TriggerBlue")
        {
            enemyLayer = LayerMask.NameToLayer("RedSide");
        }
        else
        {
            enemyLayer = LayerMask.NameToLayer("BlueSide");
        }

        mortoLayer = LayerMask.NameToLayer("Morto");

        shootTimer = shootingInterval;
        damage = -transform.parent.GetComponent<NetAttributesController>().damage;
        // With one entry assigned and totalAmmunition 10, the loop adds 9 clones of that entry,
        // and slot 0 is then replaced by a tenth clone. The pool ends up with 10 inactive clones
        // parked at 5000, 5000, 5000 and no longer references the object first assigned.
        if (lstAmmunition.Count > 0)
        {
            for (int i = 1; i < totalAmmunition; i++)
            {
                GameObject newAmmo = Instantiate(lstAmmunition[0].gameObject, new Vector3(5000, 5000, 5000), Quaternion.identity);
                newAmmo.SetActive(false);
                lstAmmunition.Add(newAmmo.GetComponent<NetAmmunition>());
            }
            GameObject replacementAmmo = Instantiate(lstAmmunition[0].gameObject, new Vector3(5000, 5000, 5000), Quaternion.identity);
            replacementAmmo.SetActive(false);
            lstAmmunition[0] = replacementAmmo.GetComponent<NetAmmunition>();
        }
        // Range is the collider's radius as set, without the transform's scale.
        maxRange = GetComponent<SphereCollider>().radius;

        attackSound = GetComponent<AudioSource>();

        if (attackSound != null)
        {
            attackSound.dopplerLevel = 1.0f;
            attackSound.minDistance = 3.0f;
            attackSound.maxDistance = 22.0f;
        }

        if (towerAnim != null)
        {
            destroyTower = towerAnim.GetComponent<AudioSource>();
        }

        if (destroyTower != null)
        {
            destroyTower.dopplerLevel = 1.0f;
            destroyTower.minDistance = 3.0f;
            destroyTower.maxDistance = 22.0f;
        }
    }
    private void FixedUpdate()
    {
        // Targets are picked and shots fired on the game server, which computes the damage.
        if (bActive && uLink.Network.isServer)
        {
            // Targets are re-evaluated every targetCheckoutInterval seconds, 0.5 by default,
            // counted in fixed steps.
            if (checkoutTimer >= targetCheckoutInterval)
            {
                checkoutTimer = 0f;
                // Minions outrank heroes: the current target goes back to its list and the first minion is taken.
                if (mainTarget == null || mainTarget.gameObject.layer == mortoLayer || Vector3.Distance(mainTarget.position, transform.position) > maxRange || minionsTargets.Count > 0)
                {
                    // A living target that is still current or out of range goes to the back of
                    // its queue. Any queued minion forces a new pick, so with minion A current and
                    // minion B queued, each checkout swaps them. A target on the Morto layer is
                    // not requeued.
                    if (mainTarget != null && mainTarget.gameObject.layer != mortoLayer)
                    {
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
                    }
                    else if (heroesTargets.Count > 0)
                    {
                        mainTarget = heroesTargets[0];
                        heroesTargets.RemoveAt(0);
                    }
                    else
                    {
                        mainTarget = null;
                    }
                }
            }

            Transform shotTarget = heroAttackerTarget != null ? heroAttackerTarget : mainTarget;
            if (shotTarget != null && shootTimer >= shootingInterval)
            {
                // An invisible target is dropped without a shot, and the step returns before the timers advance.
                if (shotTarget.GetComponent<NetAttributesController>().isInvisible)
                {
                    if (shotTarget == heroAttackerTarget)
                    {
                        heroAttackerTarget = null;
                    }
                    else
                    {
                        if (mainTarget.tag == "Hero")
                        {
                            heroesTargets.Add(mainTarget);
                        }
                        else
                        {
                            minionsTargets.Add(mainTarget);
                        }
                        mainTarget = null;
                    }
                    return;
                }

                // The pooled round is activated before Shoot. If Shoot returns false, the round is
                // deactivated again and shootIndex stays the same; since shootTimer was not reset,
                // the same round is tried on the next step.
                lstAmmunition[shootIndex].gameObject.SetActive(true);
                hasShot = lstAmmunition[shootIndex].Shoot(Shooter != null ? Shooter.position : transform.position, shotTarget, damage, matchIndex);
                if (hasShot)
                {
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
                }
            }

            // shootTimer stops growing once it reaches shootingInterval, so a tower that has been
            // idle fires as soon as a target appears.
            if (shootTimer < shootingInterval)
            {
                shootTimer += Time.fixedDeltaTime;
            }
            checkoutTimer += Time.fixedDeltaTime;
        }
    }
    /// <summary>
    /// Queues only colliders on enemyLayer that carry a NetAttributesController, which
    /// FixedUpdate's invisibility check relies on. Hero-tagged colliders go to heroesTargets and
    /// all others to minionsTargets.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (!enabled)
        {
            return;
        }
        otherLayer = col.gameObject.layer;
        if (bActive && otherLayer == enemyLayer && col.GetComponent<NetAttributesController>() != null)
        {
            if (col.gameObject.tag == "Hero")
            {
                heroesTargets.Add(col.transform);
            }
            else
            {
                minionsTargets.Add(col.transform);
            }
        }
    }
    /// <summary>
    /// Clears the leaving collider from mainTarget, both queues and heroAttackerTarget, so
    /// FixedUpdate no longer picks or shoots it.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (!enabled)
        {
            return;
        }
        if (bActive)
        {
            if (mainTarget == col.transform)
            {
                mainTarget = null;
            }

            if (heroesTargets.Contains(col.transform))
            {
                heroesTargets.Remove(col.transform);
            }

            if (minionsTargets.Contains(col.transform))
            {
                minionsTargets.Remove(col.transform);
            }
            if (heroAttackerTarget == col.transform)
            {
                heroAttackerTarget = null;
            }
        }
    }

    /// <summary>
    /// Does nothing for an undestructible tower. Otherwise, bActive false stops targeting, shooting
    /// and trigger queueing, and the camera shakes by 0.5 on y for 0.5 seconds. The health bar and
    /// minimap plane are hidden, and the parent moves to the Morto layer.
    /// </summary>
    private void DestroyTower()
    {
        if (!isUndestructible)
        {
            if (destroyTower != null)
            {
                AudioManager.instance.Play(destroyTower);
            }
            bActive = false;
            iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", 0.5, "time", 0.5f));

            healthBar = transform.parent.GetComponent<NetHealthManager>().healthBar.gameObject;
            // GetComponentsInChildren includes the health bar root, so the root is deactivated
            // along with every child that was active.
            foreach (Transform item in healthBar.transform.GetComponentsInChildren<Transform>())
            {
                item.gameObject.SetActive(false);
            }

            foreach (Renderer rd in towerStatic.transform.GetComponentsInChildren<Renderer>()) { rd.enabled = false; }
            foreach (Renderer rd in towerAnim.GetComponentsInChildren<Renderer>()) { rd.enabled = true; }
            foreach (Animation anim in towerAnim.GetComponentsInChildren<Animation>()) { anim.Play(); }
            towerAnim.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);

            transform.parent.gameObject.layer = mortoLayer;
            foreach (FootprintComponent fp in transform.parent.GetComponentsInChildren<FootprintComponent>()) { fp.enabled = false; }
            transform.parent.Find("plane_minimap").GetComponent<Renderer>().enabled = false;
        }
    }

    /// <summary>
    /// Hides the animated model; after DestroyTower, this leaves neither tower model rendered.
    /// </summary>
    private void Finish()
    {
        foreach (Renderer rd in towerAnim.GetComponentsInChildren<Renderer>()) { rd.enabled = false; }
    }
}
