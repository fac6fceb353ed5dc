/*
 * Calls Act repeatedly while the ability is active: every frame, every physics step or every
 * refreshTime seconds, as chosen by type; None starts no loop. OnActivate stops any running loop
 * before starting a new one, so repeated activation never stacks loops, and OnDeactivate stops it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PassiveAbility : Ability
{
	public enum RefreshType {Update, FixedUpdate, TimedDelay, None}
	[Header("Passive")]
	public RefreshType type;
	public float refreshTime;
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public float delay;

	private Coroutine mainCoroutine;

	protected override void OnActivate()
	{
		base.OnActivate();
		this.StopMainCoroutine();
		// StartCoroutine cannot run on an inactive object, so no loop is started then.
		if(this.gameObject.activeInHierarchy == false) return;
		try
		{ 
			switch(type)
			{
			case RefreshType.Update: 
				this.mainCoroutine = StartCoroutine(UpdateCoroutine());
				break;
			case RefreshType.FixedUpdate:
				this.mainCoroutine = StartCoroutine(FixedUpdateCoroutine());
				break;
			case RefreshType.TimedDelay:
				this.mainCoroutine = StartCoroutine(TimedCoroutine());
				break;
			}
		}catch(System.Exception e){ Debug.LogWarning(e); }

	}

	private void StopMainCoroutine()
	{
		if(this.mainCoroutine != null)
		{
			this.StopCoroutine(this.mainCoroutine);
			this.mainCoroutine = null;
		}
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		this.StopMainCoroutine();
	}

	private IEnumerator UpdateCoroutine()
	{
		while(this.active)
		{
			yield return 0;
			if(delay != 0)
			{
				yield return Delay();
			}
			// refreshTime is overwritten with the step length here; only TimedDelay reads it as an
			// interval.
			refreshTime = Time.deltaTime;
			Act();
		}
	}

	private IEnumerator FixedUpdateCoroutine()
	{
		while(this.active)
		{
			yield return new WaitForFixedUpdate();
			if(delay != 0)
			{
				yield return Delay();
			}
			refreshTime = Time.fixedDeltaTime;
			Act();
		}
	}

	private IEnumerator TimedCoroutine()
	{
		while(this.active)
		{
			yield return new WaitForSeconds(this.refreshTime);
			if(delay != 0)
				yield return Delay();
			Act();
		}
	}

	private IEnumerator Delay()
	{
		if(delay > 0)
		{
			float tempDelay = delay;
			yield return new WaitForSeconds(tempDelay);
			// A delay of 2 waits 2 s and then drops to 0; any amount added during the wait is kept
			// for the next pass.
			delay -= tempDelay;
		}
		else if(delay < 0) delay = 0;
	}
}
