/*
 * Runs a zombie as a per-frame state machine that moves through an AIFollow component. It sleeps
 * in None until the player comes within spawnRange, idles until a path exists, walks or runs
 * toward the player and attacks in melee range. Update wakes or sleeps the zombie by distance and
 * then calls DoDecisions while it is alive. DoDecisions reads health from the vp_DamageHandler,
 * turns movement on or off and starts clips through PlayNewAnimation and IsCurrentAnimPlaying. On
 * death it scores once with a GameLogicMobile found in the scene or else the Gamelogic passed
 * through SetGamelogic.
 */
using UnityEngine;

public class SimpleZombieAI : MonoBehaviour {

	public enum enumSimpleAIStatus
	{
		None,
		Idle,
		Walking,
		Running,
		Attacking,
		Hit,
		Dying,
		Paused,
	}
	public enumSimpleAIStatus status = enumSimpleAIStatus.None;

	//statistics
	public float spawnRange = 20f;
	/// <summary>
	/// Entering an attack needs less than attackRange and leaving needs more than outOfAttackRange,
	/// so a target between 1.5 and 2 units keeps the current state.
	/// </summary>
	public float attackRange = 1.5f;
	public float outOfAttackRange = 2f;
	public float damage = 1f;
	/// <summary>
	/// Delay from entering Attacking to the first hit; later hits wait one attack clip length each.
	/// </summary>
	public float damageTime = 1f;
	public float walkSpeed = 1.25f;
	public float runSpeed = 2.5f;
	/// <summary>
	/// With canRun, walking turns into running beyond 15 units and back into walking under 10;
	/// between the two the current mode holds.
	/// </summary>
	public float maxWalkDistance = 15f;
	public float minRunDistance = 10f;
	public float animationPlaybackSpeed = 1;
	public int scoreValue = 250;

	//private references
	private GameLogicMobile gamelogic;
	private Gamelogic waveGamelogic;
	private vp_DamageHandler dHandler;
	private AIFollow aiFollow;

	//target
	public  Transform target;
	private float damageTimer;

	//animations
	public bool canRun;
	public AnimationClip[] idleAnims;
	public AnimationClip[] walkAnims;
	public AnimationClip[] runAnims;
	public AnimationClip[] attackAnims;
	public AnimationClip[] hitAnims;
	public AnimationClip[] dieAnims;
	public AnimationClip currentAnim;
	public float currentAnimResetTimer;
	
	private bool isAlive = true;
	/// <summary>
	/// Records that spawnRange holds the extra 15, so it is taken off only once.
	/// </summary>
	private bool rangeWidened;

	void Start()
	{
		dHandler = transform.GetComponent<vp_DamageHandler>();
		aiFollow = transform.GetComponent<AIFollow>();
		PlayNewAnimation();
		SetTarget();
		isAlive = true;
		ChangeAnimationSpeeds();
	}

	private void ChangeAnimationSpeeds()
	{
		foreach(AnimationState state in animation)
		{
			// Contains is case-sensitive, so only state names holding lower-case attack or walk
			// get animationPlaybackSpeed.
			if(state.name.Contains("attack")||
			   state.name.Contains("walk"))
			{
				state.speed = animationPlaybackSpeed;
			}
		}
	}

	void Update()
	{
		// Looks the player up again every frame until one is found.
		if(!target) SetTarget();

		if(target&&status!=enumSimpleAIStatus.Dying)
		{
			if(Vector3.Distance(transform.position,target.position)<spawnRange && status==enumSimpleAIStatus.None)
			{
				// Waking at 18 units with spawnRange 20 raises it to 35; the zombie returns to
				// None only past 35, and the range drops back to 20.
				spawnRange += 15f;
				rangeWidened = true;
				status = enumSimpleAIStatus.Idle;
				aiFollow.speed = walkSpeed;
			}

			// Falling back to None stops movement each frame while far away, even during a chase,
			// and narrows the range back to the one that wakes.
			if(Vector3.Distance(transform.position,target.position)>spawnRange)
			{
				if(rangeWidened) spawnRange -= 15f;
				rangeWidened = false;
				status = enumSimpleAIStatus.None;
			}
		}

		if(isAlive) DoDecisions();
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position,spawnRange);
	}

	private void SetTarget()
	{
		target = FindTarget();

		aiFollow.target = target;
		// Hands the found target, null included, to AIFollow and calls its Start again.
		aiFollow.Start();
	}

	/// <summary>
	/// Sets Dying unless already dying; the Dying case in DoDecisions then scores and shuts the
	/// zombie down.
	/// </summary>
	public void SetDeadFromInactive()
	{
		if(status!=enumSimpleAIStatus.Dying)
		{
			status = enumSimpleAIStatus.Dying;
		}
	}

	private void DoDecisions()
	{
		// Clears a finished non-looping clip so the state's IsCurrentAnimPlaying check starts
		// another one.
		if(currentAnim && animation[currentAnim.name].wrapMode != WrapMode.Loop && currentAnimResetTimer<Time.fixedTime)
		{
			currentAnim = null;
		}

		// A zombie in None at zero health dies through SetDeadFromInactive.
		if(dHandler.m_CurrentHealth<=0 && status!=enumSimpleAIStatus.Dying && status!=enumSimpleAIStatus.None)
		{
			status = enumSimpleAIStatus.Dying;
		}
		if(dHandler.m_CurrentHealth<=0 && status==enumSimpleAIStatus.None) SetDeadFromInactive();

		switch(status)
		{
			case enumSimpleAIStatus.Paused:
				aiFollow.canSearch = false;
				aiFollow.canMove = false;
			break;
			case enumSimpleAIStatus.None:
				if(!IsCurrentAnimPlaying())
				{
					if(dHandler.m_CurrentHealth>0)
					{
						PlayNewAnimation();
					}
				}

				aiFollow.canSearch = false;
				aiFollow.canMove = false;
				break;
			case enumSimpleAIStatus.Idle:

				if(!IsCurrentAnimPlaying())
				{
					PlayNewAnimation();
				}
				
				aiFollow.canSearch = true;
				aiFollow.canMove = true;
				
				if(target)
				{
					// Walking starts only once AIFollow reports a path.
					if(aiFollow.HasPath())
					{
						status = enumSimpleAIStatus.Walking;
					}
				}
				else
				{
					SetTarget();
				}
				break;
			case enumSimpleAIStatus.Walking:
				if(!IsCurrentAnimPlaying())
				{
					PlayNewAnimation();
				}

				if(Vector3.Distance(target.transform.position,transform.position)<attackRange)
				{
					status = enumSimpleAIStatus.Attacking;
					// The attack clip starts at once instead of waiting for the walk clip to end,
					// and the follower is stopped.
					PlayNewAnimation();
					aiFollow.Stop();
					damageTimer = Time.fixedTime + damageTime;
				}
				else if(canRun && Vector3.Distance(target.transform.position,transform.position)>maxWalkDistance)
				{
					aiFollow.speed = runSpeed;
					status = enumSimpleAIStatus.Running;
				}
				break;
			case enumSimpleAIStatus.Running:
				if(!IsCurrentAnimPlaying())
				{
					PlayNewAnimation();
				}

				if(Vector3.Distance(target.transform.position,transform.position)<attackRange)
				{
					status = enumSimpleAIStatus.Attacking;
					PlayNewAnimation();
					aiFollow.Stop();
					damageTimer = Time.fixedTime + damageTime;
				}
				else if(Vector3.Distance(target.transform.position,transform.position)<minRunDistance)
				{
					status = enumSimpleAIStatus.Walking;
					aiFollow.speed = walkSpeed;
				}
				break;
			case enumSimpleAIStatus.Attacking:
				LookAtTarget(target);

				if(!IsCurrentAnimPlaying())
				{
					PlayNewAnimation();
				}

				if(damageTimer<Time.fixedTime)
				{
					target.SendMessage("Damage",damage,SendMessageOptions.DontRequireReceiver);
					// After the first hit, hits repeat once per length of the current attack clip,
					// with a sound each time when a HumanSoundController is attached.
					damageTimer = Time.fixedTime+animation[currentAnim.name].length;
					if(transform.GetComponent<HumanSoundController>())
					{
						transform.GetComponent<HumanSoundController>().PlayMeleeSound();
					}
				}

				if(Vector3.Distance(target.transform.position,transform.position)>outOfAttackRange)
				{
					status = enumSimpleAIStatus.Walking;
					aiFollow.speed = walkSpeed;
					// Resume pairs with the Stop called on entering Attacking.
					aiFollow.Resume();
				}
				break;
			case enumSimpleAIStatus.Hit:

				break;
			case enumSimpleAIStatus.Dying:
				// GameLogicMobile is searched for only on death and only while none has been
				// found.
				if(!gamelogic)
				{
					gamelogic = (GameLogicMobile)GameObject.FindObjectOfType(typeof(GameLogicMobile));
				}

				if(gamelogic)
				{
					gamelogic.AddScore(scoreValue);
					gamelogic.RemoveEnemy();
				}
				else if(waveGamelogic)
				{
					waveGamelogic.AddScore(scoreValue);
					waveGamelogic.RemoveEnemyFromWave(gameObject);
				}
				else
				{
					Debug.LogError("SimpleZombieAI error: ["+transform.name+"] CANT FIND GAMELOGIC!");
				}

				if(!IsCurrentAnimPlaying())
				{
					PlayNewAnimation();
				}

				aiFollow.Stop();
				aiFollow.Reset();

				transform.GetComponent<CharacterController>().enabled = false;

				// With isAlive false Update no longer calls DoDecisions, so this case and its
				// scoring run once.
				isAlive = false;
				break;
		}
	}

	private Transform FindTarget()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");

		if(player)
		{
			return player.transform;
		}

		return null;
	}

	/// <summary>
	/// Turns only around the vertical axis and snaps to the target direction when the blended
	/// vector shrinks below 0.05.
	/// </summary>
	private void LookAtTarget(Transform t)
	{
		Vector3 targetPosition = t.position;
		targetPosition.y = transform.position.y;
		Vector3 targetDir = targetPosition-transform.position;
		Vector3 newDir = Vector3.Lerp(transform.forward,targetDir.normalized,Time.deltaTime*10);
		
		if(newDir.magnitude<0.05) newDir = targetDir.normalized;
		
		transform.LookAt(transform.position + newDir);
	}

	/// <summary>
	/// Starts a clip for the current status, chosen at random when its list has more than one;
	/// Paused has no list, so no new clip starts while paused.
	/// </summary>
	private void PlayNewAnimation(bool crossfade = true)
	{
		AnimationClip[] anims = new AnimationClip[0];
		
		switch(status)
		{
		case enumSimpleAIStatus.None:
			anims = idleAnims;
			break;
		case enumSimpleAIStatus.Idle:
			anims = idleAnims;
			break;
		case enumSimpleAIStatus.Walking:
			anims = walkAnims;
			break;
		case enumSimpleAIStatus.Running:
			anims = runAnims;
			break;
		case enumSimpleAIStatus.Attacking:
			anims = attackAnims;
			break;
		case enumSimpleAIStatus.Hit:
			anims = hitAnims;
			break;
		case enumSimpleAIStatus.Dying:
			anims = dieAnims;
			break;
		}
		
		if (anims.Length == 0)
		{
			return;
		}
		else if(anims.Length == 1&&anims[0])
		{
			currentAnim = anims[0];
			
			if (crossfade)
			{
				if(animation[anims[0].name].wrapMode != WrapMode.Loop)
				{
					currentAnimResetTimer = Time.fixedTime+animation[anims[0].name].length;
				}
				
				animation.CrossFade(anims[0].name, 0.25f);
			}
			else
			{
				if(animation[anims[0].name].wrapMode != WrapMode.Loop)
				{
					currentAnimResetTimer = Time.fixedTime+animation[anims[0].name].length;
				}
				
				animation.Play(anims[0].name);
			}
			
			return;
		}

		int rnd = Random.Range(0,anims.Length);

		if(anims[rnd])
		{
			currentAnim = anims[rnd];
			
			if (crossfade)
			{
				if(animation[anims[rnd].name].wrapMode != WrapMode.Loop)
				{
					currentAnimResetTimer = Time.fixedTime+animation[anims[rnd].name].length;
				}
				
				animation.CrossFade(anims[rnd].name, 0.25f);
			}
			else
			{
				if(animation[anims[rnd].name].wrapMode != WrapMode.Loop)
				{
					currentAnimResetTimer = Time.fixedTime+animation[anims[rnd].name].length;
				}
				
				animation.Play(anims[rnd].name);
			}
		}
	}

	/// <summary>
	/// Reports whether currentAnim belongs to the current status's list; an empty list, and Paused,
	/// give false.
	/// </summary>
	private bool IsCurrentAnimPlaying()
	{
		AnimationClip[] anims = new AnimationClip[0];
		
		switch(status)
		{
		case enumSimpleAIStatus.None:
			anims = idleAnims;
			break;
		case enumSimpleAIStatus.Idle:
			anims = idleAnims;
			break;
		case enumSimpleAIStatus.Walking:
			anims = walkAnims;
			break;
		case enumSimpleAIStatus.Running:
			anims = runAnims;
			break;
		case enumSimpleAIStatus.Attacking:
			anims = attackAnims;
			break;
		case enumSimpleAIStatus.Hit:
			anims = hitAnims;
			break;
		case enumSimpleAIStatus.Dying:
			anims = dieAnims;
			break;
		}

		if (anims.Length == 0)
		{
			return false;
		}
		else if(anims.Length == 1&&anims[0])
		{
			if(currentAnim == anims[0])
			{
				return true;
			}
			
			return false;
		}

		foreach(AnimationClip f in anims)
		{
			if(currentAnim == f)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Keeps the desktop Gamelogic that spawned this zombie; its death scores there and leaves the
	/// wave when the scene has no GameLogicMobile.
	/// </summary>
	public void SetGamelogic(Gamelogic gl)
	{
		waveGamelogic = gl;
	}

	/// <summary>
	/// Status at the moment of pausing; on unpause it is only checked for Dying.
	/// </summary>
	private enumSimpleAIStatus previousStatus;
	public void PauseAI(bool pause)
	{
		if(pause)
		{
			previousStatus = status;

			// A dying zombie keeps Dying through a pause so its death still completes.
			if(status!=enumSimpleAIStatus.Dying)
			{
				status = enumSimpleAIStatus.Paused;
			}
		}
		else
		{
			if(previousStatus!=enumSimpleAIStatus.Dying)
			{
				// Any other zombie resumes in Idle, even one asleep in None; Update's distance
				// check puts it back in None if the player is beyond spawnRange.
				status = enumSimpleAIStatus.Idle;
			}
		}
	}
}
