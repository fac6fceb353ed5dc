/*
 * Tests the game's interface, camera and helper components one at a time. Each test builds a small
 * scene through Scene or the inherited Load, then drives it with direct calls, simulated pointer
 * and touch input, and Host frames. It then checks positions, slider values, sprites and saved
 * PlayerPrefs. Shared builders (Audio, MakeBar, Ragdoll) give several tests the same scene. Near
 * compares vectors within a tolerance where floating-point results rule out exact equality.
 * Several tests finish by asserting that Host.errors is empty, so any error logged along the way
 * fails them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class InterfaceTests : GameTest
{
	/// <summary>
	/// Two distinct sprite instances, so Assert.Same can tell which state a button or a bar tile is
	/// showing.
	/// </summary>
	static readonly Sprite on = new Sprite(), off = new Sprite();

	/// <summary>
	/// Load takes a callback, so the builder's result is caught in a local and handed back once
	/// Load returns; had the callback not run, the caller would get default(T).
	/// </summary>
	static T Scene<T>(System.Func<T> build) { T made = default(T); Load(() => made = build()); return made; }

	/// <summary>
	/// Passes when the two vectors lie less than 0.01 apart; the failure message prints both of
	/// them.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

	// Each slider's change calls SaveSoundValue; the build moves one before Awake.
	static AudioSettings Audio() => Scene(() =>
	{
		var a = GameScene.Add<AudioSettings>("Audio");
		a.musicSource = a.gameObject.AddComponent<AudioSource>();
		a.imageSoundButton = GameScene.Add<Image>("Sound"); a.imageMusicButton = GameScene.Add<Image>("Music");
		a.soundEnabled = a.musicEnabled = on; a.soundDisabled = a.musicDisabled = off;
		a.soundSlider = GameScene.Add<Slider>("SoundSlider"); a.musicSlider = GameScene.Add<Slider>("MusicSlider");
		a.soundSlider.onValueChanged.AddListener(v => a.SaveSoundValue());
		a.musicSlider.onValueChanged.AddListener(v => a.SaveSoundValue());
		a.soundSlider.value = 0.3f;
		return a;
	});

	[Fact]
	public void AudioSwitchesZeroTheSlidersAndRestoreTheLevels()
	{
		var a = Audio();
		// The 0.3 set during the build does not stick: once the scene has started, all four prefs
		// and the sound slider are expected to read 1.
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "sound", "music", "soundOnOff", "musicOnOff" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal(1, a.soundSlider.value);
		// Switching sound off must zero the slider, save 0 for soundOnOff and show the off sprite;
		// switching it back must restore the 0.7 set here.
		a.soundSlider.value = 0.7f;
		a.btnSoundOnOff();
		Assert.Equal(0, a.soundSlider.value);
		Assert.Equal(0, PlayerPrefs.GetInt("soundOnOff"));
		Assert.Same(off, a.imageSoundButton.sprite);
		a.btnSoundOnOff();
		Assert.Equal(0.7f, a.soundSlider.value);
		// Dragging the music slider to zero goes through the SaveSoundValue listener, which the
		// next assertion expects to record music as switched off.
		a.musicSlider.value = 0;
		Assert.Equal(0, PlayerPrefs.GetInt("musicOnOff"));
		// Switching music back on from a zero slider is expected to give a volume of 0.5 rather
		// than 0.
		a.btnMusicOnOff();
		Assert.Equal(0.5f, a.musicSource.volume);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AudioStartsFromTheSavedSettingsAndKeepsAnOffLevel()
	{
		// Saved state before the scene loads: sound at 0.6 but switched off, music at 0.4 with its
		// switch left at the default.
		PlayerPrefs.SetFloat("sound", 0.6f); PlayerPrefs.SetInt("soundOnOff", 0); PlayerPrefs.SetFloat("music", 0.4f);
		var a = Audio();
		// The off switch shows as a zero slider, yet the 0.6 level is kept and comes back when
		// sound is switched on below.
		Assert.Equal(0, a.soundSlider.value);
		Assert.Equal(0.4f, a.musicSource.volume);
		// The music button moves the source's volume between 0 and the saved 0.4.
		a.btnMusicOnOff();
		Assert.Equal(0, a.musicSource.volume);
		a.btnSoundOnOff();
		Assert.Equal(0.6f, a.soundSlider.value);
		a.btnMusicOnOff();
		Assert.Equal(0.4f, a.musicSource.volume);
	}

	/// <summary>
	/// Builds a five-slot bar from one template tile under a Tiles parent, the tile holding an On
	/// child, plus a 200 by 20 OnTiles strip used by the Tiled type.
	/// </summary>
	static Bar MakeBar(Bar.Type type) => Scene(() =>
	{
		var bar = GameScene.Add<Bar>("Bar");
		bar.type = type; bar.total = 5; bar.availableSprite = on; bar.unavailableSprite = off;
		// Only one tile is created here; the five-entry comparisons below need the bar itself to
		// fill the Tiles parent up to total.
		bar.startBarTile = GameScene.Add<Image>("Tile", GameScene.Object("Tiles").transform);
		GameScene.Add<Image>("On", bar.startBarTile.transform);
		bar.onTiles = GameScene.Add<Image>("OnTiles");
		bar.onTiles.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 20);
		return bar;
	});

	[Fact]
	public void BarShowsTheFirstTilesAndMarksTheUnavailable()
	{
		var bar = MakeBar(Bar.Type.LayoutGroup);
		var tiles = bar.startBarTile.transform.parent.Childs();
		// Fill 2 shows the On child of the first two tiles; MaxValue 3 gives the first three the
		// available sprite and the last two the unavailable one.
		bar.Fill = 2;
		bar.MaxValue = 3;
		Assert.Equal(new[] { true, true, false, false, false }, tiles.Select(t => t.GetChild(0).gameObject.activeSelf));
		Assert.Equal(new[] { on, on, on, off, off }, tiles.Select(t => t.GetComponent<Image>().sprite));
		bar = MakeBar(Bar.Type.Tiled);
		// In Tiled mode the strip width follows Fill over total: 200 × 3 / 5 = 120, with the
		// height left at 20.
		bar.Fill = 3;
		Assert.Equal(new Vector2(120, 20), bar.onTiles.rectTransform.sizeDelta);
	}

	[Fact]
	public void CooldownBlocksTheButtonAndFillsDown()
	{
		// The cooldown sits under a button and has to reach it through GetComponentInParent.
		var cd = Scene(() => GameScene.Add<btnCd>("Cooldown", GameScene.Button("JumpButton", null).transform));
		cd.CD_multiplier = 0.5f;
		var image = cd.gameObject.AddComponent<Image>();
		// Starting the image disabled lets the test prove that the timer turns it on.
		image.enabled = false;
		Host.Step();
		// The expected numbers fit the 4 s timer scaled by the 0.5 multiplier to 2 s. After 1 s
		// the fill is 0.5 and the button is blocked. At 2.1 s the button is interactable again and
		// the fill is 0.
		cd.SetTimer(4);
		Host.Run(1);
		Assert.False(cd.GetComponentInParent<Button>().interactable);
		Assert.True(image.enabled);
		Assert.Equal(0.5f, image.fillAmount, 2);
		Host.Run(1.1f);
		Assert.True(cd.GetComponentInParent<Button>().interactable);
		Assert.Equal(0, image.fillAmount);
	}

	[Fact]
	public void PanelSlidesOutAndBackIgnoringClicksMidway()
	{
		// The panel starts closed at local (10, 0, 0).
		var p = Scene(() => GameScene.Add<ShowHidePanel>("Panel", null, new Vector3(10, 0, 0)));
		p.openDirection = Vector2.up;
		p.openButton = GameScene.Object("Open"); p.closeButton = GameScene.Object("Close");
		Host.Step();
		// The second click lands half a second into the opening slide and must be ignored. After
		// 1.1 s in all, the panel rests fully open, 50 units up along openDirection.
		p.ShowHide();
		Host.Run(0.5f);
		p.ShowHide();
		Host.Run(0.6f);
		Near(new Vector3(10, 50, 0), p.transform.localPosition);
		// While closing, the close button is still shown halfway through. Once the slide ends, the
		// panel is back at its start, the open button shows and the close button is hidden.
		p.ShowHide();
		Host.Run(0.5f);
		Assert.True(p.closeButton.activeSelf);
		Host.Run(0.6f);
		Near(new Vector3(10, 0, 0), p.transform.localPosition);
		Assert.True(p.openButton.activeSelf);
		Assert.False(p.closeButton.activeSelf);
	}

	[Fact]
	public void ControlsPanelGivesTheDragOverScreenHeight()
	{
		var c = Scene(() => GameScene.Add<ControlsPanel>("Controls"));
		Screen.height = 540;
		// The pointer goes from (100, 100) to (154, 127) in two drags, 54 by 27 pixels in all. The
		// next frame reports (-0.5, -0.25), keeping the 2:1 ratio with the sign reversed.
		c.PointerDown(new PointerEventData { position = new Vector2(100, 100) });
		c.Drag(new PointerEventData { position = new Vector2(127, 100) });
		c.Drag(new PointerEventData { position = new Vector2(154, 127) });
		Host.Step();
		Near(new Vector3(-0.5f, -0.25f, 0), c.currentVector);
		// A frame without a new drag brings the vector back to zero, and leaving the panel clears
		// active.
		Host.Step();
		Assert.Equal(Vector3.zero, c.currentVector);
		c.PointerExit(null);
		Assert.False(c.active);
	}

	[Fact]
	public void PinchZoomsWithinTheLimitsAndOneFingerPansSlowerZoomedIn()
	{
		var cam = Scene(() =>
		{
			var map = GameScene.Add<PinchZoom>("Map");
			map.gameObject.AddComponent<RectTransform>();
			map.mapCamera = GameScene.Add<Camera>("MapCamera");
			map.mapCamera.orthographicSize = 20;
			return map.mapCamera;
		});
		// Replaces the touch list with one touch per delta, the fingers 100 pixels apart along x,
		// then runs one frame.
		void Touch(params Vector2[] deltas)
		{
			Input.touchList.Clear();
			Input.touchList.AddRange(deltas.Select((d, i) => new Touch { position = Vector2.right * 100 * i, deltaPosition = d }));
			Host.Step();
		}
		// At orthographic size 20, a one-finger drag of (2, 1) moves the camera by (-10, 0, -5):
		// five units per pixel, reversed, with screen y mapped onto world z.
		Touch(new Vector2(2, 1));
		Near(new Vector3(-10, 0, -5), cam.transform.position);
		// The second finger moving 20 pixels toward the first leaves the size at 20, the most this
		// setup allows.
		Touch(Vector2.zero, new Vector2(-20, 0));
		Assert.Equal(20, cam.orthographicSize);
		// Spreading the fingers by 20 pixels halves the size to 10.
		Touch(Vector2.zero, new Vector2(20, 0));
		Assert.Equal(10, cam.orthographicSize);
		// The same one-finger drag now moves the camera only (-5, 0, -2.5), half as far, matching
		// the halved size.
		Touch(new Vector2(2, 1));
		Near(new Vector3(-15, 0, -7.5f), cam.transform.position);
		// Spreading again stops at 7, the least size allowed here.
		Touch(Vector2.zero, new Vector2(20, 0));
		Assert.Equal(7, cam.orthographicSize);
	}

	[Fact]
	public void CameraRigFollowsItsReplacerWithHardOrSoftenedPitch()
	{
		var player = Scene(() =>
		{
			var wolf = GameScene.Object("Player").transform;
			// The main rig starts as a child of the player at offset (0, 3, -5) with a pitch of
			// its own of 20; the up camera has a pitch of -10.
			GameScene.Add<CameraRig>("Camera", wolf, new Vector3(0, 3, -5)).transform.localEulerAngles = new Vector3(20, 0, 0);
			GameScene.Add<CameraRig>("UpCamera", wolf).transform.localEulerAngles = new Vector3(-10, 0, 0);
			return wolf;
		});
		CameraRig rig = Object.FindObjectsOfType<CameraRig>()[0], up = Object.FindObjectsOfType<CameraRig>()[1];
		// After loading, the rig has been detached from the player, so it follows the player frame
		// by frame rather than through the hierarchy.
		Assert.Null(rig.transform.parent);
		player.position = new Vector3(10, 0, 0);
		player.eulerAngles = new Vector3(20, 90, 0);
		// The player is pitched 20 and turned 90. The rig sits at the offset in player space, and
		// its pitch is 30: its own 20 plus half the player's 20. The up camera gets -10 + 10 = 0,
		// so it looks straight along +x.
		Host.Step();
		Near(player.TransformPoint(new Vector3(0, 3, -5)), rig.transform.position);
		Near(new Vector3(30, 90, 0), rig.transform.eulerAngles);
		Near(Vector3.right, up.transform.forward);
		player.eulerAngles = new Vector3(-30, 90, 0);
		// With the player pitched -30, the softened rig gives 20 - 15 = 5.
		Host.Step();
		Near(new Vector3(5, 90, 0), rig.transform.eulerAngles);
		// hardRig adds the whole pitch: 20 - 30 = -10, read back as 350.
		rig.hardRig = true;
		Host.Step();
		Near(new Vector3(350, 90, 0), rig.transform.eulerAngles);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SmoothFollowDampsTowardsTheTargetAndStopsShortOfAWall()
	{
		var f = Scene(() => { var s = GameScene.Add<SmoothFollow>("Camera", null, new Vector3(0, 2, 0)); s.transparentRenderers = new Renderer[] { GameScene.Add<MeshRenderer>("Body") }; return s; });
		f.transparencyByDistanceCurve = AnimationCurve.Linear(0, 0, 1, 1);
		f.wallClipStartPos = GameScene.Object("Head", null, new Vector3(0, 2, 0)).transform;
		f.target = GameScene.Object("Target", null, new Vector3(0, 2, -10)).transform;
		f.positionDamping = 5;
		f.wallClipMask = LayerMask.GetMask("Ground");
		// With damping 5, one frame closes a tenth of the 10-unit gap to the target, bringing the
		// camera to z = -1.
		Host.Step();
		Near(new Vector3(0, 2, -1), f.transform.position);
		// A wall 1 deep at z = -5, on the Ground layer that wallClipMask names, stands between the
		// head and the target.
		var wall = GameScene.Object("Wall", null, new Vector3(0, 2, -5));
		wall.layer = LayerMask.NameToLayer("Ground");
		GameScene.Box(wall, new Vector3(4, 4, 1));
		f.useWallClip = true;
		// With wall clipping on, the camera comes to z = -2.7, short of the wall's near face at
		// -4.5. The expected alpha of 0.27 is a tenth of that 2.7 distance from the head.
		Host.Run(3);
		Near(new Vector3(0, 2, -2.7f), f.transform.position);
		Assert.Equal(0.27f, f.transparentRenderers[0].material.color.a, 2);
	}

	[Fact]
	public void SkyboxBlendsFarPlaneAndFogByDepthBetweenMarkers()
	{
		var sky = Scene(() => GameScene.Add<SkyboxManager>("Sky"));
		var cam = GameScene.Add<Camera>("Camera", null, new Vector3(0, -10, 0));
		cam.tag = "MainCamera";
		sky.up = GameScene.Object("Up").transform;
		// Depth markers at y = 0 and y = -20.
		sky.down = GameScene.Object("Down", null, new Vector3(0, -20, 0)).transform;
		sky.fogSurface = Color.white;
		float[] Fog() => new[] { RenderSettings.skybox.GetFloat("_Blend"), cam.farClipPlane, RenderSettings.fogStartDistance, RenderSettings.fogEndDistance, RenderSettings.fogColor.g };
		// At y = -10, halfway between the markers, each value sits midway between its ends. The
		// far plane is 130, between 100 and 160. The fog is 60 to 105, between 20 to 65 and 100 to
		// 145. Blend and fog green are both 0.5.
		Host.Step();
		Assert.Equal(new[] { 0.5f, 130, 60, 105, 0.5f }, Fog());
		// Below the lower marker the values hold at the deep end, and above the upper marker at
		// the surface end, so the blend stays within 0..1.
		cam.transform.position = new Vector3(0, -30, 0);
		Host.Step();
		Assert.Equal(new[] { 0f, 100, 20, 65, 0 }, Fog());
		cam.transform.position = new Vector3(0, 5, 0);
		Host.Step();
		Assert.Equal(new[] { 1f, 160, 100, 145, 1 }, Fog());
	}

	[Fact]
	public void CameraRigScalesWithTheAge()
	{
		var age = Scene(() =>
		{
			var wolf = GameScene.Creature<Player>("Wolf", Vector3.zero);
			GameScene.Ability<MoveAbility>(wolf);
			GameScene.Ability<CustomizeMaterialAbility>(wolf);
			// The second age scales by 1.5; the first keeps the Age default.
			var big = ScriptableObject.CreateInstance<Age>();
			big.scale = 1.5f;
			var ages = GameScene.Ability<AgeAbility>(wolf);
			ages.ages = new List<Age> { ScriptableObject.CreateInstance<Age>(), big };
			var rig = GameScene.Add<CameraRigAgeScaler>("CameraRig");
			rig.ageAbility = ages;
			rig.objectToScale = GameScene.Object("Pivot", rig.transform).transform;
			return ages;
		});
		Host.Step();
		// Growing into the second age must set the pivot's scale to 1.5 on every axis, read
		// through the scaler's static Instance.
		age.Grow();
		Assert.Equal(Vector3.one * 1.5f, CameraRigAgeScaler.Instance.objectToScale.localScale);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SlowFramesRaiseTheSavedPerformanceGrade()
	{
		// Frames of 0.05 s, twenty per second.
		Host.frameTime = 0.05f;
		var checker = Scene(() => GameScene.Add<PerfomanceChecker>("Checker", GameScene.Object("Managers").transform));
		// After 12 s the checker has left the Managers parent, but the physics step is still 0.02.
		// Two more seconds raise the grade to 1, save it, and widen fixedDeltaTime to 0.03.
		Host.Run(12);
		Assert.Null(checker.transform.parent);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		Host.Run(2);
		Assert.Equal(1, PerfomanceChecker.PerfomanceGrade);
		Assert.Equal(1, PlayerPrefs.GetInt("PerfomanceGrade"));
		Assert.Equal(0.03f, Time.fixedDeltaTime);
	}

	[Fact]
	public void AdsTimerResetsAfter150SecondsAnd10SecondsAfterDamage()
	{
		// One-second frames make frame counts equal seconds.
		Host.frameTime = 1;
		Load(() => { GameScene.Build(); GameScene.Add<AdsControl>("Ads"); });
		Host.Run(145);
		// Damage lands at 145 s. Ten frames later lastFreeModeAds is still 0, and the following
		// frame sets it to 156.
		Player.Instance.GetAbility<Health>().ApplyDamage(1, false, false);
		Host.Run(10);
		Assert.Equal(0, AdsControl.lastFreeModeAds);
		Host.Step();
		Assert.Equal(156, AdsControl.lastFreeModeAds);
	}

	[Fact]
	public void SceneSwaperLoadsTheNextSceneAndWrapsToTheFirst()
	{
		SceneSwaper swaper = null;
		// Each registered scene builds a swaper named after its index and reassigns swaper, so
		// after every load the variable points at that scene's instance.
		foreach (int i in new[] { 0, 1, 2 }) Host.RegisterScene(i, () => swaper = GameScene.Add<SceneSwaper>("Swaper" + i));
		SceneManager.LoadScene(1);
		// From scene 1 the next scene is 2; from 2 it wraps round to 0.
		swaper.NextScene();
		Assert.Equal("Swaper2", swaper.name);
		swaper.NextScene();
		Assert.Equal("Swaper0", swaper.name);
	}

	[Fact]
	public void SettingsManagerIsFoundOrCreated()
	{
		var placed = Scene(() => GameScene.Add<SettingsManager>("Settings"));
		// A placed manager becomes Instance. In a scene without one, Instance is created under the
		// name SettingsManager and is the object FindObjectOfType returns.
		Assert.Same(placed, SettingsManager.Instance);
		Load(() => GameScene.Object("Empty"));
		Assert.Equal("SettingsManager", SettingsManager.Instance.name);
		Assert.Same(Object.FindObjectOfType<SettingsManager>(), SettingsManager.Instance);
	}

	// A model with hips and spine; the ragdoll prefab has a body on each bone.
	static RagdollLoader Ragdoll() => Scene(() =>
	{
		// Wolf at (5, 0, 0). The hips sit 1 up and the spine 1 forward of them, so the model's
		// spine is at (5, 1, 1) in the world.
		var model = GameScene.Object("Model", GameScene.Object("Wolf", null, new Vector3(5, 0, 0)).transform);
		GameScene.Object("Spine", GameScene.Object("Hips", model.transform, new Vector3(0, 1, 0)).transform, new Vector3(0, 0, 1));
		var loader = model.AddComponent<RagdollLoader>();
		loader.ragdoll = Host.Prefab("Ragdoll");
		// The prefab's bones carry the same names as the model's and stay at the prefab's origin.
		var hips = GameScene.Object("Hips", loader.ragdoll.transform);
		hips.AddComponent<Rigidbody>();
		GameScene.Object("Spine", hips.transform).AddComponent<Rigidbody>();
		return loader;
	});

	[Fact]
	public void PunchSwapsTheModelForTheRagdollAndPushesItsHips()
	{
		var loader = Ragdoll();
		// Hit at (5, 1, -3) with force 10. The model is hidden and the ragdoll goes under Wolf,
		// its spine matching the model spine's position. Only the hips get a velocity: 10 along
		// +z, the direction from the hit point to the hips at (5, 1, 0).
		loader.PunchLoad(new Vector3(5, 1, -3), 10);
		var bodies = loader.newModel.GetComponentsInChildren<Rigidbody>();
		Assert.False(loader.gameObject.activeSelf);
		Assert.Equal("Wolf", loader.newModel.transform.parent.name);
		Near(new Vector3(5, 1, 1), bodies[1].transform.position);
		Near(new Vector3(0, 0, 10), bodies[0].velocity);
		Assert.Equal(Vector3.zero, bodies[1].velocity);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ExplosionPushesEveryBodyAndTheHelperFreezesThenReleasesThem()
	{
		var loader = Ragdoll();
		var point = new Vector3(5, 0, 0);
		loader.ExplosionLoad(point, 100);
		// Every body must move away from the blast point. Once wrapped in a RagdollHelper, each is
		// kinematic, without gravity and fully frozen. TurnOn then releases them with gravity, no
		// constraints and zero velocity.
		var helper = new RagdollHelper(loader.newModel);
		Assert.Equal(2, helper.rbs.Length);
		Assert.All(helper.rbs, b => Assert.True(Vector3.Dot(b.velocity, b.transform.position - point) > 0 && b.isKinematic && !b.useGravity && b.constraints == RigidbodyConstraints.FreezeAll));
		helper.TurnOn();
		Assert.All(helper.rbs, b => Assert.True(!b.isKinematic && b.useGravity && b.constraints == 0 && b.velocity == Vector3.zero));
	}

	[Fact]
	public void PseudoPhysicsPutsAnObjectOnTheGroundAsATrigger()
	{
		var helper = Scene(() => { GameScene.Ground(); return GameScene.Add<PseudoPhysicsHelper>("Helper"); });
		helper.ground = LayerMask.GetMask("Ground");
		var tree = GameScene.Object("Tree", null, new Vector3(3, 2, 4));
		var cloud = GameScene.Object("Cloud", null, new Vector3(0, 60, 0));
		var box = GameScene.Box(tree, Vector3.one);
		GameScene.Box(cloud, Vector3.one);
		var body = tree.AddComponent<Rigidbody>();
		// The tree, 2 units up, is lowered to the ground at y = 0, and its box and body become a
		// trigger and kinematic. The cloud at height 60 is expected to stay where it is.
		helper.PutOnTheGround(tree);
		helper.PutOnTheGround(cloud);
		Near(new Vector3(3, 0, 4), tree.transform.position);
		Assert.True(box.isTrigger && body.isKinematic);
		Near(new Vector3(0, 60, 0), cloud.transform.position);
	}

	[Fact]
	public void RandomTextureAppliesOneOfItsMaterials()
	{
		var mats = new[] { new Material(), new Material() };
		var tree = Scene(() =>
		{
			var texture = GameScene.Object("Tree").AddComponent<MeshRenderer>().gameObject.AddComponent<RandomTexture>();
			texture.materials = mats;
			return texture;
		});
		// The renderer's shared material must be one of the two given.
		Assert.Contains(tree.GetComponent<Renderer>().sharedMaterial, mats);
	}

	[Fact]
	public void TransformAndQuaternionExtensionsMoveCopyAndTurn()
	{
		var a = GameScene.Object("A").transform;
		var b = GameScene.Object("B", null, new Vector3(10, 0, 0)).transform;
		b.eulerAngles = new Vector3(0, 90, 0);
		b.localScale = Vector3.one * 2;
		// Halfway from A at the origin to B gives position (5, 0, 0) and yaw 45.
		a.Lerp(b, 0.5f);
		Near(new Vector3(5, 0, 0), a.position);
		Near(new Vector3(0, 45, 0), a.eulerAngles);
		// Set parents A to B and matches B's facing and its world scale of 2.
		a.Set(b, true, true);
		Assert.Same(b, a.parent);
		Near(b.forward, a.forward);
		Near(Vector3.one * 2, a.lossyScale);
		var settings = GameScene.Add<SettingsManager>("Settings");
		settings.sensitivity = 0.8f;
		// CopyComponent must carry the 0.8 sensitivity onto a SettingsManager on B.
		a.gameObject.CopyComponent(settings, b.gameObject);
		Assert.Equal(0.8f, b.GetComponent<SettingsManager>().sensitivity);
		// RandomYRotation keeps the up axis, so it turns about y only; two calls are expected to
		// give different yaws.
		var turn = QuaternionExtensions.RandomYRotation();
		Near(Vector3.up, turn * Vector3.up);
		Assert.NotEqual(turn.eulerAngles.y, QuaternionExtensions.RandomYRotation().eulerAngles.y);
	}

	[Fact]
	public void BuyableAbilityFindsThePlayersAbilityByTypeName()
	{
		var health = Scene(() =>
		{
			var wolf = GameScene.Creature<Player>("Wolf", Vector3.zero);
			GameScene.Ability<MoveAbility>(wolf);
			// The ability is looked up by the type name "Health" and must resolve to the Health
			// stat on the player.
			GameScene.Add<BuyableAbility>("BuyHealth").abilityTypeName = "Health";
			return GameScene.Stat<Health>(wolf);
		});
		Assert.Same(health, Object.FindObjectOfType<BuyableAbility>().ability);
	}
}
