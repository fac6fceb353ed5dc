/*
 * Base component for in-game creatures. On Awake it finds the animator, audio source and
 * rigidbody, derives a size from child renderer bounds, and collects child Ability components. It
 * links each ability back to this animal, can override ability values from a spreadsheet, indexes
 * the abilities by type, and runs every AbilityAwake hook before any AbilityStart. Later lookups
 * go through a type cache that fills lazily. Each frame it keeps an optional map marker above the
 * creature, and it forwards physics callbacks to the abilities listed in collisionCheckers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Animal : MonoBehaviour {
	public enum Side {
		Ally,
		Neutral,
		Enemie
	}

	/// <summary>
	/// One spreadsheet row; name must equal an ability's GameObject name for LoadCloudData to apply
	/// the row to it.
	/// </summary>
	[Serializable]
	public class CloudAbilitiesData {
		public string name;
		public float baseLevel;
		public float perLevelBonus;
		public float regeneration;
		public float perLevelRegenerationBonus;
	}

	[Header("Использовать данные из облака (лист по имени + Abilities)")]
	public bool useCloudData;
	public Side side;
	[HideInInspector]
	public List<Ability> abilities;
	public AudioSource audioSource;
	public float size;
	/// <summary>
	/// Maps type to ability. Exact types are filled at setup, and base or nested types are added on
	/// their first successful lookup.
	/// </summary>
	protected Dictionary<Type, Ability> abilitiesDictionary;
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public Animator animator;
	[HideInInspector]
	public Rigidbody rb;
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public List<Ability> collisionCheckers;
	public GameObject mapMark;

	protected virtual void Awake() {
		animator = GetComponentInChildren<Animator>();
		if (!audioSource) {
			audioSource = GetComponentInChildren<AudioSource>();
		}
		rb = GetComponentInChildren<Rigidbody>();
		CalculateSize();
		InitializeAbilities();
	}

	/// <summary>
	/// Only runs when size is still 0. It adds up the diagonal length of every child renderer's
	/// bounds, then scales by the animator's local x scale. Example: diagonals 1 and 2 with scale
	/// 0.5 give 1.5. A nonzero inspector value is kept unchanged.
	/// </summary>
	protected virtual void CalculateSize() {
		if (size == 0) {
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			foreach (var render in renderers) {
				size += render.bounds.size.magnitude;
			}
			size *= animator.transform.localScale.x;
		}
	}

	protected virtual void InitializeAbilities() {
		collisionCheckers = new List<Ability>();
		abilities = new List<Ability>(GetComponentsInChildren<Ability>());
		foreach (var ability in abilities) {
			ability.animal = this;
		}
		// Cloud values are skipped in scene index 0. They are applied before any AbilityAwake, so
		// abilities see the overridden numbers during their own setup.
		if (Application.loadedLevel != 0 && useCloudData) {
			LoadCloudData();
		}
		abilitiesDictionary = new Dictionary<Type, Ability>();
		foreach (var ability in abilities) {
			// Only the first ability of each exact type is indexed. Later duplicates stay
			// reachable through abilities and GetAbilities.
			if (!abilitiesDictionary.ContainsKey(ability.GetType())) {
				abilitiesDictionary.Add(ability.GetType(), ability);
			}
		}
		// Every AbilityAwake finishes before any AbilityStart, so start logic can rely on all
		// sibling abilities being awake.
		foreach (var ability in abilities) {
			ability.AbilityAwake();
		}
		foreach (var ability in abilities) {
			ability.AbilityStart();
		}
	}

	/// <summary>
	/// Returns the cached entry for T, or else the first ability castable to T and caches it under
	/// T. Asking for a base class therefore caches the first subclass instance found. Returns null
	/// when nothing matches, and a miss is not cached.
	/// </summary>
	public T GetAbility<T>() where T : Ability {
		if (abilitiesDictionary.TryGetValue(typeof(T), out var res)) {
			return res as T;
		}
		foreach (var ability in abilities) {
			try {
				T casted = (T) ability;
				if (casted != null) {
					abilitiesDictionary.Add(typeof(T), casted);
					return casted;
				}
			} catch (Exception) { }
		}
		return null;
	}

	/// <summary>
	/// Uses the cache, or else returns the first ability whose class declares abilityType as a
	/// nested type and caches that pairing. Returns null on no match.
	/// </summary>
	public Ability GetAbility(Type abilityType) {
		if (abilitiesDictionary.TryGetValue(abilityType, out var res)) {
			return res;
		}
		foreach (var ability in abilities) {
			try {
				List<Type> types = new List<Type>(ability.GetType().GetNestedTypes());
				if (types.Contains(abilityType)) {
					abilitiesDictionary.Add(abilityType, ability);
					return ability;
				}
			} catch (Exception) { }
		}
		return null;
	}

	/// <summary>
	/// Builds a fresh list of every ability castable to T, in component order. It is not cached,
	/// and it is empty when none match.
	/// </summary>
	public List<T> GetAbilities<T>() where T : Ability {
		List<T> res = new List<T>();
		foreach (var ability in abilities) {
			try {
				T casted = ability as T;
				if (casted != null) {
					res.Add(casted);
				}
			} catch (Exception) { }
		}
		return res;
	}

	protected virtual void Update() {
		if (mapMark != null) {
			// The marker floats 12 units above the creature.
			mapMark.transform.position = transform.position + Vector3.up * 12;
			mapMark.transform.eulerAngles = transform.eulerAngles.Y();
		}
	}

	protected virtual void LoadCloudData() {
		// The sheet name is the object name without "(Clone)" plus "Abilities", so "Wolf(Clone)"
		// reads "WolfAbilities". Rows are matched to abilities by object name, and rows with no
		// match are ignored.
		var cloudData = SheetReader.ReadSheet<CloudAbilitiesData>(GameCore.GameManager.balanceSheetId, name.Replace("(Clone)", string.Empty) + "Abilities");
		if (cloudData != null) {
			foreach (var cloudAbilityData in cloudData) {
				Ability ability = abilities.Find(o => o.name.Equals(cloudAbilityData.name));
				if (ability != null) {
					ability.ApplyCloudData(cloudAbilityData);
				}
			}
		} else {
			Debug.Log("Ошибка загрузки абилок из облака");
		}
	}

	protected virtual void OnDestroy() {
		// The marker is a separate object, so it is destroyed along with the animal.
		Destroy(mapMark);
	}

	protected virtual void OnCollisionEnter(Collision col) {
		// Each collision and trigger handler forwards the event to every non-null checker in index
		// order; null entries are skipped.
		for (int i = 0; i < collisionCheckers.Count; i++) {
			if (collisionCheckers[i] != null) {collisionCheckers[i].AnimalOnCollisionEnter(col);
			}
		}
	}

	protected virtual void OnCollisionStay(Collision col) {
		for (int i = 0; i < collisionCheckers.Count; i++) {
			if (collisionCheckers[i] != null) {collisionCheckers[i].AnimalOnCollisionStay(col);
			}
		}
	}

	protected virtual void OnCollisionExit(Collision col) {
		for (int i = 0; i < collisionCheckers.Count; i++) {
			if (collisionCheckers[i] != null) {collisionCheckers[i].AnimalOnCollisionExit(col);
			}
		}
	}

	protected virtual void OnTriggerEnter(Collider col) {
		for (int i = 0; i < collisionCheckers.Count; i++) {
			if (collisionCheckers[i] != null) {collisionCheckers[i].AnimalOnTriggerEnter(col);
			}
		}
	}

	protected virtual void OnTriggerStay(Collider col) {
		for (int i = 0; i < collisionCheckers.Count; i++) {
			if (collisionCheckers[i] != null) {collisionCheckers[i].AnimalOnTriggerStay(col);
			}
		}
	}

	protected virtual void OnTriggerExit(Collider col) {
		for (int i = 0; i < collisionCheckers.Count; i++) {
			if (collisionCheckers[i] != null) {collisionCheckers[i].AnimalOnTriggerExit(col);
			}
		}
	}
}
