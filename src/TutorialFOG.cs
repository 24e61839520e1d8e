using UnityEngine;

public class TutorialFOG : MonoBehaviour
{
	public enum TutorialStep
	{
		Movement,
		Attack,
		Aim,
		WeaponMenu,
		StatsMenu,
		Close,
		Finished
	}

	/// <summary>
	/// Static, so these are shared by every instance. Awake resets them so each new tutorial starts
	/// from scratch.
	/// </summary>
	public static bool hasMoved = false;
	public static bool weaponMenuTouched;
	public static bool statsMenuTouched;

	public GameObject moveAroundT;
	public GameObject attackT;
	public GameObject weaponsT;
	public GameObject statsT;
	public GameObject aimT;
	public GameObject closeT;

	/// <summary>
	/// Starts at Movement, the enum's first value.
	/// </summary>
	private TutorialStep m_tutorialSteps;

	// Initialises the tutorial.
	private void Awake()
	{
		hasMoved = false;
		weaponMenuTouched = false;
		statsMenuTouched = false;
	}

	// Centralises the step flow.
	private void Update()
	{
		switch (m_tutorialSteps)
		{
			case TutorialStep.Attack:
				AttackStep();
				break;
			
			case TutorialStep.Movement:
				MovementStep();
				break;

			case TutorialStep.Aim:
				AimStep();
				break;

			case TutorialStep.WeaponMenu:
				WeaponMenuStep();
				break;

			case TutorialStep.StatsMenu:
				StatsMenuStep();
				break;
			
			case TutorialStep.Close:
				CloseStep();
				break;

			case TutorialStep.Finished:
				FinishedStep();
				break;

			default:
				break;
		}
	}

	// Allows the player to move.
	private void MovementStep()
	{
		SetGOState(moveAroundT, true);

		if (hasMoved)
		{
			SetGOState(moveAroundT, false);
			m_tutorialSteps = TutorialStep.Attack;
		}
	}

	// Allows the player to attack.
	private void AttackStep()
	{
		SetGOState(attackT, true);

		if (Input.GetButton("Fire1"))
		{
			SetGOState(attackT, false);
			m_tutorialSteps = TutorialStep.Aim;
		}
	}

	// Allows the player to aim.
	private void AimStep()
	{
		SetGOState(aimT, true);

		if (Input.GetButtonDown("Fire2"))
		{
			SetGOState(aimT, false);
			m_tutorialSteps = TutorialStep.WeaponMenu;
		}
	}

	// Allows the player to change weapons.
	private void WeaponMenuStep()
	{
		SetGOState(weaponsT, true);

		if (weaponMenuTouched)
		{
			SetGOState(weaponsT, false);
			m_tutorialSteps = TutorialStep.StatsMenu;
		}
	}

	// Shows the stats menu prompt.
	private void StatsMenuStep()
	{
		SetGOState(statsT, true);

		if (statsMenuTouched)
		{
			SetGOState(statsT, false);
			m_tutorialSteps = TutorialStep.Close;
		}
	}

	// Closes the menu.
	private void CloseStep()
	{
		// Advances only once both touched flags are false again, which this class never does
		// itself.
		if (weaponMenuTouched || statsMenuTouched)
		{
			SetGOState(closeT, true);
		}

		else
		{
			SetGOState(closeT, false);
			m_tutorialSteps = TutorialStep.Finished;
		}
	}

	// Removes the tutorial from the level.
	private void FinishedStep()
	{
		// Destroying the object also stops this Update, so Finished runs once.
		Destroy(this.gameObject);
	}

	// Sets the state of the game object to the passed state.
	private void SetGOState(GameObject target, bool state)
	{
		// The steps call this every frame, so SetActive is skipped when nothing changes. target
		// must not be null.
		if (target.activeSelf != state)
		{
			target.SetActive(state);
		}
	}
}
