/*
 * Howl ability: each Act adjusts the cooldown multiplier by level, adds 3 to the move delay, plays
 * the howl animation, restores endurance, and attaches particles to the head bone for 3 seconds.
 */
using UnityEngine;

public class HowlAbility : ActiveAbility 
{

	Endurance endurance;
	MoveAbility move;

	public GameObject particles;
	public Transform headBone;

	public override void AbilityStart ()
	{
		base.AbilityStart ();
		endurance = GetAbility<Endurance>();
		move = GetAbility<MoveAbility>();
		// Like jumping, howling needs no outside trigger: the ability is its own activator.
		AddActivator (this);
	}

	public override void Act ()
	{
		base.Act ();

		// Level 0 gives 30/30 = 1; level 2 gives 20/30 ≈ 0.67.
		buttonCoolDown.CD_multiplier = (30f - 5f*level)/30f;
		move.delay += 3;
		animal.animator.SetTrigger("howl");
		// The 0.05*level part is a flat amount; with maxValue 100 and level 2 this adds 25.1.
		endurance.Value += endurance.maxValue * 0.25f + 0.05f*level;
		if(particles)
		{
			var p = Instantiate(particles, headBone.transform.position, Quaternion.identity);
			p.transform.SetParent(headBone);
			Destroy(p, 3f);
		}
	}
}
