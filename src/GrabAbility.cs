/*
 * Lets an animal carry food in its mouth and, for the player, feed it to nearby children.
 * CheckItem remembers the first food no larger than the animal and tracks active child allies in
 * reach. Act toggles between grab and release. Grabbing parents the food to the mouth and
 * suppresses attacking. Releasing unparents the food; when children are near the player, it first
 * moves the food far away, calls MakeChildAbility.Fed and sends a synthetic trigger exit. Update
 * keeps the button sprite current and lifts the attack block once the mouth is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GrabAbility : ActiveAbility
{
	[Header("Grab")]
	public PlayerTriggerCollider triggerCollider;
	[ColorBackground(ColorBackground.ColorType.ModelDependent)]
	public Transform mouth;
	public Image buttonImage;
	public Sprite grabSprite;
	public Sprite releaseSprite;
	public Sprite feedSprite;

	EatAbility eatAbility;
	AttackAbility attackAbility;
	MakeChildAbility makeChildAbility;
	List<ChildAbility> childs;
	/// <summary>
	/// food is the candidate in reach; foodInMouth is the item being carried, and Act switches on
	/// which of the two is set.
	/// </summary>
	Food food;
	public Food foodInMouth;

	public LayerMask GroundLayer;

	public override void AbilityStart()
	{
		base.AbilityStart();
		eatAbility = GetAbility<EatAbility>();
		attackAbility = GetAbility<AttackAbility>();
		triggerCollider.itemCheckers.Add(this);
		makeChildAbility = GetAbility<MakeChildAbility>();
		childs = new List<ChildAbility>();
	}

	public override void Act()
	{
		base.Act();
		if (foodInMouth == null)
		{
			if (food != null)
			{
				foodInMouth = food;
				// Attacking stays blocked while carrying; Update removes this deactivator once
				// foodInMouth is null.
				attackAbility.AddDeactivator(this);
				if (attackAbility.enemyHealthBar != null)
				{
					attackAbility.enemyHealthBar.gameObject.SetActive(false);
				}
				foodInMouth.transform.parent = mouth;
				foodInMouth.transform.localPosition = Vector3.zero;
				foodInMouth.transform.localRotation = Quaternion.identity;
				// Scale is reset relative to the mouth so the held food does not take on the
				// parent's scale.
				foodInMouth.transform.localScale = Vector3.one;
				foodInMouth.SetTrigger(true);
				if (playerAbility)
				{
					buttonImage.sprite = releaseSprite;
				}
			}
		}
		else
		{
			if (playerAbility)
			{
				buttonImage.sprite = grabSprite;
				if (makeChildAbility != null)
				{
					// Destroyed or inactive children are pruned before deciding whether to feed.
					childs.RemoveAll(c => c == null || !c.gameObject.activeSelf);
					if (childs.Count > 0)
					{
						// Moves the food far below the scene and passes its collider to the
						// trigger's PseudoOnTriggerExit.
						foodInMouth.transform.position = Vector3.down * 9999;
						makeChildAbility.Fed();
						triggerCollider.PseudoOnTriggerExit(foodInMouth.GetComponentInChildren<Collider>());
					}
				}
			}
			foodInMouth.SetTrigger(false);
			foodInMouth.transform.parent = null;
			foodInMouth.transform.localScale = Vector3.one;
			foodInMouth.transform.rotation = Quaternion.identity;
			attackAbility.RemoveDeactivator(foodInMouth);
			foodInMouth = null;
			// After release, contacts are rescanned so a grabbable item can be picked again right
			// away.
			foreach (var g in triggerCollider.collidedObjects)
			{
				if (CheckItem(g))
					break;
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		if (foodInMouth == null)
		{
			attackAbility.RemoveDeactivator(this);
		}
		else if (makeChildAbility != null && childs.Count > 0)
		{
			buttonImage.sprite = feedSprite;
		}
		else
		{
			buttonImage.sprite = releaseSprite;
		}
	}

	public override bool CheckItem(GameObject item)
	{
		if (item.CompareTag("food"))
		{
			if (food == null)
			{
				food = Food.Check(item);
				// Food larger than the animal is rejected: size 3 against animal size 2 leaves
				// food null and returns false.
				if (food.size > animal.size)
				{
					food = null;
					return false;
				}
			}
			// Every food-tagged contact becomes an activator, even when a candidate is already
			// chosen.
			AddActivator(item);
		}
		else if (item.CompareTag("ally"))
		{
			var ally = item.GetComponent<Animal>();
			if (ally != null)
			{
				var child = ally.GetAbility<ChildAbility>();
				if (child != null && child.gameObject.activeSelf && !childs.Contains(child))
				{
					// Only children whose object is active are tracked, each once.
					childs.Add(child);
				}
			}
		}
		return base.CheckItem(item);
	}

	public override void UncheckItem(GameObject item)
	{
		if (item.CompareTag("ally"))
		{
			var ally = item.GetComponent<Animal>();
			if (ally != null)
			{
				var child = ally.GetAbility<ChildAbility>();
				if (child != null)
				{
					childs.Remove(child);
				}
			}
		}
		// Any activator leaving clears the current candidate and rescans the contacts for a new
		// one; when there is no candidate, the method stops early and base.UncheckItem is not
		// called.
		if (RemoveActivator(item))
		{
			if (food == null)
				return;

			if (playerAbility)
			{
				buttonImage.sprite = grabSprite;
			}
			food = null;

			foreach (var g in triggerCollider.collidedObjects)
			{
				if (CheckItem(g))
					break;
			}

		}
		if (foodInMouth == null)
		{
			attackAbility.RemoveDeactivator(this);
		}
		base.UncheckItem(item);
	}
}
