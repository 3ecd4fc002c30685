/*
 * Holds networked animation state and attack timing settings for a character. On Start it caches
 * its NetAttributesController and the Animation component found on the animador object.
 */
using UnityEngine;
using System;
public class NetAnimation : MonoBehaviour {

    public byte state;
    public byte oldState;
    public Vector3 oldPosition;

    /// <summary>
    /// ANIMATION_IDLE has no initializer, so it takes the byte default of 0, which makes the state
    /// codes run 0 through 5 in order.
    /// </summary>
    byte ANIMATION_IDLE;
    byte ANIMATION_RUN = 1;
    byte ANIMATION_ATTACK = 2;
    byte ANIMATION_DEATH = 3;
    byte ANIMATION_SKILL = 4;
    byte ANIMATION_STUN = 5;
    public GameObject animador;
    public Vector3 forceVector;
    public bool isRanged;
    private bool projectileStarted;
    private float cooldownTimer;
    private float cooldownReset;
    private float projectileStart;
    private float projectileDelay = 0.4f;
    public string attack1 = "attack1";
    public string attack2 = "attack2";
    public float projectileTime1 = 0.57f;
    public float projectileTime2 = 0.57f;
    private int shootIndex;
    private GameObject targetOpponent;
    private NetAttributesController _attributes;
    private float timeToNextAttack;
    private bool didShot;
    PlayMakerFSM behavior;
    private UnityEngine.Animation animation;


    void Start()
    {

        string owner = gameObject.name;
        cooldownReset = 1f;
        projectileStart = .57f;
        _attributes = GetComponent<NetAttributesController>();
        // animador must be assigned in the inspector, or Start throws here before the Animation is
        // cached.
        animation = animador.GetComponent<UnityEngine.Animation>();
    }

    int DoRandom()
    {
        // The integer overload of Range excludes its upper bound, so this returns only 0 or 1.
        return UnityEngine.Random.Range(0, 2);
    }
    void Update()
    {

    }
}
