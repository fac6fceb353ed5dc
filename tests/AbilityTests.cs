/*
 * Runs the game's abilities and stats through scenes built in code, moves the host's clock forward
 * and checks the values the game is expected to reach. Scene loads the player on the ground with
 * the game manager and UI under a canvas. Its callback adds more objects inside the same build,
 * which fills the locals that tests capture. AbilityWithButton wires a button to an ability's Act,
 * so a test can press buttons as a user would. Meat and Water place food and a water volume. Every
 * test ends by asserting that Host.errors is empty.
 */
using System;
using System.IO;
using GameCore;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AbilityTests : GameTest
{
	// The player (move, eat, health, satiety, trigger) on the ground with the HUD; add puts more on it.
	static Player Scene(Action<Player, Transform> add = null)
	{
		// The builder runs inside Load, so p is assigned by the time Scene returns it.
		Player p = null;
		Load(() =>
		{
			var c = GameScene.Object("Canvas").transform;
			GameScene.Ground();
			GameScene.GameManager(c);
			GameScene.UIController(c);
			p = GameScene.Player(c);
			// Extra objects go into the same build, so they exist from the scene's first frame
			// alongside the player.
			add?.Invoke(p, c);
		});
		return p;
	}

	// An active ability of the player with its button calling Act.
	static T AbilityWithButton<T>(Player p, Transform c) where T : ActiveAbility
	{
		var a = GameScene.Ability<T>(p);
		a.button = GameScene.Button(typeof(T).Name, c);
		// The click listener is the only link between button and ability, so invoking onClick here
		// does the same as calling Act.
		a.button.onClick.AddListener(a.Act);
		return a;
	}

	static Food Meat(Vector3 at, string tag = "food", float size = 1)
	{
		var f = GameScene.FoodPrefab();
		// The tag decides how the food is treated; the eat test passes "specialFood" for its boss
		// piece.
		f.tag = tag;
		f.GetComponentInChildren<Renderer>().size *= size;
		// The prefab is tagged and resized before cloning, so both changes carry into the
		// instance.
		return UnityEngine.Object.Instantiate(f, at, Quaternion.identity);
	}

	static void Water(Vector3 at)
	{
		var w = GameScene.Object("Water", null, at);
		// Layer 4 is Unity's built-in Water layer, which the surf test selects with
		// LayerMask.GetMask("Water", ...).
		w.layer = 4;
		GameScene.Box(w, new Vector3(20, 2, 20), true);
	}

	[Fact]
	public void AbilitiesFollowActivatorsAndDeactivatorsWithTheirButtons()
	{
		// Only Jump gets a new button; Eat's button comes with the player scene, since the test
		// reads eat.button.
		var p = Scene((p, c) => { AbilityWithButton<JumpAbility>(p, c); GameScene.Stat<Endurance>(p); });
		var jump = p.GetAbility<JumpAbility>();
		var eat = p.GetAbility<EatAbility>();
		// Jump starts active, while Eat starts off with no food in reach; the ability's object and
		// its button are shown and hidden together.
		Assert.True(jump.active && jump.gameObject.activeSelf && jump.button.gameObject.activeSelf);
		Assert.False(eat.active || eat.gameObject.activeSelf || eat.button.gameObject.activeSelf);
		// The same deactivator is added twice, yet the single removal below reactivates Jump, so a
		// repeated deactivator is held only once.
		jump.AddDeactivator(p);
		jump.AddDeactivator(p);
		// A deactivated ability also hides its button and makes it non-interactable.
		Assert.False(jump.active || jump.gameObject.activeSelf || jump.button.gameObject.activeSelf || jump.button.interactable);
		jump.RemoveDeactivator(p);
		Assert.True(jump.active && jump.button.gameObject.activeSelf && jump.button.interactable);
		var item = GameScene.Object("Item");
		eat.AddActivator(item);
		Assert.True(eat.active && eat.button.gameObject.activeSelf);
		UnityEngine.Object.Destroy(item);
		// Two steps let the deferred Destroy take effect and let Eat notice that its only
		// activator is gone.
		Host.Step(2);
		Assert.False(eat.active || eat.button.gameObject.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PassiveAbilitiesTickOnTheirRefreshTypeWaitOutDelayOnceAndStopWhenOff()
	{
		Satiety s = null;
		Endurance e = null;
		Sleepinness z = null;
		Scene((p, c) =>
		{
			// With -10, each stat drains from 100 at 10 per second, as the 95 after half a second
			// shows.
			s = GameScene.Stat<Satiety>(p, -10);
			e = GameScene.Stat<Endurance>(p, -10);
			// Endurance ticks every fixed step, hence the looser precision; Sleepinness ticks
			// every 0.5 s, so at exactly 0.5 s it has taken one tick of -5.
			e.type = PassiveAbility.RefreshType.FixedUpdate;
			z = GameScene.Stat<Sleepinness>(p, -10);
			z.type = PassiveAbility.RefreshType.TimedDelay;
			z.refreshTime = 0.5f;
		});
		// The delay is set after the load. Satiety is still 100 at 0.5 s, and at 1.5 s it has
		// drained only the last half second, to 95. The delay is then 0, so it is waited out once.
		s.delay = 1;
		Host.Run(0.5f);
		Assert.Equal(100, s.Value);
		Assert.Equal(95, e.Value, 1);
		Assert.Equal(95, z.Value);
		Host.Run(1);
		Assert.Equal(95, s.Value, 0);
		Assert.Equal(0, s.delay);
		// Sleepinness serves as the deactivating object; Satiety then stays at 95 for the next
		// second.
		s.AddDeactivator(z);
		Host.Run(1);
		Assert.Equal(95, s.Value, 0);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AnimalReadsItsCloudRowsAlsoAsACloneSizesItselfAndMovesItsMapMark()
	{
		var dir = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(dir, GameManager.balanceSheetId));
		// One Health row: base level 200, +10 per level, regeneration -4 and +1 per level. The
		// player, the wolf and its clone are all expected to take these values.
		File.WriteAllText(Path.Combine(dir, GameManager.balanceSheetId, "WolfAbilities.csv"), "name,baseLevel,perLevelBonus,regeneration,perLevelRegenerationBonus\nHealth,200,10,-4,1\n");
		// Points the sheet reader at the temporary folder; the finally block restores "Sheets" for
		// the other tests.
		SheetReader.folder = dir;
		try
		{
			Animal w = null, bot = null;
			var p = Scene((p, c) =>
			{
				p.useCloudData = true;
				p.mapMark = GameScene.Object("Mark");
				w = GameScene.Creature<Animal>("Wolf", Vector3.zero);
				w.useCloudData = true;
				w.transform.GetChild(0).localScale = Vector3.one * 2;
				GameScene.Stat<Health>(w);
				// The clone is made inside the build, so it is checked to read the same row as the
				// wolf it was copied from.
				bot = UnityEngine.Object.Instantiate(w, new Vector3(5, 0, 0), Quaternion.identity);
			});
			foreach (var a in new Animal[] { p, w, bot })
			{
				var h = a.GetAbility<Health>();
				Assert.Equal(200, h.Value);
				Assert.Equal(-4, h.regeneration);
				// The player is expected at √3 and the wolf and its clone at √48, which is four
				// times as large; the wolf's first child is scaled by 2.
				Assert.Equal(a == p ? Mathf.Sqrt(3) : Mathf.Sqrt(48), a.size, 3);
			}
			var hp = p.GetAbility<Health>();
			// Level 1 adds one bonus of each kind: 200 + 10 = 210 for the maximum and -4 + 1 = -3
			// for regeneration.
			hp.level = 1;
			hp.UpdateLevel();
			Assert.Equal(210, hp.maxValue);
			Assert.Equal(-3, hp.regeneration);
			// The map mark follows the player's x and z at a height of 12. It keeps only the 90
			// degree yaw and drops the 10 degree pitch.
			p.transform.position = new Vector3(1, 0, 2);
			p.transform.eulerAngles = new Vector3(10, 90, 0);
			Host.Step();
			Assert.Equal(new Vector3(1, 12, 2), p.mapMark.transform.position);
			Assert.Equal(new Vector3(0, 90, 0), p.mapMark.transform.eulerAngles);
		}
		finally { SheetReader.folder = "Sheets"; Directory.Delete(dir, true); }
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void JoystickDrivesThePlayersMoveAbility()
	{
		var p = Scene();
		var anim = p.animator;
		Input.axes["Vertical"] = 1;
		Host.Run(1);
		// After a second of full forward the player moves at speed 1 along z.
		Assert.Equal(1, p.rb.velocity.z, 3);
		Assert.True(anim.GetFloat("moveForward") > 0);
		Input.axes["Vertical"] = -1;
		Host.Step(2);
		// Full backward gives -0.3, so reversing runs at 0.3 of forward speed.
		Assert.Equal(-0.3f, p.rb.velocity.z, 3);
		Input.axes["Vertical"] = 1;
		Input.axes["Horizontal"] = 1;
		float yaw = p.transform.eulerAngles.y;
		Host.Step(10);
		// The expected speed and rotate are the two parts of (1, 0.3) normalised, since 1.09 = 1²
		// + 0.3². That gives speed ≈ 0.958 and rotate ≈ 0.287.
		Assert.Equal(1 / Mathf.Sqrt(1.09f), p.rb.velocity.magnitude, 3);
		Assert.Equal(0.3f / Mathf.Sqrt(1.09f), anim.GetFloat("rotate"), 3);
		// Yaw over the 10 steps is rotate × 90 × 0.02 per step: 0.287 × 1.8 × 10 ≈ 5.2 degrees.
		Assert.Equal(10 * 0.3f / Mathf.Sqrt(1.09f) * 90 * 0.02f, p.transform.eulerAngles.y - yaw, 1);
		Input.axes["Vertical"] = 0;
		Input.axes["Horizontal"] = 0;
		// With the sticks released, attackt = 0.5 keeps a speed of 1 for half a second: still 1 at
		// 0.4 s and 0 at 0.6 s.
		p.attackt = 0.5f;
		Host.Run(0.4f);
		Assert.Equal(1, p.rb.velocity.magnitude, 3);
		Host.Run(0.2f);
		Assert.Equal(0, p.rb.velocity.magnitude, 3);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EatButtonEatsTheFoodInTheTriggerOverFramesAndPays()
	{
		Food meat = null, boss = null;
		// The boss piece lies straight ahead at z 1.5 and is tagged specialFood and marked
		// special. The plain meat is half a unit to its side.
		var p = Scene((p, c) => { boss = Meat(new Vector3(0, 0, 1.5f), "specialFood"); boss.isSpecial = true; meat = Meat(new Vector3(0.5f, 0, 1.5f)); });
		var eat = p.GetAbility<EatAbility>();
		var h = p.GetAbility<Health>();
		h.Value = 50;
		Host.Step();
		// The plain meat is chosen first, although the boss piece is straight ahead.
		Assert.Same(meat, eat.food);
		Assert.True(eat.button.gameObject.activeSelf);
		eat.button.onClick.Invoke();
		Host.Step();
		// Each step eats 0.2/√3 ≈ 0.115 of a unit-size piece and heals 15 times that share, so a
		// whole piece heals 15.
		float share = 0.2f / Mathf.Sqrt(3);
		Assert.Equal(share, meat.progress, 3);
		Assert.Equal(50 + share * 15, h.Value, 2);
		Host.Run(1.5f);
		// The finished meat pays 20 and is destroyed, and health is 50 + 15. The eater then moves
		// on to the boss piece, which pays 200 more, 220 in all.
		Assert.Equal(20, GameManager.Instance.Money);
		Assert.Equal(65, h.Value, 2);
		Assert.True(meat == null);
		Assert.Same(boss, eat.food);
		eat.button.onClick.Invoke();
		Host.Run(0.5f);
		Assert.Equal(220, GameManager.Instance.Money);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void InfiniteFoodRegrowsAndOnlyThePlayerIsPaid()
	{
		Food meat = null, bait = null;
		EatAbility bot = null;
		var p = Scene((p, c) =>
		{
			meat = Meat(new Vector3(0, 0, 1.5f));
			meat.infinite = true;
			// The bear is 50 units away with its own trigger and its own bait, so the two eaters
			// never share food.
			var b = GameScene.Creature<Animal>("Bear", new Vector3(50, 0, 0));
			bot = GameScene.Ability<EatAbility>(b);
			bot.trigger = GameScene.Trigger(b);
			GameScene.Stat<Health>(b);
			bait = Meat(new Vector3(50, 0, 1.5f));
		});
		var eat = p.GetAbility<EatAbility>();
		bot.GetAbility<Health>().Value = 50;
		p.GetAbility<Health>().Value = 50;
		Host.Step();
		// Both eaters start eating by calling Act directly, with no buttons.
		eat.Act();
		bot.Act();
		Host.Run(1.5f);
		// Only the player's meal pays, yet both heal 15. The infinite meat survives with its
		// progress back below 0.2 and stays the player's food, but eating has stopped. The bear's
		// bait is used up.
		Assert.Equal(20, GameManager.Instance.Money);
		Assert.Equal(65, p.GetAbility<Health>().Value, 2);
		Assert.True(meat != null && meat.progress < 0.2f);
		Assert.Same(meat, eat.food);
		Assert.False(eat.isEating);
		Assert.Equal(65, bot.GetAbility<Health>().Value, 2);
		Assert.True(bait == null);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DrinkingAndRefillingWorkInWaterOnly()
	{
		DrinkAbility drink = null;
		RefillAirAbility air = null;
		var p = Scene((p, c) =>
		{
			var t = p.GetComponentInChildren<PlayerTriggerCollider>();
			drink = AbilityWithButton<DrinkAbility>(p, c);
			drink.trigger = t;
			air = GameScene.Ability<RefillAirAbility>(p);
			air.trigger = t;
			air.waterSpray = GameScene.Add<ParticleSystem>("Spray", p.transform);
			GameScene.Stat<WaterStat>(p);
		});
		var w = p.GetAbility<WaterStat>();
		// Out of water the drink button stays hidden and the water stat does not move for a
		// second.
		w.Value = 10;
		Host.Run(1);
		Assert.False(drink.button.gameObject.activeSelf);
		Assert.Equal(10, w.Value);
		Water(new Vector3(0, 0, 30));
		p.transform.position = new Vector3(0, 0, 30);
		Host.Step();
		// Reset after the step, so the values below count only from the press.
		w.Value = 10;
		Assert.True(drink.button.gameObject.activeSelf);
		// A press adds 20 at once, from 10 to 30; a further second in the water brings it to 50.
		drink.button.onClick.Invoke();
		Assert.Equal(30, w.Value);
		Host.Run(1);
		Assert.Equal(50, w.Value, 0);
		// Leaving the water hides the button and stops the gain.
		p.transform.position = Vector3.zero;
		Host.Step();
		Assert.False(drink.button.gameObject.activeSelf);
		w.Value = 10;
		Host.Run(1);
		Assert.Equal(10, w.Value);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GrabCarriesFoodBlocksAttackAndFeedsYoungOnesOnRelease()
	{
		GrabAbility grab = null;
		AttackAbility attack = null;
		MakeChildAbility make = null;
		Food big = null;
		var p = Scene((p, c) =>
		{
			var t = p.GetComponentInChildren<PlayerTriggerCollider>();
			attack = AbilityWithButton<AttackAbility>(p, c);
			grab = AbilityWithButton<GrabAbility>(p, c);
			grab.triggerCollider = t;
			grab.mouth = GameScene.Object("Mouth", p.transform, new Vector3(0, 0.5f, 1)).transform;
			grab.buttonImage = grab.button.GetComponent<Image>();
			grab.feedSprite = new Sprite();
			make = AbilityWithButton<MakeChildAbility>(p, c);
			make.triggerCollider = t;
			make.childsTimerBar = GameScene.Add<StatBar>("ChildsTimer", c);
			t.transform.localPosition = new Vector3(0, 1.05f, 1); // at the mouth, clear of the ground
			big = Meat(new Vector3(0, 0, 1.5f), "food", 3);
		});
		// The player activates Attack itself; carrying food takes Attack away and releasing gives
		// it back.
		attack.AddActivator(p);
		Host.Step();
		// Only the size-3 piece is in reach, so the button stays hidden and Act grabs nothing.
		Assert.False(grab.button.gameObject.activeSelf);
		grab.Act();
		Assert.Null(grab.foodInMouth);
		// The big piece is sent far off and a normal piece is placed where it was.
		big.transform.position = Vector3.one * 100;
		var meat = Meat(new Vector3(0, 0, 1.5f));
		Host.Step();
		grab.button.onClick.Invoke();
		Host.Step();
		Assert.Same(meat, grab.foodInMouth);
		Assert.True(grab.button.gameObject.activeSelf);
		Assert.False(attack.active);
		p.transform.position = new Vector3(3, 0, 0);
		Host.Step();
		// Carried food keeps the mouth's offset (0, 0.5, 1) from the player at (3, 0, 0).
		Assert.Equal(new Vector3(3, 0.5f, 1), meat.transform.position);
		grab.button.onClick.Invoke();
		Host.Step();
		// Release unparents the food and reactivates Attack.
		Assert.Null(meat.transform.parent);
		Assert.True(attack.active);
		ChildAbility cub = null;
		Host.Hold(() =>
		{
			cub = GameScene.Ability<ChildAbility>(GameScene.Creature<Animal>("Cub", new Vector3(2, 0, 1)));
			cub.transform.parent.tag = "ally";
			// A fox that grabs but raises no young ones has the young one in reach too.
			var fox = GameScene.Creature<Animal>("Fox", new Vector3(1, 0, 0.5f));
			GameScene.Ability<AttackAbility>(fox);
			GameScene.Ability<GrabAbility>(fox).triggerCollider = GameScene.Trigger(fox);
		});
		// Each round shows the feed sprite on the button once food is held near the cub. The
		// second Act feeds the cub, which sends the meat to y = -9999 and hides the button; a new
		// piece is then placed at the player.
		for (int i = 0; i < 3; i++)
		{
			Assert.True(make.childsTimerBar.gameObject.activeSelf);
			grab.Act();
			Host.Step();
			Assert.Same(grab.feedSprite, grab.buttonImage.sprite);
			Assert.Same(meat, grab.foodInMouth);
			grab.Act();
			Assert.Equal(-9999, meat.transform.position.y);
			Assert.False(grab.button.gameObject.activeSelf);
			meat = Meat(new Vector3(3, 0, 1.5f));
			Host.Step();
		}
		// After three feedings the young ones' timer bar is gone.
		Assert.False(make.childsTimerBar.gameObject.activeSelf);
		// With the cub moved away, a release drops the meat normally instead of feeding it.
		cub.animal.transform.position = new Vector3(60, 0, 0);
		Host.Step();
		grab.Act();
		Host.Step();
		grab.Act();
		Assert.NotEqual(-9999, meat.transform.position.y);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void JumpAndHowlSpendAndRestoreEnduranceByLevel()
	{
		JumpAbility jump = null;
		HowlAbility howl = null;
		btnCd cd = null;
		var p = Scene((p, c) =>
		{
			jump = AbilityWithButton<JumpAbility>(p, c);
			// Level 0 uses ×1 and level 1 uses ×1.5.
			jump.perLevelMultiplier = new[] { 1, 1.5f };
			howl = AbilityWithButton<HowlAbility>(p, c);
			cd = GameScene.Add<btnCd>("Cd", howl.button.transform);
			cd.gameObject.AddComponent<Image>();
			// The cooldown display is started by the same click, after Act, since it is added
			// later.
			howl.button.onClick.AddListener(() => cd.SetTimer(30));
			GameScene.Stat<Endurance>(p);
		});
		var e = p.GetAbility<Endurance>();
		Host.Step();
		Assert.True(howl.button.gameObject.activeSelf);
		jump.button.onClick.Invoke();
		// A jump costs 10 endurance and launches at (0, 5, 3); at level 1 it is 1.5 times that,
		// (0, 7.5, 4.5).
		Assert.Equal(90, e.Value);
		Assert.Equal(new Vector3(0, 5, 3), p.rb.velocity);
		jump.level = 1;
		jump.UpdateLevel();
		jump.button.onClick.Invoke();
		Assert.Equal(new Vector3(0, 7.5f, 4.5f), p.rb.velocity);
		p.rb.velocity = Vector3.zero;
		// Howl at level 2 restores 25.1 endurance, from 50 to 75.1.
		e.Value = 50;
		howl.level = 2;
		howl.button.onClick.Invoke();
		Assert.Equal(75.1f, e.Value, 3);
		// Howling holds the player still for about 3 s: zero forward speed at 2.9 s and speed 1 at
		// 3.1 s.
		Input.axes["Vertical"] = 1;
		Host.Run(2.9f);
		Assert.Equal(0, p.rb.velocity.z);
		Assert.False(howl.button.interactable);
		Host.Run(0.2f);
		Assert.Equal(1, p.rb.velocity.z, 3);
		// The button stays non-interactable through 19.9 s after the press and is interactable
		// again by 20.1 s.
		Host.Run(16.8f);
		Assert.False(howl.button.interactable);
		Host.Run(0.2f);
		Assert.True(howl.button.interactable);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void FlyTakesOffClimbsToTheCapAndLandsNearGround()
	{
		FlyAbility fly = null;
		var p = Scene((p, c) =>
		{
			fly = GameScene.Ability<FlyAbility>(p);
			fly.trigger = p.GetComponentInChildren<PlayerTriggerCollider>();
			fly.flyButton = GameScene.Object("Fly", c);
			fly.landButton = GameScene.Object("Land", c);
			fly.controls = GameScene.Object("Controls", c);
			// Each flight stat lists one entry per level; level 1 picks the second entry.
			GameScene.Ability<FlightSpeedAbility>(p).perLevelStats = new[] { 0.2f, 0.4f };
			GameScene.Ability<FlightVectorAbility>(p).perLevelStats = new[] { 30f, 60 };
			GameScene.Ability<FlightDistanceAbility>(p).perLevelStats = new[] { 1f, 2 };
			GameScene.Ability<FatigueAbility>(p).perLevelStats = new[] { 1f, 3 };
		});
		var move = p.GetAbility<MoveAbility>();
		Host.Step();
		Assert.True(fly.flyButton.activeSelf && p.rb.useGravity && move.active);
		Assert.False(fly.landButton.activeSelf || fly.controls.activeSelf);
		// In flight, gravity and walking are off, both buttons are hidden and the flight controls
		// are shown. Holding forward climbs at 0.75 vertically.
		fly.Activate();
		Input.axes["Vertical"] = 1;
		Host.Run(2);
		Assert.False(p.rb.useGravity || move.active || fly.flyButton.activeSelf || fly.landButton.activeSelf);
		Assert.True(fly.controls.activeSelf);
		Assert.Equal(0.75f, p.rb.velocity.y, 3);
		// Pushing down for two seconds brings the player near the ground, where the land button
		// appears.
		Input.axes["Vertical"] = -1;
		Host.Run(2);
		Assert.True(fly.landButton.activeSelf);
		fly.Deactivate();
		Assert.True(p.rb.useGravity && move.active && fly.flyButton.activeSelf);
		Assert.False(fly.landButton.activeSelf || fly.controls.activeSelf);
		// Levels up each ability whose name starts with F, except fly itself.
		foreach (var a in p.abilities)
			if (a.name.StartsWith("F") && a != fly)
			{
				a.level = 1;
				a.UpdateLevel();
			}
		// The second entries now apply: 60 degrees, distance 2 and fatigue 3.
		Assert.Equal(60, fly.rotateAngles);
		Assert.Equal(2, p.GetAbility<FlightDistanceAbility>().currentDistance);
		Assert.Equal(3, p.GetAbility<FatigueAbility>().currentFatigue);
		// Starting at 74.8 with Up held, the climb stops at 74.9, the height cap; the expected
		// speeds are 1.5 up and 1.2 forward.
		p.transform.position = Vector3.up * 74.8f;
		fly.Activate();
		fly.Up(true);
		Input.axes["Vertical"] = 1;
		Host.Run(2);
		Assert.Equal(74.9f, p.transform.position.y, 3);
		Assert.Equal(1.5f, p.rb.velocity.y, 3);
		Assert.Equal(1.2f, p.rb.velocity.z, 2);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WallMoveTurnsUpAWallAndFallsOffUntilContact()
	{
		Player p = null;
		WallMoveAbility wall = null;
		Load(() =>
		{
			GameScene.Ground();
			GameScene.Box(GameScene.Object("Wall", null, new Vector3(0, 0, 7.5f)), Vector3.one * 10).gameObject.layer = LayerMask.NameToLayer("Ground");
			p = GameScene.Creature<Player>("Lizard", new Vector3(0, 0, 1.6f));
			wall = GameScene.Ability<WallMoveAbility>(p);
			wall.raycastMask = LayerMask.GetMask("Ground");
			wall.buttonFall = GameScene.Object("Fall");
			GameScene.Stat<Endurance>(p);
		});
		Input.axes["Vertical"] = 1;
		// Half a second walking into the wall turns the forward direction up it, shows the fall
		// button and costs 0.5 endurance.
		Host.Run(0.5f);
		Assert.True(p.transform.forward.y > 0.5f);
		Assert.True(wall.buttonFall.activeSelf);
		Assert.Equal(99.5f, p.GetAbility<Endurance>().Value, 2);
		// Lifted into the air and made to fall off, the lizard gets gravity back, the fall button
		// is hidden and its pitch returns to 0.
		p.transform.position = new Vector3(0, 10, -20);
		wall.FallOff();
		Host.Step(5);
		Assert.True(p.rb.useGravity);
		Assert.False(wall.buttonFall.activeSelf);
		Assert.Equal(0, p.transform.eulerAngles.x);
		// Back on the ground, contact turns gravity off again within three steps.
		p.transform.position = new Vector3(0, 0, -20);
		Host.Step(3);
		Assert.False(p.rb.useGravity);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WaterSurfSlowsMovingOnceInWaterAndUndoesItOnLeaving()
	{
		var p = Scene((p, c) =>
		{
			GameScene.Ability<WaterSurfAbility>(p).layerMask = LayerMask.GetMask("Water", "Ground");
			Water(new Vector3(0, 0, 30));
		});
		var move = p.GetAbility<MoveAbility>();
		Input.axes["Vertical"] = 1;
		p.transform.position = new Vector3(0, 0, 30);
		Host.Run(1);
		// In water the move multiplier drops to 0.3, which slows forward speed to 0.3, and the
		// player rises.
		Assert.Equal(0.3f, move.speedMultiplyer, 4);
		Assert.Equal(0.3f, p.rb.velocity.z, 3);
		Assert.True(p.rb.velocity.y > 0);
		p.transform.position = Vector3.zero;
		Host.Step(2);
		// Two steps after leaving the water the multiplier is back to 1.
		Assert.Equal(1, move.speedMultiplyer, 4);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void StatsStayInRangeRegenerateAndHealthDiesOnce()
	{
		KeepStatsMaxedAbility keep = null;
		var p = Scene((p, c) =>
		{
			// Endurance regenerates at 10 per second.
			GameScene.Stat<Endurance>(p, 10);
			GameScene.Stat<Sleepinness>(p);
			GameScene.Stat<WaterStat>(p);
			keep = GameScene.Ability<KeepStatsMaxedAbility>(p);
			keep.isPlayer = true;
		});
		var h = p.GetAbility<Health>();
		var s = p.GetAbility<Satiety>();
		var e = p.GetAbility<Endurance>();
		// With KeepStatsMaxed on, all three stats are back at 100 within two steps.
		h.Value = s.Value = e.Value = 50;
		Host.Step(2);
		Assert.True(h.Value + s.Value + e.Value == 300);
		// With it off, the stats only regenerate: satiety goes from 50 to 90 and endurance from 50
		// to 70 in 2 s.
		keep.AddDeactivator(p);
		e.Value = 50;
		Host.Run(2);
		Assert.Equal(90, s.Value, 1);
		Assert.Equal(70, e.Value, 1);
		// Values are clamped to 0 to 100 when set.
		s.Value = -5;
		e.Value = 500;
		Assert.Equal(0, s.Value);
		Assert.Equal(100, e.Value);
		// A maxValueMultiplier of 2 raises the cap to 200.
		h.maxValueMultiplier = 2;
		h.Value = 500;
		Assert.Equal(200, h.Value);
		h.ApplyDamage(50, false, false);
		Assert.Equal(150, h.Value);
		// lastDamage records the real time of the hit.
		Assert.Equal(Time.realtimeSinceStartup, h.lastDamage);
		int deaths = 0;
		h.Death += x => deaths++;
		// Across these two fatal hits Death fires once, and health ends at 0.
		h.ApplyDamage(1, true, true);
		h.Value = 50;
		h.ApplyDamage(1, true, false);
		Assert.Equal(0, h.Value);
		Assert.Equal(1, deaths);
		Assert.Empty(Host.errors);
	}
}
