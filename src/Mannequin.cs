/*
 * Builds shop previews of the player. The first call clones the player under a new "Mannequin"
 * object and keeps it as a template; later calls clone that template once per shop item. Each
 * mannequin is placed at its item's camera target and moved to the Shop layer. It renders into its
 * own 256x256 texture, which is shown in the item's image. Physics components and every ability
 * other than customization are removed, then the normal Animal setup runs on what remains.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mannequin : Animal {
	protected static Mannequin mainMannequin;

	public CustomizeAbillity mainCustomize;
	public RenderTexture texture;
	public new Camera camera;

	public static Mannequin CreateMannequin(ShopItem shopItem) {
		Mannequin res;
		if (mainMannequin == null) {
			GameObject mannequin = new GameObject("Mannequin", typeof(Mannequin));
			res = mannequin.GetComponent<Mannequin>();
			Player player = Instantiate(Player.Instance, res.transform);
			player.transform.Set(res.transform, false, false);
			player.transform.localScale = Vector3.one;
			res.transform.localScale = Vector3.one;
			// The copy still points at the real player's marker. Destroying the Player component
			// runs OnDestroy, which would destroy that marker, so the reference is cleared first.
			player.mapMark = null;
			DestroyImmediate(player);
			shopItem.mannequin = res;
			mainMannequin = shopItem.mannequin;
		} else {if (shopItem.mannequin == null) {
				shopItem.mannequin = Instantiate(mainMannequin, shopItem.transform.position, Quaternion.identity);
			}
			res = shopItem.mannequin;
		}
		// The camera is created once per item, and its first child becomes the spot the mannequin
		// stands on.
		if (shopItem.mannequinTarget == null) {shopItem.camera = Instantiate(GamePrefabs.Instance.mannequinCamera, shopItem.transform).GetComponent<Camera>();
			shopItem.mannequinTarget = shopItem.camera.transform.GetChild(0);
			shopItem.camera.transform.localPosition = shopItem.camera.transform.localPosition.YZ();
		}
		res.transform.Set(shopItem.mannequinTarget, false, true);
		res.transform.localScale = mainMannequin.transform.localScale;
		res.camera = shopItem.camera;
		res.Initialize();
		if (shopItem.skinImage == null || res.texture == null) {
			Debug.Log(shopItem.name + shopItem.transform.parent.name + shopItem.transform.parent.parent.name);
		}
		shopItem.skinImage.texture = res.texture;
		return res;
	}


	/// <summary>
	/// Left empty so no Animal setup runs when the object is created or cloned. Initialize calls
	/// the base Awake itself after stripping components.
	/// </summary>
	protected override void Awake() {
	}

	public void Initialize() {
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		foreach (var render in renderers) {
			render.gameObject.layer = LayerMask.NameToLayer("Shop");
		}
		texture = new RenderTexture(256, 256, 16);
		camera.targetTexture = texture;
		List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
		objects.AddRange(GetComponentsInChildren<Rigidbody>(true));
		objects.AddRange(GetComponentsInChildren<Collider>(true));
		List<Ability> abilities = new List<Ability>(GetComponentsInChildren<Ability>(true));
		// Customization abilities are linked to this mannequin and taken out of the removal list
		// so they survive. The index steps back after RemoveAt so the next element is not skipped.
		for (int i = 0; i <abilities.Count; i++) {var ability = abilities[i];
			if (ability as CustomizeAbillity) {
				abilities[i].animal = this;
				abilities.RemoveAt(i);
				i--;
			}
		}
		objects.AddRange(abilities.ToArray());
		foreach (var obj in objects) {
			DestroyImmediate(obj);
		}
		// The base Awake then sees only the surviving components and calls the InitializeAbilities
		// override below.
		base.Awake();
		animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		animator.SetFloat("moveForward", 1);
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Same order as the base version, but it includes inactive children and never loads cloud
	/// data.
	/// </summary>
	protected override void InitializeAbilities() {
		collisionCheckers = new System.Collections.Generic.List<Ability>();
		abilities = new System.Collections.Generic.List<Ability>(GetComponentsInChildren<Ability>(true));
		foreach (var ability in abilities) {
			ability.animal = this;
		}
		abilitiesDictionary = new System.Collections.Generic.Dictionary<System.Type, Ability>();
		foreach (var ability in abilities) {
			if (!abilitiesDictionary.ContainsKey(ability.GetType())) {
				abilitiesDictionary.Add(ability.GetType(), ability);
			}
		}
		foreach (var ability in abilities) {
			ability.AbilityAwake();
		}
		foreach (var ability in abilities) {
			ability.AbilityStart();
		}
	}

	private void OnEnable() {
		if (animator != null) {
			// Applies the current rotation at once on re-enable, as long as setup has already
			// assigned the animator.
			Update();
		}
	}

	protected override void Update() {
		// Spins 30 degrees per second of unscaled time, so it still turns when the time scale is
		// 0. At 3 seconds the yaw is 90.
		transform.eulerAngles = Vector3.up * 30 * Time.unscaledTime;
		animator.SetFloat("moveForward", 0.3f);
	}
}
