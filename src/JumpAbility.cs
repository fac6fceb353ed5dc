/*
 * Jump ability: Act spends 10 endurance, plays the jump animation and sets the rigidbody velocity
 * to an upward-and-forward vector scaled by jumpMultiplier. Levels change the multiplier only for
 * the player's ability.
 */
using UnityEngine;

public class JumpAbility : ActiveAbility {

	public float jumpHeight = 5f;
	public float jumpLength = 3f;
	public float jumpMultiplier = 1f;
	public float[]perLevelMultiplier;

	private Rigidbody rb;
	private MoveAbility moveAbility;
	private Endurance endurance;

	public override void AbilityStart ()
	{
		base.AbilityStart ();
		endurance = GetAbility<Endurance> ();
		moveAbility = GetAbility<MoveAbility> ();

		rb = animal.GetComponent<Rigidbody>();

		AddActivator (this);

		// Applies the current level's multiplier as soon as the ability starts.
		UpdateLevel ();
	}

	public override void Act ()
	{
		base.Act ();
		endurance.Value -= 10;
		animal.animator.SetTrigger ("jump");
		// With height 5, length 3 and multiplier 1 this gives 5 up and 3 along the facing
		// direction, replacing the current velocity rather than adding to it.
		rb.velocity = (Vector3.up * jumpHeight + animal.transform.forward * jumpLength)*jumpMultiplier;
	}

	public override void UpdateLevel()
	{
		base.UpdateLevel ();

		if(playerAbility)
		{
			// A null or empty array keeps the inspector multiplier; otherwise level must be a
			// valid index.
			if(perLevelMultiplier != null && perLevelMultiplier.Length>0)
			{
				jumpMultiplier = perLevelMultiplier[level];
			}
		}
	}
}
