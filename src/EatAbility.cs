/*
 * Lets an animal eat food it touches. CheckItem takes items tagged "food" or "specialFood" as
 * activators and makes the latest one the current food. Act starts eating only when there is
 * current food. Each frame, Update then pulls the food toward the animal, takes a bite through
 * Food.Eat and adds health and satiety in proportion to the amount eaten. Ate ends a meal and, for
 * the player, pays money and counts mission progress. UncheckItem drops food that leaves the
 * trigger and looks through the remaining contacts for a replacement.
 */
using UnityEngine;
using GameCore;

public class EatAbility : ActiveAbility
{
	/// <summary>
	/// Units per second asked of Food.Eat, scaled by frame time: 10 at 60 fps asks for about 0.167
	/// per frame.
	/// </summary>
	public float eatSpeed = 10;
	public int specialFoodReward = 200;

	public PlayerTriggerCollider trigger;
	public Food food;

	/// <summary>
	/// Set by Act. Cleared by Ate, by losing the current food, or by CheckItem when no food is
	/// held. Update feeds only while it is true.
	/// </summary>
	public bool isEating;

	Health health;
	Satiety satiety;

	public override void AbilityStart()
	{
		base.AbilityStart();
		health = GetAbility<Health>();
		satiety = GetAbility<Satiety>();

		trigger.itemCheckers.Add(this);
	}

	public override void Act()
	{
		if (food != null)
		{
			isEating = true;
			UIController.Instance.ResetProgressBar(buttonSprite, food.progress);
			// Volume is the stored "sound" level when "soundOnOff" is 1, which is also its
			// default; any other value mutes the sound.
			animal.audioSource.volume = PlayerPrefs.GetInt("soundOnOff", 1) == 1 ? PlayerPrefs.GetFloat("sound", 1) : 0;
			animal.audioSource.PlayOneShot(actionSound);
		}
		
	}

	protected override void Update()
	{
		base.Update();
		if (food != null && isEating)
		{
			animal.animator.SetTrigger("eating");
			// Pulls the food toward the animal at 5 units per second.
			food.transform.position = Vector3.MoveTowards(food.transform.position, this.transform.position, Time.deltaTime * 5);
			float eatedFullness = food.Eat(this, eatSpeed * Time.deltaTime);
			if (food != null && eatedFullness > 0)
			{
				UIController.Instance.ShowProgress(buttonSprite, food.progress, 1, false);
				if (health != null)
				{
					// Gain is the amount eaten times the food's rate: 0.167 eaten with
					// healthRestore 3 adds about 0.5 health.
					health.Value += eatedFullness * food.healthRestore;
				}
				if(satiety != null)
				{
					satiety.Value += eatedFullness * food.satietyRestore;
				}
			}
		}
	}

	/// <summary>
	/// Reads food.isSpecial, so for the player ability food must still be set when this runs. Pays
	/// specialFoodReward, 200 by default, for special food and 20 otherwise.
	/// </summary>
	public void Ate(float size)
	{
		if (playerAbility)
		{
			if (food.isSpecial)
			{
				GameManager.Instance.AddMoney(specialFoodReward);
			}
			else
			{
				GameManager.Instance.AddMoney(20);
			}
			Mission.Progress(TaskType.Eat, 1);
		}

        isEating = false;
	}

	public override bool CheckItem(GameObject item)
	{
		bool result = false;

		if (food == null)
		{
			isEating = false;
		}

		// Both tags take the same path; the newest matching contact replaces the current food.
		if (item.CompareTag("food"))
		{
			AddActivator(item);
			food = Food.Check(item);
			result = true;
		}
		else if (item.CompareTag("specialFood"))
		{
			AddActivator(item);
			food = Food.Check(item);
			result = true;
		}

		if (food == null)
		{
			isEating = false;
		}

		return result;
	}

	public override void UncheckItem(GameObject item)
	{
		if (RemoveActivator(item))
		{
			if (food != null && food.gameObject == item)
			{
				isEating = false;
				food = null;
			}

			// After losing the current food, take the first remaining contact that qualifies, so
			// eating can move on to it. Another item leaving keeps the current food.
			if (food != null)
				return;

			// The scan skips destroyed entries and stops at the first contact CheckItem accepts.
			foreach (var t in trigger.collidedObjects)
			{
				if (t != null)
				{
					if (CheckItem(t))
						break;
				}
			}
		}
	}
}
