/*
 * Turns a player's touch or skill-joystick release, or an AI hero's preset choice, into the point,
 * direction or opponent a skill is cast at, then places and moves the skill's root transform to
 * match. While canUseSkill is set, Update sends each frame to SetLocationTarget, SetRotationTarget
 * or SetOpponentTarget according to positionType, and skips any frame whose touch lands on a
 * GUI-layer object. Each of these either fails the skill, or commits it by writing currentSkill
 * and indexSkill into the hero's PlayMaker FSM and sending FinishAnticipation. For touch input and
 * items beyond skillRange, it instead parks the FSM "target" object at the point and sends
 * OutOfSkillRange, and FixedUpdate later sends OnSkillRange once the hero is close enough. Start
 * must run before Update, and SetPositionType and SetTargets must be called before input is
 * enabled, because the routing reads the type and the hero.
 */
using System.Collections.Generic;
using UnityEngine;
using Melmera;
using HutongGames.PlayMaker;
using UnityEngine.Serialization;

public class SkillPosition : MonoBehaviour
{
    /// <summary>
    /// Hero object given by SetTargets; the target methods read its isPlayer flag and side layer
    /// from it, while movement and facing go through skill.hero.
    /// </summary>
    private GameObject hero;
    /// <summary>
    /// FSM-owned "target" object placed at an out-of-range point or opponent; FixedUpdate measures
    /// the hero's distance to it.
    /// </summary>
    private GameObject target;
    /// <summary>
    /// Gates the per-frame target routing in Update; a resolved or failed cast clears it, although
    /// several paths clear it only for non-item skills.
    /// </summary>
    private bool canUseSkill = false;
    private Skill.typePosition positionType;
    /// <summary>
    /// Camera found by the name "GUICamera"; its ray under the touch decides whether the touch is
    /// on the HUD rather than the world.
    /// </summary>
    private Camera cameraGUI;
    private Skill skill;
    /// <summary>
    /// Last resolved cast point. SetPositions places or aims the root with it, and the AI branches
    /// read whatever has already been written to this public field.
    /// </summary>
    public Vector3 tmpLocation;
    /// <summary>
    /// The skill object's own parent, cached in Start; every placement, follow and wave moves this
    /// transform, not this component's object.
    /// </summary>
    public Transform myParent;
    /// <summary>
    /// Opponent that the root sticks to while isParent is set; Update drops it as soon as its FSM
    /// isValid flag reads false.
    /// </summary>
    public GameObject parent;
    public bool isParent = false;
    /// <summary>
    /// Set while the hero walks toward an out-of-range point or opponent; a new touch start fails
    /// the skill, and arrival in FixedUpdate clears it.
    /// </summary>
    private bool isOutOfRange = false;
    private float distance;
    public GameObject myOpponent;
    /// <summary>
    /// Shared scratch distance, used both by the nearest-opponent search and by the arrival check
    /// in FixedUpdate.
    /// </summary>
    private float tmpDist;
    /// <summary>
    /// Layer indices resolved once in Start; the enemy side is chosen by putting the other side's
    /// index into tmpLayer.
    /// </summary>
    private int blueSideLayer, redSideLayer, obstaculoLayer, guiLayer, tmpLayer;
    private Collider[] objectsAroundMe;
    private RaycastHit hit;
    private Ray ray, rayHUD;

    /// <summary>
    /// PlayMaker variable and event names shared with the hero's FSM; they must match the FSM
    /// exactly, or the lookups and events reach nothing.
    /// </summary>
    private const string CURRENT_SKILL = "currentSkill", FINISH_ANTICIPATION = "FinishAnticipation", IS_VALID = "isValid";
    /// <summary>
    /// isWaveMoving drives the wave motion in Update; updatePosition is set only by the HeroStay
    /// branch of SetHeroPosition and pins the root to the hero every frame.
    /// </summary>
    public bool isWaveMoving = false, updatePosition = false;
    private InputController m_input;
    /// <summary>
    /// Live FsmBool reference, read in Update while a parent is followed. It comes from the
    /// opponent's FSM when chasing and from the hero's own FSM for HeroStay.
    /// </summary>
    private FsmBool isValid;
    /// <summary>
    /// Seconds the straight wave has travelled; it is reset when it exceeds waveDuration, in
    /// StopWave, and by the wave cases of SetPositions.
    /// </summary>
    float waveTimer;

    public void SetCanUseSkill(bool canUse)
    {
        // Enabling this starts the target routing in Update on the next frame.
        canUseSkill = canUse;
    }

    void Start()
    {
        // Assumes the object has a parent carrying the Skill component; both are read without a
        // null check.
        myParent = this.transform.parent;
        skill = this.transform.parent.GetComponent<Skill>();
        if (GameObject.Find("GUICamera") != null)
        {
            cameraGUI = GameObject.Find("GUICamera").GetComponent<Camera>();
        }
        blueSideLayer = LayerMask.NameToLayer("BlueSide");
        redSideLayer = LayerMask.NameToLayer("RedSide");
        obstaculoLayer = LayerMask.NameToLayer("Obstaculo");
        guiLayer = LayerMask.NameToLayer("GUI");
        // Cached once, so the InputController instance must already exist when Start runs.
        m_input = InputController.instance;
    }

    void Update()
    {
        // Runs before the parent-follow step, so a followed parent's position overrides this one
        // in the same frame.
        if (updatePosition)
            myParent.transform.position = skill.hero.transform.position;

        //Parent
        if (isParent && parent != null)
        {
            // WaveOpponent homes in on the opponent only while the wave is running. Each frame it
            // turns toward the opponent and steps waveSpeed * smoothDeltaTime along its facing,
            // and it snaps onto the opponent once within waveMinDistance. For example, waveSpeed
            // 10 at 0.02 s per frame moves 0.2 units per frame.
            if (positionType == Skill.typePosition.WaveOpponent)
            {
                if (isWaveMoving)
                {
                    if (Vector3.Distance(myParent.position, parent.transform.position) <= skill.waveMinDistance)
                    {
                        myParent.position = parent.transform.position;
                        isWaveMoving = false;
                    }
                    else
                    {
                        myParent.LookAt(parent.transform);
                        myParent.Translate(myParent.forward * (skill.waveSpeed * Time.smoothDeltaTime), Space.World);
                    }
                }
            }
            else
            {
                // Any other parented type just sticks to the opponent every frame.
                myParent.position = parent.transform.position;
            }

            // Dropping the parent makes the next frame take the branch below, which also stops any
            // wave.
            if (!isValid.Value)
                parent = null;
        }
        else if (isParent && parent == null)
        {
            isWaveMoving = false;
        }

        //Wave
        if (isWaveMoving)
        {
            // Straight waves travel along the facing that SetPositions gave the root. For example,
            // with waveDuration 1.5 at about 60 frames per second, the wave stops after roughly 90
            // frames and the timer resets.
            if (positionType == Skill.typePosition.WaveRotation || positionType == Skill.typePosition.WaveLocal)
            {
                myParent.Translate(myParent.forward * (skill.waveSpeed * Time.smoothDeltaTime), Space.World);
                waveTimer += Time.deltaTime;
                if (waveTimer > skill.waveDuration)
                {
                    isWaveMoving = false;
                    waveTimer = 0;
                }
            }
            else if (!isParent)
                isWaveMoving = false;
        }
        // The GUI ray is 10 units long and uses skillMask. If its first hit is on the GUI layer,
        // Update returns early, so that frame also skips the out-of-range cancellation below.
        if (canUseSkill)
        {
            if (positionType == Skill.typePosition.Local || positionType == Skill.typePosition.WaveLocal)
            {
                rayHUD = cameraGUI.ScreenPointToRay(m_input.TouchPosition());
                if (Physics.Raycast(rayHUD, out hit, 10, m_input.skillMask))
                {
                    if (hit.transform.gameObject.layer == guiLayer)
                    {
                        return;
                    }
                }
                SetLocationTarget();
            }
            else if (positionType == Skill.typePosition.Rotation || positionType == Skill.typePosition.WaveRotation)
            {
                rayHUD = cameraGUI.ScreenPointToRay(m_input.TouchPosition());
                if (Physics.Raycast(rayHUD, out hit, 10, m_input.skillMask))
                {
                    if (hit.transform.gameObject.layer == guiLayer)
                    {
                        return;
                    }
                }
                SetRotationTarget();
            }
            else if (positionType == Skill.typePosition.Opponent || positionType == Skill.typePosition.WaveOpponent)
            {
                rayHUD = cameraGUI.ScreenPointToRay(m_input.TouchPosition());
                if (Physics.Raycast(rayHUD, out hit, 10, m_input.skillMask))
                {
                    if (hit.transform.gameObject.layer == guiLayer)
                    {
                        return;
                    }
                }
                SetOpponentTarget();
            }
        }
        // A fresh touch while walking toward an out-of-range target cancels the cast.
        if (isOutOfRange)
        {
            if (m_input.TouchStart())
            {
                skill.FailSKill();
                isOutOfRange = false;
            }
        }
    }
    /// <summary>
    /// Arrival is checked on the physics step, with the same skillRange that triggered the walk.
    /// </summary>
    void FixedUpdate()
    {
        if (isOutOfRange)
        {
            // When chasing an opponent, the FSM target object is moved onto the opponent every
            // step, so a moving opponent is still tracked.
            if (positionType == Skill.typePosition.Opponent || positionType == Skill.typePosition.WaveOpponent)
            {
                if (myOpponent != null && target != null)
                {
                    tmpLocation = myOpponent.transform.position;
                    target.transform.position = tmpLocation;
                }
            }
            if (target != null)
            {
                tmpDist = Vector3.Distance(skill.hero.transform.position, target.transform.position);
            }
            else
                return;

            // Arrival is only detected here for touch input and items.
            if (!m_input.joystickInput || skill.isItem)
            {
                // For example, with skillRange 6 and the hero 5.8 units from the target,
                // OnSkillRange is sent, the chase ends and the range feedback is hidden.
                if (tmpDist <= skill.skillRange)
                {
                    skill.heroAttributes.behavior.Fsm.Event("OnSkillRange");
                    isOutOfRange = false;
                    skill.HideFeedback();
                }
            }
        }
    }

    /// <summary>
    /// Clears the target, the input gate and the parent follow; wave motion, updatePosition and
    /// isOutOfRange are left unchanged, and StopWave clears the wave separately.
    /// </summary>
    public void ResetScript()
    {
        target = null;
        canUseSkill = false;
        parent = null;
        isParent = false;
    }

    /// <summary>
    /// Hero-centred skills need no aiming and commit right away. HeroStay also pins the root to the
    /// hero through updatePosition and takes isValid from the hero's own FSM; other types do
    /// nothing here.
    /// </summary>
    public void SetHeroPosition()
    {
        if (positionType == Skill.typePosition.HeroLocal)
        {
            // Items keep canUseSkill set on this path.
            if (!skill.isItem)
                canUseSkill = false;
            skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = this.transform.parent.gameObject;
            skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
            skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
        }
        else if (positionType == Skill.typePosition.HeroStay)
        {
            updatePosition = true;
            canUseSkill = false;
            isValid = skill.heroAttributes.behavior.Fsm.GetFsmBool(IS_VALID);
            skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = this.transform.parent.gameObject;
            skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
            skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
        }
    }

    public void SetPositionType(Skill.typePosition _positionType)
    {
        positionType = _positionType;
    }

    public void SetTargets(GameObject _target, GameObject _hero)
    {
        target = _target;
        hero = _hero;
    }


    /// <summary>
    /// Only meaningful after SetPositions has placed and aimed the root, since Update moves it from
    /// wherever it stands.
    /// </summary>
    public void StartWave()
    {
        isWaveMoving = true;
    }

    public void StopWave()
    {
        isWaveMoving = false;
        waveTimer = 0;
    }

    /// <summary>
    /// Places the root once a target is resolved. The Opponent, WaveOpponent and HeroStay cases set
    /// isParent so that Update keeps following the parent.
    /// </summary>
    public void SetPositions()
    {
        switch (positionType)
        {
            case Skill.typePosition.Rotation:
                // Rotation and HeroStay return early when SetTargets gave no hero, leaving the
                // root where it was.
                if (hero == null)
                    return;
                myParent.position = skill.hero.transform.position;
                // Aims from the hero toward the resolved point; SetRotationTarget has already
                // flattened that point to y 0.
                myParent.LookAt(tmpLocation);
                break;
            case Skill.typePosition.Opponent:
                // Drops the root on the opponent; Update then keeps snapping it there while the
                // parent is valid.
                myParent.position = tmpLocation;
                isParent = true;
                break;
            case Skill.typePosition.HeroLocal:
                myParent.position = skill.hero.transform.position;
                break;
            case Skill.typePosition.HeroStay:
                if (hero == null)
                    return;
                myParent.position = skill.hero.transform.position;
                isParent = true;
                break;
            case Skill.typePosition.Local:
                myParent.position = tmpLocation;
                break;
            // Starts at the hero; after StartWave, Update homes it in on the parent opponent.
            case Skill.typePosition.WaveOpponent:
                myParent.position = skill.hero.transform.position;
                isParent = true;
                break;
            case Skill.typePosition.WaveRotation:
                myParent.position = skill.hero.transform.position;
                myParent.LookAt(tmpLocation);
                // Straight waves start from the hero, aimed at the point, with a fresh timer.
                waveTimer = 0;
                break;
            case Skill.typePosition.WaveLocal:
                myParent.position = skill.hero.transform.position;
                myParent.LookAt(tmpLocation);
                waveTimer = 0;
                break;
        }
    }

    /// <summary>
    /// Resolves a ground point for Local and WaveLocal skills. The player path commits when the
    /// point is in range, walks the hero there when not, and fails on cancel, on no auto-target or
    /// on an obstacle near the point. The AI path commits at once using the preset tmpLocation.
    /// </summary>
    void SetLocationTarget()
    {
        if (positionType == Skill.typePosition.Local || positionType == Skill.typePosition.WaveLocal)
        {
            if (hero.GetComponent<AttributesController>().isPlayer)
            {
                // Parsed as (joystick and not item) ? curSkillReleased : (TouchEnd and no GUI
                // object touched). Joystick skills fire on stick release, while touch and items
                // fire on touch end over the world.
                if (m_input.joystickInput && !skill.isItem ? m_input.curSkillReleased : m_input.TouchEnd() && m_input.touchingGUIGO == null)
                {
                    if (m_input.joystickInput && !skill.isItem)
                    {
                        // Releasing over the cancel area aborts the skill.
                        if (m_input.hoveringCancel)
                        {
                            if (!skill.isItem)
                                canUseSkill = false;
                            skill.FailSKill();
                            return;
                        }
                        else if (m_input.curSkillJoystickTaped)
                        {
                            // The enemy is the red side unless the hero is on the red layer; a
                            // hero on any other layer is treated as blue.
                            if (hero.layer == redSideLayer)
                            {
                                tmpLayer = blueSideLayer;
                            }
                            else
                            {
                                tmpLayer = redSideLayer;
                            }
                            GameObject autoTarget = GetAutoTarget(tmpLayer);

                            if (autoTarget == null)
                            {
                                if (!skill.isItem)
                                    canUseSkill = false;
                                skill.FailSKill();
                                return;
                            }

                            // A tap aims at the auto-target: the ray starts 1 unit above it and
                            // points straight down.
                            ray = new Ray(autoTarget.transform.position + Vector3.up, Vector3.down);
                        }
                        else
                        {
                            // The stick vector is scaled by skillRange into an XZ offset from the
                            // hero. For example, stick (0.5, -1) with range 8 gives a ray origin
                            // at the hero plus (4, 1, -8), cast downward.
                            var joyInput = m_input.SkillJoystickPosition() * skill.skillRange;
                            ray = new Ray(hero.transform.position + new Vector3(joyInput.x, 1, joyInput.y), Vector3.down);
                        }
                    }
                    else
                        ray = Camera.main.ScreenPointToRay(m_input.TouchPosition());
                    if (DebugU.enabled)
                        Debug.DrawRay(ray.origin, ray.direction * 1000f, Color.red, 5);
                    if (Physics.Raycast(ray, out hit, 1000f, m_input.skillMask))
                    {
                        // Any collider on the obstacle layer within 0.5 units of the hit point
                        // fails the cast.
                        Collider[] objects = Physics.OverlapSphere(hit.point, 0.5f);
                        for (int i = 0, l = objects.Length; i < l; i++)
                        {
                            Collider obj = objects[i];
                            if (obj.gameObject.layer == LayerMask.NameToLayer("Obstaculo"))
                            {
                                if (!skill.isItem)
                                    canUseSkill = false;
                                skill.FailSKill();
                                return;
                            }
                        }
                        tmpLocation = hit.point;
                        // The hero turns toward the raw hit point, including its height.
                        skill.hero.transform.LookAt(tmpLocation);

                        // Only touch casts and items are range-checked here; joystick casts are
                        // placed by the stick offset above.
                        if (!m_input.joystickInput || skill.isItem)
                        {
                            // Out of range: the FSM "target" object is placed at the point and
                            // OutOfSkillRange is sent, so the hero walks there, and FixedUpdate
                            // later sends OnSkillRange.
                            if (Vector3.Distance(skill.hero.transform.position, hit.point) > skill.skillRange)
                            {
                                if (!skill.isItem)
                                    canUseSkill = false;
                                skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = this.transform.parent.gameObject;
                                skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
                                target = skill.heroAttributes.behavior.FsmVariables.GetFsmGameObject("target").Value;
                                target.transform.position = tmpLocation;
                                isOutOfRange = true;
                                skill.heroAttributes.behavior.Fsm.Event("OutOfSkillRange");
                                skill.SetDidFinishAnticipation(true);
                                return;
                            }
                        }

                        // A committed cast clears the gate for items too.
                        canUseSkill = false;

                        if (skill.isItem && Vector3.Distance(skill.hero.transform.position, hit.point) > skill.skillRange)
                        {
                            skill.FailSKill();
                            return;
                        }

                        // In range: the FSM learns which skill and index to run, and
                        // FinishAnticipation starts it.
                        skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = this.transform.parent.gameObject;
                        skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
                        skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
                        skill.SetDidFinishAnticipation(true);
                        skill.HideFeedback();
                    }
                }
            }
            else if (!hero.GetComponent<AttributesController>().isPlayer)
            {
                if (!skill.isItem)
                    canUseSkill = false;
                // AI casts use the preset point with its height forced to 0.
                tmpLocation = new Vector3(tmpLocation.x, 0, tmpLocation.z);
                skill.hero.transform.LookAt(tmpLocation);
                skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = this.transform.parent.gameObject;
                skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
                skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
                skill.SetDidFinishAnticipation(true);
            }
        }
    }

    /// <summary>
    /// Resolves an enemy for Opponent and WaveOpponent skills, by auto-target, by the lowest-health
    /// pick around a joystick point, or by the unit nearest a touch point. Dead, invisible and
    /// invincible picks are rejected. The result either commits with a parent follow or starts a
    /// chase, and the AI path takes the FSM "Opponent".
    /// </summary>
    void SetOpponentTarget()
    {
        if (positionType == Skill.typePosition.Opponent || positionType == Skill.typePosition.WaveOpponent)
        {
            if (hero.GetComponent<AttributesController>().isPlayer)
            {
                if (m_input.joystickInput && !skill.isItem ? m_input.curSkillReleased : m_input.TouchEnd() && m_input.touchingGUIGO == null)
                {
                    // Cleared first, so a pick from an earlier cast can never carry over.
                    myOpponent = null;
                    if (hero.layer == redSideLayer)
                    {
                        tmpLayer = blueSideLayer;
                    }
                    else
                    {
                        tmpLayer = redSideLayer;
                    }
                    if (m_input.joystickInput && !skill.isItem)
                    {
                        if (m_input.hoveringCancel)
                        {
                            if (!skill.isItem)
                                canUseSkill = false;
                            skill.FailSKill();
                            return;
                        }
                        else if (m_input.curSkillJoystickTaped)
                        {
                            // A joystick tap takes the auto-target; if none is found, the ray
                            // search below runs instead of failing.
                            myOpponent = GetAutoTarget(tmpLayer);
                        }
                    }

                    if (myOpponent == null)
                    {
                        if (m_input.joystickInput && !skill.isItem)
                        {
                            var joyInput = m_input.SkillJoystickPosition() * skill.skillRange;
                            ray = new Ray(hero.transform.position + new Vector3(joyInput.x, 1, joyInput.y), Vector3.down);
                        }
                        else
                            ray = Camera.main.ScreenPointToRay(m_input.TouchPosition());
                        // Large starting value so the first valid candidate always becomes the
                        // nearest.
                        distance = 100000;
                        if (Physics.Raycast(ray, out hit, 1000f, m_input.skillMask))
                        {
                            var objectsAroundMyOpponent = new List<Collider>();
                            // Joystick aim searches a wider sphere than a precise touch, 0.75
                            // against 0.315 units.
                            var radius = m_input.joystickInput && !skill.isItem ? 0.75f : 0.315f;
                            objectsAroundMe = Physics.OverlapSphere(hit.point, radius);
                            for (int i = 0, l = objectsAroundMe.Length; i < l; i++)
                            {
                                Collider obj = objectsAroundMe[i];

                                // Candidates must be on the enemy layer, carry
                                // AttributesController and have FSM isValid true. Joystick input
                                // collects them for PickTarget, while touch keeps the one nearest
                                // the hit point; for example, enemies at 0.1 and 0.3 units yield
                                // the 0.1 one.
                                if (obj.gameObject.layer == tmpLayer && obj.GetComponent<AttributesController>() != null)
                                    if (obj.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value)
                                    {
                                        if (m_input.joystickInput && !skill.isItem)
                                        {
                                            objectsAroundMyOpponent.Add(obj);
                                        }
                                        else
                                        {
                                            tmpDist = Vector3.Distance(hit.point, obj.transform.position);
                                            if (tmpDist < distance)
                                            {
                                                distance = tmpDist;
                                                myOpponent = obj.gameObject;
                                            }
                                        }
                                    }
                            }
                            if (m_input.joystickInput && !skill.isItem)
                            {
                                // Picks the lowest-health hero among the gathered candidates; if
                                // none qualifies, myOpponent stays null and the cast fails below.
                                var best = m_input.PickTarget(InputController.TargetPriority.HeroLowestHealth, objectsAroundMyOpponent, true);
                                if (best != null)
                                {
                                    myOpponent = best.gameObject;
                                }
                            }
                        }
                    }
                    // The "Morto" layer, invisibility and invincibility all make a pick invalid.
                    if (myOpponent != null)
                        if (myOpponent.layer == LayerMask.NameToLayer("Morto")
                            || myOpponent.GetComponent<AttributesController>().isInvisible
                            || myOpponent.GetComponent<AttributesController>().isInvincible)
                            myOpponent = null;

                    if (!skill.isItem)
                        canUseSkill = false;

                    // Failing here also ends any chase left from earlier.
                    if (myOpponent == null)
                    {
                        skill.FailSKill();
                        isOutOfRange = false;
                        return;
                    }
                    // The opponent is handed to the skill before the range check, so a chase keeps
                    // it as well.
                    skill.opponent = myOpponent;
                    if (!m_input.joystickInput || skill.isItem)
                    {
                        // Out of range: the root will follow the opponent through parent and
                        // isValid, the hero faces it, and FixedUpdate keeps the FSM target object
                        // on it until it is in range.
                        if (Vector3.Distance(myOpponent.transform.position, skill.hero.transform.position) > skill.skillRange)
                        {
                            skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = this.transform.parent.gameObject;
                            skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
                            skill.SetDidFinishAnticipation(true);
                            tmpLocation = myOpponent.transform.position;
                            parent = myOpponent;
                            isValid = parent.GetComponent<AttributesController>().behavior.Fsm.GetFsmBool(IS_VALID);

                            skill.hero.transform.LookAt(myOpponent.transform.position);

                            target = skill.heroAttributes.behavior.FsmVariables.GetFsmGameObject("target").Value;
                            isOutOfRange = true;
                            skill.heroAttributes.behavior.Fsm.Event("OutOfSkillRange");
                            return;
                        }
                    }

                    canUseSkill = false;

                    if (skill.isItem && Vector3.Distance(skill.hero.transform.position, hit.point) > skill.skillRange)
                    {
                        skill.FailSKill();
                        return;
                    }

                    // In range: commit through the FSM, then follow the opponent and face it.
                    skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = this.transform.parent.gameObject;
                    skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
                    skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
                    skill.SetDidFinishAnticipation(true);
                    tmpLocation = myOpponent.transform.position;
                    parent = myOpponent;
                    isValid = parent.GetComponent<AttributesController>().behavior.Fsm.GetFsmBool(IS_VALID);

                    skill.hero.transform.LookAt(myOpponent.transform.position);

                    skill.HideFeedback();
                }
            }
            else if (!hero.GetComponent<AttributesController>().isPlayer)
            {
                // The AI path accepts only an opponent on a side layer whose FSM isValid is true;
                // anything else fails the skill.
                myOpponent = skill.heroAttributes.behavior.FsmVariables.GetFsmGameObject("Opponent").Value;
                if (myOpponent != null)
                {
                    if (myOpponent.layer == LayerMask.NameToLayer("RedSide") || myOpponent.layer == LayerMask.NameToLayer("BlueSide"))
                    {
                        if (myOpponent.GetComponent<AttributesController>().behavior.Fsm.GetFsmBool(IS_VALID).Value)
                        {
                            if (!skill.isItem)
                                canUseSkill = false;

                            tmpLocation = myOpponent.transform.position;
                            skill.hero.transform.LookAt(tmpLocation);

                            parent = myOpponent;
                            isValid = parent.GetComponent<AttributesController>().behavior.Fsm.GetFsmBool(IS_VALID);

                            skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = this.transform.parent.gameObject;
                            skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
                            skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);

                            return;
                        }
                    }
                }
                skill.FailSKill();
            }
            else
            {
                Debug.Log("ERROR ON AI SKILL");
            }

        }
    }
    /// <summary>
    /// Resolves an aim direction for Rotation and WaveRotation. It uses the same input, cancel and
    /// auto-target rules as SetLocationTarget, without the obstacle check, and on commit it also
    /// enables the SkillTargets component on this object.
    /// </summary>
    void SetRotationTarget()
    {
        if (positionType == Skill.typePosition.Rotation || positionType == Skill.typePosition.WaveRotation)
        {
            if (hero.GetComponent<AttributesController>().isPlayer)
            {
                if (m_input.joystickInput && !skill.isItem ? m_input.curSkillReleased : m_input.TouchEnd() && m_input.touchingGUIGO == null)
                {
                    if (m_input.joystickInput && !skill.isItem)
                    {
                        if (m_input.hoveringCancel)
                        {
                            if (!skill.isItem)
                                canUseSkill = false;
                            skill.FailSKill();
                            return;
                        }
                        else if (m_input.curSkillJoystickTaped)
                        {
                            if (hero.layer == redSideLayer)
                            {
                                tmpLayer = blueSideLayer;
                            }
                            else
                            {
                                tmpLayer = redSideLayer;
                            }
                            GameObject autoTarget = GetAutoTarget(tmpLayer);
                            // Logs the auto-target result each time a tap resolves.
                            Debug.Log(autoTarget != null ? "auto target " + autoTarget.name : "auto target null");
                            if (autoTarget == null)
                            {
                                if (!skill.isItem)
                                    canUseSkill = false;
                                skill.FailSKill();
                                return;
                            }

                            ray = new Ray(autoTarget.transform.position + Vector3.up, Vector3.down);
                        }
                        else
                        {
                            var joyInput = m_input.SkillJoystickPosition() * skill.skillRange;
                            ray = new Ray(hero.transform.position + new Vector3(joyInput.x, 1, joyInput.y), Vector3.down);
                        }
                    }
                    else
                        ray = Camera.main.ScreenPointToRay(m_input.TouchPosition());
                    if (DebugU.enabled)
                        Debug.DrawRay(ray.origin, ray.direction * 1000f, Color.red, 5);
                    if (Physics.Raycast(ray, out hit, 1000f, m_input.skillMask))
                    {
                        tmpLocation = hit.point;
                        // The point is flattened to y 0 so the hero and the later SetPositions aim
                        // stay level.
                        tmpLocation = new Vector3(tmpLocation.x, 0, tmpLocation.z);
                        skill.hero.transform.LookAt(tmpLocation);

                        // Only range-limited waves apply the walk-into-range rule; unlimited ones
                        // fire at any distance.
                        if (skill.limitedWaveRange)
                        {
                            if (!m_input.joystickInput || skill.isItem)
                            {
                                if (Vector3.Distance(skill.hero.transform.position, hit.point) > skill.skillRange)
                                {
                                    if (!skill.isItem)
                                        canUseSkill = false;
                                    skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = this.transform.parent.gameObject;
                                    skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
                                    target = skill.heroAttributes.behavior.FsmVariables.GetFsmGameObject("target").Value;
                                    target.transform.position = tmpLocation;
                                    isOutOfRange = true;
                                    skill.heroAttributes.behavior.Fsm.Event("OutOfSkillRange");
                                    skill.SetDidFinishAnticipation(true);
                                    return;
                                }
                            }
                            canUseSkill = false;

                            if (skill.isItem && Vector3.Distance(skill.hero.transform.position, hit.point) > skill.skillRange)
                            {
                                skill.FailSKill();
                                return;
                            }

                            skill.SetDidFinishAnticipation(true);
                            // Turns on SkillTargets on the same object, so it can act for the cast
                            // being committed.
                            this.GetComponent<SkillTargets>().SetCanUseSkill(true);
                            skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = this.transform.parent.gameObject;
                            skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
                            skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
                            skill.HideFeedback();
                        }
                        else
                        {
                            // Unlimited waves keep the gate open for items.
                            if (!skill.isItem)
                                canUseSkill = false;
                            skill.SetDidFinishAnticipation(true);
                            this.GetComponent<SkillTargets>().SetCanUseSkill(true);
                            skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = this.transform.parent.gameObject;
                            skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
                            skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
                            skill.HideFeedback();
                        }
                    }
                }
            }
        }
        // A separate check from the player block above; it runs only for AI heroes and aims at the
        // preset tmpLocation.
        if (positionType == Skill.typePosition.Rotation || positionType == Skill.typePosition.WaveRotation)
        {
            if (!hero.GetComponent<AttributesController>().isPlayer)
            {
                if (!skill.isItem)
                    canUseSkill = false;
                tmpLocation = new Vector3(tmpLocation.x, 0, tmpLocation.z);
                skill.SetDidFinishAnticipation(true);
                skill.hero.transform.LookAt(tmpLocation);
                this.GetComponent<SkillTargets>().SetCanUseSkill(true);
                skill.heroAttributes.behavior.Fsm.GetFsmGameObject(CURRENT_SKILL).Value = this.transform.parent.gameObject;
                skill.heroAttributes.behavior.Fsm.GetFsmInt("indexSkill").Value = skill.indexSkill;
                skill.heroAttributes.behavior.Fsm.Event(FINISH_ANTICIPATION);
            }
        }
    }

    /// <summary>
    /// Returns the InputController's current opponent if its FSM isValid is true; that choice has
    /// no layer or range check. Otherwise it gathers valid units on the given layer within
    /// skillRange of the hero and lets PickTarget choose the lowest-health one, returning null when
    /// none qualifies.
    /// </summary>
    private GameObject GetAutoTarget(int layer)
    {
        if (m_input.myOpponent != null) {
            var myOpponentBehavior = m_input.myOpponent.GetComponent<AttributesController>().behavior;
            if (myOpponentBehavior.FsmVariables.GetFsmBool(IS_VALID).Value)
                return m_input.myOpponent;
        }

        var objectsAroundMyOpponent = new List<Collider>();
        // The search sphere is centred on the hero with radius skillRange, so only units the cast
        // could reach are candidates.
        objectsAroundMe = Physics.OverlapSphere(hero.transform.position, skill.skillRange);
        for (int i = 0, l = objectsAroundMe.Length; i < l; i++)
        {
            Collider obj = objectsAroundMe[i];
            if (obj.gameObject.layer == layer)
            {
                var attr = obj.GetComponent<AttributesController>();
                if (attr == null || !attr.behavior.FsmVariables.GetFsmBool(IS_VALID).Value) continue;

                objectsAroundMyOpponent.Add(obj);
            }
        }
        var best = InputController.instance.PickTarget(InputController.TargetPriority.HeroLowestHealth, objectsAroundMyOpponent, true);
        return best != null ? best.gameObject : null;
    }
}
