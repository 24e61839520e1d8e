/*
 * Drives the final boss as a state machine run once per frame from Update. It idles until it finds
 * the player, turns to face them, and once it faces them closely enough picks a push, close or far
 * attack by distance. PlayNewAnimation chooses clips for each state, and IsCurrentAnimPlaying,
 * with the clip reset at the top of Update, tells each state when a non-looping clip has run out.
 * Health from the vp_DamageHandler, game over in the Gamelogic passed through SetGamelogic, and
 * PauseAI can force the Dying or None states. After the die clip starts, a coroutine waits,
 * reports the win to the HUD and destroys the boss through its explosion.
 */
using UnityEngine;
using System.Collections;

public class FinalBossAI : MonoBehaviour
{
    //status
    public enumBossAIStatus status;
    /// <summary>
    /// None is the inactive state used by pausing and game over; Hit does nothing in Update.
    /// </summary>
    public enum enumBossAIStatus
    {
        None,
        Idle,
        FollowTarget,
        PushingAway,
        AttackingClose,
        AttackingFar,
        Hit,
        Dying,
    }

    //stats
    public float followRange = 50f;
    public float farAttackRange = 25f;
    public float nearAttackRange = 15f;
    public float pushAwayRange = 5f;

    public float damage = 0.1f;

    /// <summary>
    /// Seconds before the end of a close or far attack clip at which ground-stomp shaking begins.
    /// </summary>
    public float shakeTimeFromEnd = 0.75f;

    public int scoreValue = 5000;

    //references	
    public GameObject m_shield;

    public Explosion m_explosion;

    //private references
    private Gamelogic gamelogic;
    private vp_DamageHandler dHandler;
    private vp_FPController controller;

    //target
    public Transform target;
    public float targetDot = 0f;
    public float targetDistance;

    //attacking
    public bool isAttacking = false;
    /// <summary>
    /// Makes TargetHit deal damage at most once per attack; cleared when the attack ends or the AI
    /// unpauses.
    /// </summary>
    public bool damageDone = false;

    //timers
    private float attackTimer;

    /// <summary>
    /// Fixed time after which the current attack sends a GroundStomp each frame until attackTimer
    /// passes.
    /// </summary>
    private float shakeTimer;

    //animations
    public AnimationClip[] idleAnims;
    public AnimationClip[] pushingAnims;
    public AnimationClip[] attackCloseAnims;
    public AnimationClip[] attackFarAnims;
    public AnimationClip[] hitAnims;
    public AnimationClip[] dieAnims;
    /// <summary>
    /// Clip last started by PlayNewAnimation; Update clears it once a non-looping clip's length has
    /// elapsed, which makes IsCurrentAnimPlaying false and lets the state start a new clip.
    /// </summary>
    public AnimationClip currentAnim;
    public float currentAnimResetTimer;

    private bool m_isDead = false;

    void Start()
    {
        dHandler = transform.GetComponent<vp_DamageHandler>();
        status = enumBossAIStatus.Idle;
        PlayNewAnimation();
    }

    void Update()
    {
        // Only non-looping clips expire here; a looping clip stays current while its state lasts,
        // so it is not restarted every frame.
        if (currentAnim && animation[currentAnim.name].wrapMode != WrapMode.Loop && currentAnimResetTimer < Time.fixedTime)
        {
            currentAnim = null;
        }

        // Once the die clip has started, nothing runs beyond the clip reset above.
        if (m_isDead) return;

        // None is excluded, so a paused boss at zero health starts dying only after PauseAI(false)
        // moves it to Idle and the next frame runs this check.
        if (dHandler.m_CurrentHealth <= 0 && status != enumBossAIStatus.Dying && status != enumBossAIStatus.None)
        {
            status = enumBossAIStatus.Dying;
        }

        // Game over forces None and drops the target every frame unless the boss is already dying.
        if (gamelogic && gamelogic.status == Gamelogic.enumGamelogicStatus.GameOver && status != enumBossAIStatus.Dying)
        {
            status = enumBossAIStatus.None;
            target = null;

            if (!IsCurrentAnimPlaying())
            {
                PlayNewAnimation();
            }
        }

        switch (status)
        {
            case enumBossAIStatus.None:
                if (!IsCurrentAnimPlaying())
                {
                    if (dHandler.m_CurrentHealth > 0)
                    {
                        PlayNewAnimation();
                    }
                }

                ToggleShield(true);
                break;
            case enumBossAIStatus.Idle:
                if (!IsCurrentAnimPlaying())
                {
                    PlayNewAnimation();
                }

                if (target)
                {
                    targetDistance = Vector3.Distance(target.position, transform.position);

                    if (targetDistance < followRange)
                    {
                        status = enumBossAIStatus.FollowTarget;
                    }
                }
                else
                {
                    // While there is no target, FindTarget runs every frame and its result, null
                    // included, is broadcast to every component in the hierarchy that has a
                    // SetTarget method.
                    target = FindTarget();

                    transform.BroadcastMessage("SetTarget", target, SendMessageOptions.DontRequireReceiver);
                }

                ToggleShield(true);
                break;
            case enumBossAIStatus.FollowTarget:
                if (!IsCurrentAnimPlaying())
                {
                    PlayNewAnimation();
                }

                LookAtTarget(target);

                // Attacks are chosen only when this dot exceeds 0.995, about 5.7 degrees off the
                // target; beyond farAttackRange the boss just keeps following.
                targetDot = Vector3.Dot(transform.forward, (target.position - transform.position).normalized);

                if (targetDot > 0.995f)
                {
                    targetDistance = Vector3.Distance(target.position, transform.position);

                    if (targetDistance < pushAwayRange)
                    {
                        status = enumBossAIStatus.PushingAway;
                    }
                    else if (targetDistance < nearAttackRange)
                    {
                        status = enumBossAIStatus.AttackingClose;
                    }
                    else if (targetDistance < farAttackRange)
                    {
                        status = enumBossAIStatus.AttackingFar;
                    }
                }

                ToggleShield(true);
                break;
            case enumBossAIStatus.PushingAway:
                if (!isAttacking)
                {
                    isAttacking = true;
                    PlayNewAnimation();

                    // The attack lasts exactly the length of the clip PlayNewAnimation just made
                    // current, counted from the fixed time it started.
                    attackTimer = Time.fixedTime + currentAnim.length;

                    controller = target.GetComponent<vp_FPController>();
                    if (controller)
                    {
                        Vector3 attackDir = (target.position - transform.position).normalized;
                        // Pushes the player's controller along the direction from the boss to the
                        // player.
                        controller.AddForce(attackDir * 0.35f);
                    }
                }
                else
                {
                    if (attackTimer < Time.fixedTime)
                    {
                        status = enumBossAIStatus.FollowTarget;
                        isAttacking = false;
                        damageDone = false;
                    }
                }

                ToggleShield(true);
                break;
            case enumBossAIStatus.AttackingClose:
                if (!isAttacking)
                {
                    isAttacking = true;
                    PlayNewAnimation();

                    attackTimer = Time.fixedTime + currentAnim.length;
                    // With a 2 second clip and shakeTimeFromEnd 0.75, shaking starts 1.25 seconds
                    // in and runs for the last 0.75 seconds.
                    shakeTimer = Time.fixedTime + currentAnim.length - shakeTimeFromEnd;
                }
                else
                {
                    if (shakeTimer < Time.fixedTime)
                    {
                        // Sent every frame of that window, not once.
                        target.GetComponent<vp_FPPlayerEventHandler>().GroundStomp.Send(0.1f);
                    }

                    if (attackTimer < Time.fixedTime)
                    {
                        status = enumBossAIStatus.FollowTarget;
                        isAttacking = false;
                        damageDone = false;
                    }
                }

                // The shield stays off for the whole attack and comes back on when following
                // resumes.
                ToggleShield(false);
                break;
            case enumBossAIStatus.AttackingFar:
                if (!isAttacking)
                {
                    isAttacking = true;
                    PlayNewAnimation();

                    attackTimer = Time.fixedTime + currentAnim.length;
                    shakeTimer = Time.fixedTime + currentAnim.length - shakeTimeFromEnd;
                }
                else
                {
                    if (shakeTimer < Time.fixedTime)
                    {
                        target.GetComponent<vp_FPPlayerEventHandler>().GroundStomp.Send(0.1f);
                    }

                    if (attackTimer < Time.fixedTime)
                    {
                        status = enumBossAIStatus.FollowTarget;
                        isAttacking = false;
                        damageDone = false;
                    }
                }

                ToggleShield(false);
                break;
            case enumBossAIStatus.Hit:
                break;
            case enumBossAIStatus.Dying:
                // This case runs on only one frame: the die clip is not current yet, so the branch
                // below starts it and sets m_isDead, and Update returns early afterwards, so score
                // and wave removal happen once.
                if (gamelogic)
                {
                    gamelogic.AddScore(scoreValue);

                    if (gamelogic.currentWave)
                    {
                        gamelogic.currentWave.RemoveEnemy(gameObject);
                    }
                }

                if (!IsCurrentAnimPlaying())
                {
                    PlayNewAnimation();

                    m_isDead = true;

                    StartCoroutine(DestroyObject());

                }

                ToggleShield(false);
                break;
        }
    }

    private Transform FindTarget()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player)
        {
            return player.transform;
        }

        return null;
    }

    /// <summary>
    /// Calls SetActive only when the shield's state differs from the one asked for.
    /// </summary>
    private void ToggleShield(bool on)
    {
        if (m_shield.activeSelf != on)
        {
            m_shield.SetActive(on);
        }
    }

    /// <summary>
    /// Waits seven seconds, reports the win to the first HUDManager found, then passes
    /// CreateExplosion a callback that destroys the boss.
    /// </summary>
    private IEnumerator DestroyObject()
    {
        yield return new WaitForSeconds(7.0f);
        HUDManager hud = (HUDManager)GameObject.FindObjectOfType(typeof(HUDManager));
        if (hud) hud.GameWon();

        m_explosion.CreateExplosion(delegate()
        {
            Destroy(gameObject);
        });
    }

    private void LookAtTarget(Transform t)
    {
        if (!t) return;

        Vector3 targetPosition = t.position;
        // Turns only around the vertical axis, because the target's height is replaced with the
        // boss's own.
        targetPosition.y = transform.position.y;
        Vector3 targetDir = targetPosition - transform.position;
        Vector3 newDir = Vector3.Lerp(transform.forward, targetDir.normalized, Time.deltaTime * 10);

        // Blending opposite vectors can shrink toward zero: forward (0,0,1) and a target at
        // (0,0,-1) with a factor of 0.5 give zero, so below 0.05 the boss snaps straight to the
        // target direction.
        if (newDir.magnitude < 0.05) newDir = targetDir.normalized;

        transform.LookAt(transform.position + newDir);
    }

    /// <summary>
    /// Picks the clip list for the current status and starts one clip, chosen at random when the
    /// list holds more than one; a null pick leaves currentAnim unchanged. crossfade chooses a 0.25
    /// second CrossFade over an immediate Play, and pushing and attack states also play a sound
    /// when a HumanSoundController is attached.
    /// </summary>
    private void PlayNewAnimation(bool crossfade = true)
    {
        AnimationClip[] anims = new AnimationClip[0];

        switch (status)
        {
            case enumBossAIStatus.None:
                anims = idleAnims;
                break;
            case enumBossAIStatus.Idle:
                anims = idleAnims;
                break;
            case enumBossAIStatus.FollowTarget:
                anims = idleAnims;
                break;
            case enumBossAIStatus.PushingAway:
                anims = pushingAnims;

                if (transform.GetComponent<HumanSoundController>())
                {
                    transform.GetComponent<HumanSoundController>().PlayPushingSound();
                }
                break;
            case enumBossAIStatus.AttackingClose:
                anims = attackCloseAnims;

                if (transform.GetComponent<HumanSoundController>())
                {
                    transform.GetComponent<HumanSoundController>().PlayMeleeSound();
                }
                break;
            case enumBossAIStatus.AttackingFar:
                anims = attackFarAnims;

                if (transform.GetComponent<HumanSoundController>())
                {
                    transform.GetComponent<HumanSoundController>().PlayMeleeSound();
                }
                break;
            case enumBossAIStatus.Hit:
                anims = hitAnims;
                break;
            case enumBossAIStatus.Dying:
                anims = dieAnims;
                break;
        }

        if (anims.Length == 0)
        {
            return;
        }
        else if (anims.Length == 1 && anims[0])
        {
            currentAnim = anims[0];

            if (crossfade)
            {
                if (animation[anims[0].name].wrapMode != WrapMode.Loop)
                {
                    // Only non-looping clips get a reset time, set to the clip's length from now.
                    currentAnimResetTimer = Time.fixedTime + animation[anims[0].name].length;
                }

                animation.CrossFade(anims[0].name, 0.25f);
            }
            else
            {
                if (animation[anims[0].name].wrapMode != WrapMode.Loop)
                {
                    currentAnimResetTimer = Time.fixedTime + animation[anims[0].name].length;
                }

                animation.Play(anims[0].name);
            }

            return;
        }

        // Random.Range with int bounds excludes the upper bound, so a list of 3 gives index 0, 1
        // or 2.
        int rnd = Random.Range(0, anims.Length);

        if (anims[rnd])
        {
            currentAnim = anims[rnd];

            if (crossfade)
            {
                if (animation[anims[rnd].name].wrapMode != WrapMode.Loop)
                {
                    currentAnimResetTimer = Time.fixedTime + animation[anims[rnd].name].length;
                }

                animation.CrossFade(anims[rnd].name, 0.25f);
            }
            else
            {
                if (animation[anims[rnd].name].wrapMode != WrapMode.Loop)
                {
                    currentAnimResetTimer = Time.fixedTime + animation[anims[rnd].name].length;
                }

                animation.Play(anims[rnd].name);
            }
        }
    }

    /// <summary>
    /// True when currentAnim is one of the current status's clips; an empty list gives false, so
    /// states with no clips call PlayNewAnimation again every frame.
    /// </summary>
    private bool IsCurrentAnimPlaying()
    {
        AnimationClip[] anims = new AnimationClip[0];

        switch (status)
        {
            case enumBossAIStatus.None:
                anims = idleAnims;

                break;
            case enumBossAIStatus.Idle:
                anims = idleAnims;
                break;
            case enumBossAIStatus.FollowTarget:
                anims = idleAnims;
                break;
            case enumBossAIStatus.PushingAway:
                anims = pushingAnims;
                break;
            case enumBossAIStatus.AttackingClose:
                anims = attackCloseAnims;
                break;
            case enumBossAIStatus.AttackingFar:
                anims = attackFarAnims;
                break;
            case enumBossAIStatus.Hit:
                anims = hitAnims;
                break;
            case enumBossAIStatus.Dying:
                anims = dieAnims;
                break;
        }

        if (anims.Length == 0)
        {
            return false;
        }
        else if (anims.Length == 1 && anims[0])
        {
            if (currentAnim == anims[0])
            {
                return true;
            }

            return false;
        }

        foreach (AnimationClip f in anims)
        {
            if (currentAnim == f)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Dying uses this Gamelogic to add score and to remove the boss from the current wave; without
    /// it the boss dies without scoring, and the game-over check never runs.
    /// </summary>
    public void SetGamelogic(Gamelogic gl)
    {
        gamelogic = gl;
    }

    /// <summary>
    /// Deals damage only while attacking, and at most once per attack.
    /// </summary>
    public void TargetHit()
    {
        if (!isAttacking) return;

        if (!damageDone)
        {
            target.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
            damageDone = true;
        }
    }

    /// <summary>
    /// Unpausing always goes to Idle, even if the boss was mid-attack or dying when paused; an
    /// attack cut by the pause is over.
    /// </summary>
    public void PauseAI(bool pause)
    {
        if (pause)
        {
            // In None the boss plays idle clips with the shield up and never attacks.
            status = enumBossAIStatus.None;
        }
        else
        {
            status = enumBossAIStatus.Idle;
            isAttacking = false;
            damageDone = false;
        }
    }
}
