/*
 * Keeps an ability switched on only while at least one activator object is registered and no
 * deactivator is, and mirrors that state on a player's UI button. AddActivator, RemoveActivator,
 * ClearActivators and the per-frame purge of destroyed activators each call UpdateState.
 * UpdateState recomputes the flag and then runs OnActivate or OnDeactivate, which derived
 * abilities extend along with Act. Act plays the optional sound through the animal's AudioSource
 * and creates that source the first time it is needed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ActiveAbility : Ability 
{
	[Header("Active")]
	[SerializeField, ColorBackground(ColorBackground.ColorType.DebugOnly)]
	protected List<Object> activators;

    [ColorBackground(ColorBackground.ColorType.GUI), Tooltip("Кнопка на канвасе. Только для игрока.")]
    public Button button;
    [ColorBackground(ColorBackground.ColorType.GUI)]
    public Sprite buttonSprite;
    [ColorBackground(ColorBackground.ColorType.GUI)]
    protected btnCd buttonCoolDown;
	public AudioClip actionSound;

	[ColorBackground(ColorBackground.ColorType.GUI)]
	public bool disableButtonOnDeactivate = true;
	[ColorBackground(ColorBackground.ColorType.GUI)]
	public bool changeInteractableValue = true;

	public override void AbilityAwake() 
	{
		base.AbilityAwake();
		activators = new List<Object>();
	}

	public override void AbilityStart ()
	{
		base.AbilityStart();
		if(this.playerAbility && !this.inMenu) 
			this.buttonCoolDown = button.GetComponentInChildren<btnCd>(true);
		this.UpdateState();
	}

	protected virtual void Update()
	{
		for(int i = 0; i < activators.Count; i++)
		{
			if(activators[i] == null) 
			{
				activators.RemoveAt(i);
				this.UpdateState();
				// Step back so the element that shifted into slot i is checked as well.
				i--;
			}
		}
	}

	public override void Act()
	{
		base.Act();

		if(actionSound != null && animal.audioSource == null) 
			animal.audioSource = animal.gameObject.AddComponent<AudioSource>();
		if(animal.audioSource != null && actionSound != null)
		{
			// Volume follows saved settings: key soundOnOff defaults to 1 (on), and sound defaults
			// to full volume 1.
			if ( PlayerPrefs.GetInt("soundOnOff", 1) == 1 )
				animal.audioSource.volume = PlayerPrefs.GetFloat("sound", 1f);
			else
				animal.audioSource.volume = 0f;
			animal.audioSource.PlayOneShot(actionSound);
		}
	}

	protected override void OnActivate ()
	{
		base.OnActivate();
		if(animal == Player.Instance && !this.inMenu) 
		{
			if(changeInteractableValue) button.interactable = true;
			if(disableButtonOnDeactivate) button.gameObject.SetActive(true);
		}
	}

	protected override void OnDeactivate ()
	{
		base.OnDeactivate();
		if(animal == Player.Instance && !this.inMenu)
		{
			if (button != null)
			{
				if(changeInteractableValue) button.interactable = false;
				if(disableButtonOnDeactivate) button.gameObject.SetActive(false);
			}
			else
			{
				Debug.Log("Button missing! " + this.name);
				return;
			}
		}
	}

	protected override void UpdateState()
	{
		this.active = this.deactivators.Count == 0 && this.activators.Count > 0;
		if(this.disableAbilityItself) this.gameObject.SetActive(this.active);
		// The hook runs on every call, not only when the flag changes, so OnActivate or
		// OnDeactivate can repeat for the same state.
		if (this.active)
			OnActivate();
		else
			OnDeactivate();
		if (buttonCoolDown != null) {
			if(changeInteractableValue) buttonCoolDown.gameObject.SetActive(active);
		}
	}

	public void AddActivator(Object activator)
	{
		if(!this.activators.Contains(activator)) 
		{
			this.activators.Add(activator);
			UpdateState();
		}
	}

	public bool RemoveActivator(Object activator)
	{
		bool removed = false;
		// Loops until no copy remains; UpdateState runs even when nothing was removed.
		while(this.activators.Remove(activator)) 
		{
			removed = true;
		}
		UpdateState();
		return removed;
	}

	public virtual void ClearActivators()
	{
		this.activators.Clear();
		UpdateState();
	}

	protected override void CheckState()
	{
		// Same rule as UpdateState, but without calling the hooks or touching any objects.
		this.active = this.deactivators.Count == 0 && this.activators.Count > 0;
	}


}
