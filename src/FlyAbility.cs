/*
 * Makes the animal fly in place of its ground movement while active. Activation switches off
 * gravity, adds this ability as a deactivator on the ground MoveAbility and on each listed
 * ability, and starts tracking ground-layer contacts from the trigger; deactivation undoes these
 * steps and resets forward speed. Move runs each tick: it eases forward speed toward the input,
 * turns with horizontal input, tilts pitch and roll toward the input and caps the height. The set
 * of ground contacts decides whether the land button or the fly button shows.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyAbility : MoveAbility
{
	[Header("Fly")]
	public bool activeAtStart;

	public float flySpeed = 3;
	/// <summary>
	/// Vertical speed is flySpeed divided by this value: with 3 and 0.8, full climb input gives
	/// 3.75 before the speed multipliers.
	/// </summary>
	public float verticalSpeedDivider = 0.8f;

	//по умолчанию наклон задают по 30 градусов, но можно и подправить
	public float rotateAngles = 30;

	public PlayerTriggerCollider trigger;
	public GameObject flyButton;
	public GameObject landButton;
	public GameObject controls;

	public List<Ability> abilitiesToDeactivate;

	MoveAbility move;
	int groundLayer;
	[SerializeField]
	List<GameObject> grounds;
	float currentFlySpeed;
	bool flyForward;
	FlightSpeedAbility flightSpeedAbility;

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		grounds = new List<GameObject>();
	}

	public override void AbilityStart()
	{
		move = GetAbility<MoveAbility>();
		// While this ability is its own deactivator, flight stays off until Activate removes it.
		if(!activeAtStart)
			AddDeactivator(this);
		base.AbilityStart();
		groundLayer = LayerMask.NameToLayer("Ground");
		flightSpeedAbility = GetAbility<FlightSpeedAbility>();
	}

	protected override void OnActivate()
	{
		base.OnActivate();
		if (trigger != null)
			trigger.itemCheckers.Add(this);
		animal.rb.useGravity = false;
		// GetAbility<MoveAbility> can return this ability, since it is itself a MoveAbility; the
		// guard stops it from deactivating itself.
		if (move != this)
			move.AddDeactivator(this);
		foreach (var ability in abilitiesToDeactivate)
			ability.AddDeactivator(this);
		CheckLandButtons();
		animal.animator.SetInteger("moveType", 1);
	}

	protected override void Move()
	{
		if (playerAbility)
			moveDirection = new Vector3(move.moveDirection.x, move.moveDirection.z, (flyForward ? flySpeed : 0) + move.moveDirection.y);
		else
			moveDirection = move.moveDirection;

		// Forward speed eases toward the target instead of jumping, at a rate of refreshTime * 4
		// per tick.
		currentFlySpeed = Mathf.Lerp(currentFlySpeed, moveDirection.z, refreshTime * 4);

		Vector3 moveStep = animal.transform.forward.XZ().normalized * currentFlySpeed * moveSpeed;

		Vector3 flyStep = Vector3.up * moveDirection.y * flySpeed / verticalSpeedDivider;
		Vector3 flyVelocity = (moveStep + flyStep) * speedMultiplyer * flightSpeedAbility.currentSpeed;

		animal.transform.eulerAngles += Vector3.up * moveDirection.x * rotateSpeed * refreshTime;
		Vector3 newAngle = animal.transform.eulerAngles;

		// Maps angles to the range -180 to 180 so the lerp goes the short way: 350 becomes -10 and
		// eases toward -30, rather than sweeping through 180.
		if (newAngle.x > 180)
			newAngle.x -= 360;
		if (newAngle.z > 180)
			newAngle.z -= 360;

		// The target keeps yaw but pitches by -y * rotateAngles and rolls by -x * rotateAngles:
		// full climb input at 30 aims for a pitch of -30.
		Vector3 changedAngle = Vector3.Lerp(newAngle, animal.transform.eulerAngles.Y() - Vector3.right * moveDirection.y * rotateAngles - Vector3.forward * moveDirection.x * rotateAngles, refreshTime * 4);
		animal.transform.eulerAngles = changedAngle;

		animal.rb.velocity = flyVelocity;

		//чтобы предотвратить вылетание за пределы локации
		Vector3 position = animal.transform.position;
		// Position is clamped to a height of 74.9 after velocity is set.
		if (position.y > 74.9f)
		{
			animal.transform.position = new Vector3(animal.transform.position.x, 74.9f, animal.transform.position.z);
		}
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		if (trigger != null)
			trigger.itemCheckers.Remove(this);
		animal.rb.useGravity = true;
		flyForward = false;
		currentFlySpeed = 0;
		if (move != this)
			move.RemoveDeactivator(this);
		foreach (var ability in abilitiesToDeactivate)
			ability.RemoveDeactivator(this);
		CheckLandButtons();
	}

	protected override void UpdateState()
	{
		base.UpdateState();
		CheckLandButtons();
	}

	public override void UpdateLevel()
	{
		rotateAngles = GetAbility<FlightVectorAbility>().currentVector;
	}

	/// <summary>
	/// Does nothing in menus or for non-player animals. While flying, the land button shows only
	/// when ground is touched. While grounded, the fly button shows only if no deactivator other
	/// than this ability is present.
	/// </summary>
	void CheckLandButtons()
	{
		if (inMenu)
		{
			return;
		}

		if (playerAbility)
		{
			controls.SetActive(active);
			if (active)
			{
				if (grounds.Count > 0)
				{
					landButton.SetActive(true);
					flyButton.SetActive(false);
				}
				else
				{
					landButton.SetActive(false);
					flyButton.SetActive(false);
				}
			}
			else if (deactivators.Find(o => o != this) != null)
			{
				flyButton.SetActive(false);
				landButton.SetActive(false);
			}
			else
			{
				flyButton.SetActive(true);
				landButton.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Only ground-layer objects are accepted and recorded; a contact on any other layer returns
	/// false.
	/// </summary>
	public override bool CheckItem(GameObject item)
	{
		if (item.layer == groundLayer)
		{
			grounds.Add(item);
			CheckLandButtons();
			return true;
		}
		return false;
	}

	public override void UncheckItem(GameObject item)
	{
		base.UncheckItem(item);
		if (item.layer == groundLayer)
		{
			grounds.Remove(item);
			CheckLandButtons();
		}
	}

	protected override void UpdateAnimator()
	{
		base.UpdateAnimator();
	}

	public void Up(bool up)
	{
		flyForward = up;
	}

	public void Activate()
	{
		RemoveDeactivator(this);
	}

	public void Deactivate()
	{
		AddDeactivator(this);
	}
}
