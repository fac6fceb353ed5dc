// The host's part: builds the game scene in code as the game's scene holds it (scenes are not files
// here), from small builders that the tests reuse for scenes of their own.
using System.Collections.Generic;
using GameCore;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	public const int Index = 1;

	public static GameObject Object(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
	{
		return Object(name, parent, position).AddComponent<T>();
	}

	public static Collider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	public static Text Text(string name, Transform parent) { return Add<Text>(name, parent); }

	public static Button Button(string name, Transform parent)
	{
		var button = Add<Button>(name, parent);
		button.gameObject.AddComponent<Image>();
		return button;
	}

	/// <summary>A creature: T on the root with a rigidbody, a body box, an audio source and a model
	/// holding the animator and a renderer. Abilities are added as children.</summary>
	public static T Creature<T>(string name, Vector3 position, Transform parent = null) where T : Animal
	{
		var root = Object(name, parent, position);
		root.AddComponent<Rigidbody>().useGravity = false;
		Box(root, new Vector3(1, 1, 2));
		root.AddComponent<AudioSource>();
		var model = Object("Model", root.transform);
		model.AddComponent<Animator>();
		model.AddComponent<MeshRenderer>();
		return root.AddComponent<T>();
	}

	/// <summary>An ability on its own child object of the animal, as the game's prefabs hold them.</summary>
	public static T Ability<T>(Component animal, string name = null) where T : Ability
	{
		return Add<T>(name ?? typeof(T).Name, animal.transform);
	}

	/// <summary>The trigger in front of the animal that tells the item checkers what it touches.</summary>
	public static PlayerTriggerCollider Trigger(Component animal)
	{
		var trigger = Add<PlayerTriggerCollider>("Trigger", animal.transform, new Vector3(0, 0, 1));
		Box(trigger.gameObject, new Vector3(2, 2, 2), true);
		return trigger;
	}

	public static T Stat<T>(Component animal, float regeneration = 0) where T : Stat
	{
		var stat = Ability<T>(animal);
		stat.regeneration = regeneration;
		return stat;
	}

	/// <summary>A food prefab: Food on the root, a solid box, and the model that shrinks as it is eaten.</summary>
	public static Food FoodPrefab(string name = "Meat")
	{
		var food = Host.Prefab(name, typeof(Food));
		Box(food, Vector3.one);
		Object("Model", food.transform).AddComponent<MeshRenderer>();
		return food.GetComponent<Food>();
	}

	public static GameObject Ground(float size = 400)
	{
		var ground = Object("Ground", null, new Vector3(0, -0.5f, 0));
		ground.layer = LayerMask.NameToLayer("Ground");
		Box(ground, new Vector3(size, 1, size));
		return ground;
	}

	public static GameManager GameManager(Transform canvas)
	{
		var manager = Add<GameManager>("GameManager");
		manager.moneyText = Text("Money", canvas);
		manager.infoText = Text("Info", canvas);
		manager.winScreen = Object("WinScreen", canvas);
		manager.winScreen.SetActive(false);
		manager.mapMarksContainer = Object("MapMarks").transform;
		return manager;
	}

	public static UIController UIController(Transform canvas)
	{
		var ui = Add<UIController>("UIController", canvas);
		ui.missionText = Text("MissionText", canvas);
		ui.missionTime = Text("MissionTime", canvas);
		ui.progressBar = Add<Image>("ProgressBar", canvas);
		ui.progressIcon = Add<Image>("ProgressIcon", canvas);
		ui.fadeImage = Add<Image>("Fade", canvas);
		return ui;
	}

	/// <summary>A mission manager (with its flash-task timer) and one mission object a list of tasks.</summary>
	public static MissionManager MissionManager(params Mission[] missions)
	{
		var manager = Add<MissionManager>("MissionManager");
		manager.tasksController = manager.gameObject.AddComponent<TasksController>();
		foreach (var mission in missions) mission.transform.SetParent(manager.transform, false);
		return manager;
	}

	public static Mission Mission(string name, params Task[] tasks)
	{
		var mission = Add<Mission>(name);
		mission.tasks = new List<Task>(tasks);
		return mission;
	}

	public static Task Task(TaskType type, int neededProgress, string name)
	{
		return new Task(type, 1) { neededProgress = neededProgress, name = name };
	}

	/// <summary>GamePrefabs spawning each prefab at its points (positions in the world).</summary>
	public static GamePrefabs Prefabs(params (string tag, GameObject prefab, Vector3[] points)[] items)
	{
		var prefabs = Add<GamePrefabs>("GamePrefabs");
		foreach (var item in items)
		{
			var points = Object(item.prefab.name + "Points");
			foreach (var point in item.points) Object("Point", points.transform, point);
			prefabs.items.Add(new GamePrefabs.GameItem { name = item.prefab.name, tag = item.tag, items = new[] { item.prefab }, pointsContainer = points.transform });
		}
		return prefabs;
	}

	/// <summary>The player with moving, eating, health and satiety; the Eat button calls Act.</summary>
	public static Player Player(Transform canvas, Vector3 position = default(Vector3))
	{
		var player = Creature<Player>("Wolf", position);
		Ability<MoveAbility>(player);
		var eat = Ability<EatAbility>(player);
		eat.trigger = Trigger(player);
		eat.button = Button("EatButton", canvas);
		eat.button.onClick.AddListener(eat.Act);
		Stat<Health>(player);
		Stat<Satiety>(player, -5);
		return player;
	}

	/// <summary>The example's scene: the player on the ground facing three pieces of meat, in a
	/// mission to eat them.</summary>
	public static void Build()
	{
		var canvas = Object("Canvas").transform;
		Ground();
		GameManager(canvas);
		UIController(canvas);
		Player(canvas);
		var mission = Mission("EatMission", Task(TaskType.Eat, 3, "Eat 3 pieces of meat"));
		mission.canWin = true;
		mission.winReward = 100;
		MissionManager(mission);
		Prefabs(("food", FoodPrefab().gameObject, new[] { new Vector3(0, 0.5f, 4), new Vector3(0, 0.5f, 7), new Vector3(0, 0.5f, 10) }));
	}
}
