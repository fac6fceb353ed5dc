/*
 * Base component for a creature's abilities: an ability counts as active only while its
 * deactivators list is empty. Each change to that list rechecks the state, and on a flip
 * ChangeState toggles the GameObject (if disableAbilityItself is set) and calls OnActivate or
 * OnDeactivate. AbilityAwake creates the list, so it must run before AbilityStart or any
 * deactivator call. Subclasses override the empty hooks for acting, levels, item checks, cloud
 * data and forwarded collisions.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ability : MonoBehaviour 
{
	[HideInInspector]
	public Animal animal;

	[HideInInspector]
	public bool playerAbility;

	[HideInInspector]
	public bool inMenu;

	[Header("Ability")]
	public bool disableAbilityItself = true;

	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public bool active;
	
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public List<Object> deactivators;
	
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public int level;
	
	private bool initialized;

	public virtual void AbilityAwake()
	{
		// Scene index 0 is treated as the menu.
		if(Application.loadedLevel == 0)
		{
			inMenu = true;
		}
		
		if(animal == Player.Instance)
		{
			playerAbility = true;
		}

		// Replaces the list, so any deactivators added before this call are dropped.
		deactivators = new List<Object>();
	}
	
	public virtual void AbilityStart()
	{
		initialized = true;
		CheckState();
		ChangeState();
	}

	protected virtual void OnEnable()
	{
		// Before AbilityStart has run, the refresh is skipped; AbilityStart performs it then.
		if(initialized)
		{
			CheckState ();
			ChangeState ();
		}
	}

	protected virtual void OnDisable()
	{
		if(initialized)
		{
			// Clears active and calls OnDeactivate directly instead of going through ChangeState,
			// so SetActive is not called again while the object is already disabling.
			active = false;
			OnDeactivate();
		}
	}

	protected virtual void OnActivate()
	{
		if(Application.loadedLevel == 0)
		{
			inMenu = true;
		}
		
		if(inMenu)
		{
			return;
		}
	}

	protected virtual void OnDeactivate()
	{
		if(inMenu)
		{
			return;
		}
	}
	
	protected virtual void CheckState()
	{
		// Example: with two deactivators this gives false; after both are removed it gives true.
		active = (deactivators.Count == 0);
	}
	
	
	protected virtual void UpdateState()
	{
		// Only an actual flip calls ChangeState, so adding a second deactivator to an already
		// inactive ability does nothing more.
		var actualState = active;
		
		CheckState();
		
		if(active != actualState)
		{
			ChangeState();
		}
	}
	
	// Can to be called multiple times in a single frame
	protected virtual void ChangeState()
	{
		if(disableAbilityItself)
		{
			// Turning the object off fires OnDisable, which after initialization calls
			// OnDeactivate before the branch below runs it as well.
			gameObject.SetActive(active);
		}
		
		if(active)
		{
			OnActivate();
		} else 
		{
			OnDeactivate();
		}
		
	}
	
	public void AddDeactivator(Object deactivator)
	{
		// Duplicates are ignored, so one object counts once however often it is added.
		if(!deactivators.Contains(deactivator))
		{
			deactivators.Add(deactivator);
			UpdateState();
		}
	}
	
	public bool RemoveDeactivator(Object deactivator)
	{
		// Remove returns false when the object was not in the list; the state check then finds
		// nothing changed.
		var result = deactivators.Remove(deactivator);
		UpdateState();
		
		return result;
	}
	
	public virtual void Act()
	{	
	}
	
	public T GetAbility<T>() where T:Ability
	{
		// Delegates to the owning animal, so animal must be assigned first.
		return animal.GetAbility<T>();
	}
	
	public List<T> GetAbilities<T>() where T:Ability
	{
		return animal.GetAbilities<T>();
	}
	
	public virtual bool CheckItem(GameObject item)
	{
		// By default every item is accepted.
		return true;
	}
	
	public virtual void UncheckItem(GameObject item)
	{
		
	}
	
	public virtual void UpdateLevel()
	{
	}
	
	public virtual void ApplyCloudData(Animal.CloudAbilitiesData data)
	{

	}

	protected virtual void OnDestroy()
	{
	}

	public virtual void AnimalOnCollisionEnter(Collision col)
	{
	}

	public virtual void AnimalOnCollisionStay(Collision col)
	{
	}

	public virtual void AnimalOnCollisionExit(Collision col)
	{
	}

	public virtual void AnimalOnTriggerEnter(Collider col)
	{
	}

	public virtual void AnimalOnTriggerStay(Collider col)
	{
	}

	public virtual void AnimalOnTriggerExit(Collider col)
	{
	}
}
