/*
 * AI-controlled creature. Each frame it feeds the path finder's direction into MoveAbility. When
 * asked, it turns to face its target once reached, as long as it is still alive. At start it
 * creates a coloured map mark by role, and on destruction it removes itself from BotManager.
 */
using UnityEngine;

public class Bot : Animal {
	private MoveAbility moveAbility;
	private PathFindAbility pathFindAbility;
	public bool mustLookOnTarget;
	[HideInInspector]
	public Transform spawnPoint;
	private Health health;

	/// <summary>
	/// Runs after Awake, so the ability cache is already built when these lookups happen.
	/// </summary>
	private void Start() {
		moveAbility = GetAbility<MoveAbility>();
		pathFindAbility = GetAbility<PathFindAbility>();
		CreateMark();
		health = GetAbility<Health>();
	}

	private void CreateMark() {
		// Allies get a mark 10 units up, green for children and yellow otherwise. Bosses get a red
		// mark at their own position. Other bots get none.
		if (GetAbility<AllyAbility>()) {
			var original = GamePrefabs.Instance.mapMark;
			mapMark = Instantiate(original, transform.position + Vector3.up * 10, original.transform.rotation);
			mapMark.transform.SetParent(GameCore.GameManager.Instance.mapMarksContainer);
			Renderer mapMarkMesh = mapMark.GetComponentInChildren<Renderer>();
			var mat = mapMarkMesh.material;
			if (GetAbility<ChildAbility>()) {
				mat.color = Color.green;
			} else {
				mat.color = Color.yellow;
			}
		} else if (GetAbility<BossAbility>()) {
			var original = GamePrefabs.Instance.mapMark;
			mapMark = Instantiate(original, transform.position, original.transform.rotation);
			mapMark.transform.parent = GameCore.GameManager.Instance.mapMarksContainer;
			Renderer mapMarkMesh = mapMark.GetComponentInChildren<Renderer>();
			var mat = mapMarkMesh.material;
			mat.color = Color.red;
		}
	}

	protected override void Update() {
		base.Update();
		if (pathFindAbility.active) {
			// The world-space direction is converted to the bot's local axes before MoveAbility
			// receives it.
			Vector3 dir = transform.InverseTransformDirection(pathFindAbility.moveDirection);
			moveAbility.moveDirection = dir;
		}
		if (mustLookOnTarget && pathFindAbility.TargetReached && health != null && health.Value > 0) {
			transform.LookAt(pathFindAbility.target.position.XZ(transform.position));
		}
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		// Skipped when the manager or its bot list is absent.
		if (BotManager.Instance != null && BotManager.Instance.bots != null) {
			BotManager.Instance.RemoveBot(this);
		}
	}
}
