/*
 * User-controlled creature, kept as a singleton that is found lazily. Each frame it turns joystick
 * axes into MoveAbility's direction, forcing full forward input while the attack timer runs down.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class Player : Animal {
	private static Player instance;

	public static Player Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<Player>();
			}
			return instance;
		}
	}

	private MoveAbility moveAbility;
	public float attackt;
	[SerializeField]
	private Vector3 joystick;

	private void Awake() {
		// A second Player disables itself and skips the base Awake entirely.
		if (instance != null && instance != this) {
			Debug.Log("There is more than one player in scene! This 'Player' will be disabled.", gameObject);
			enabled = false;
		} else {
			instance = this;
			base.Awake();
		}
	}

	private void Start() {
		if (SceneManager.GetActiveScene().buildIndex == 0) {
			// In scene index 0 this player is added as a deactivator to every ability.
			foreach (var ability in abilities) {
				ability.AddDeactivator(this);
			}
		}
		moveAbility = GetAbility<MoveAbility>();
	}

	protected override void Update() {
		base.Update();
		joystick = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"));
		// Example: attackt 0.5 counts down to 0 over half a second and is clamped at 0. Meanwhile
		// vertical input is raised to at least 1.
		if (attackt > 0) {
			attackt -= Time.deltaTime;
			if (attackt < 0)
				attackt = 0;
			if (joystick.y < 1)
				joystick = new Vector2(joystick.x, 1);
		}
		// Sideways input is scaled to 30%, the existing y is kept, and forward goes into z. Input
		// (1, 0.5) gives (0.3, previous y, 0.5).
		moveAbility.moveDirection = new Vector3(joystick.x * 0.3f, moveAbility.moveDirection.y, joystick.y);
	}
}
