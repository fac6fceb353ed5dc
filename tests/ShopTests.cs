/*
 * Tests for a shop scene that is built entirely in code: a player with skin, age and fatigue
 * abilities, a game manager, and a shop controller with skins, ages and abilities tabs, the
 * abilities tab being paid. Each test loads the scene through the base class's Load, steps the
 * host, and then drives it by invoking button listeners or calling shop methods directly. It then
 * checks money, PlayerPrefs keys, visuals and that Host.errors stayed empty. Each BuildShop run
 * overwrites the component fields, so after a second LoadShop they point at the reloaded objects.
 * Sheets points SheetReader at a per-instance temp folder, and Dispose points it back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameScene;

public class ShopTests : GameTest, System.IDisposable
{
	/// <summary>
	/// The Guid makes the folder unique to each test instance, so csv files written by one test
	/// never reach another.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "ShopTests" + System.Guid.NewGuid());

	/// <summary>
	/// The class lists IDisposable again, so the interface call lands on this method and not on the
	/// base one. It deletes the temp sheets recursively, restores the default "Sheets" folder for
	/// later tests, and then lets the base clean up.
	/// </summary>
	public new void Dispose()
	{
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
		SheetReader.folder = "Sheets";
		base.Dispose();
	}

	/// <summary>Writes the sheets (book/sheet, csv) into this test's folder, which the sheet reader reads.</summary>
	void Sheets(params string[] files)
	{
		// The folder is switched first so that the paths below are built inside it. Arguments come
		// in pairs: an even index holds the book/sheet name, and the next index holds its csv
		// text.
		SheetReader.folder = folder;
		for (int i = 0; i < files.Length; i += 2)
		{
			string path = Path.Combine(SheetReader.folder, files[i] + ".csv");
			// A name such as "Balance/Skins" needs its "Balance" subfolder. CreateDirectory makes
			// it, or does nothing if it already exists.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, files[i + 1]);
		}
	}

	/// <summary>A private serialized field, as the editor stores it.</summary>
	static void Set(object target, string field, object value)
	{
		// Only non-public instance fields are searched. A misspelled name makes GetField return
		// null, and SetValue then throws.
		target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
	}

	/// <summary>
	/// These fields are set by BuildShop and replaced on every load.
	/// </summary>
	ShopController shop; SkinsShop skins; AgesShop ages; AbilitiesShop upgrades; BuyTabScreen screen; PaidTab paid;
	/// <summary>
	/// The assets are created in the constructor with scales 1, 2 and 3.
	/// </summary>
	readonly Age[] ageAssets = new Age[3];
	/// <summary>
	/// The names follow the order of the skin entries, so index 1 is Black in both.
	/// </summary>
	readonly Material[] materials = { new Material { name = "Grey" }, new Material { name = "Black" }, new Material { name = "White" } };
	/// <summary>
	/// This camera is handed to Prefabs().mannequinCamera, and the mannequin test expects each slot
	/// to get its own camera.
	/// </summary>
	readonly GameObject camera;

	public ShopTests()
	{
		// Age0 has scale 1, Age1 scale 2 and Age2 scale 3. The ages test expects scale (2,2,2) for
		// Age1 on both the mannequin and the player.
		for (int i = 0; i < 3; i++) { ageAssets[i] = ScriptableObject.CreateInstance<Age>(); ageAssets[i].name = "Age" + i; ageAssets[i].scale = 1 + i; }
		// Only Age0 deactivates Satiety. The ages test expects Satiety to be active after buying
		// Age1 and inactive again after growing back to age 0.
		ageAssets[0].abilitiesTypesToDeactivate = new[] { "Satiety" };
		camera = Host.Prefab("MannequinCamera", typeof(Camera));
		// An "Anchor" child sits 3 units along the camera's local z axis.
		Object("Anchor", camera.transform, new Vector3(0, 0, 3));
	}

	static Button Press(string name, Transform parent, UnityEngine.Events.UnityAction call)
	{
		var button = Button(name, parent);
		// The listener is added at runtime, so invoking onClick calls the given method directly.
		button.onClick.AddListener(call);
		return button;
	}

	static T Item<T>(string name, Transform parent) where T : ShopItem
	{
		var item = Add<T>(name, parent);
		// Each shop item gets a RawImage child. The mannequin test expects the item's render
		// texture to be assigned to it.
		item.skinImage = Add<RawImage>("Image", item.transform);
		return item;
	}

	/// <summary>The player with skins, ages and fatigue; under the GameManager the shop: tabs Skins, Ages and a
	/// paid Abilities tab that locks fatigue.</summary>
	void BuildShop()
	{
		var canvas = Object("Canvas").transform;
		var player = Player(canvas);
		var skin = Ability<CustomizeMaterialAbility>(player);
		skin.materials = materials;
		skin.renderers = new Renderer[] { player.GetComponentInChildren<MeshRenderer>() };
		Ability<AgeAbility>(player).ages = ageAssets.ToList();
		// There is one fatigue value per level. The upgrade test expects currentFatigue to be 80
		// after level 1 and 60 after level 2.
		Ability<FatigueAbility>(player).perLevelStats = new float[] { 100, 80, 60 };
		Prefabs().mannequinCamera = camera;
		var manager = GameManager(canvas);
		shop = Add<ShopController>("Shop", manager.transform);

		skins = Add<SkinsShop>("Skins", shop.transform);
		skins.customizeName = "CustomizeMaterialAbility";
		// Grey has no price and so costs 0, and its price text is expected to be hidden. Black
		// costs 100 and White 300.
		skins.skins = new[] { new SkinsShop.Skin { name = "Grey" }, new SkinsShop.Skin { name = "Black", price = 100 }, new SkinsShop.Skin { name = "White", price = 300 } };
		// The template is the first slot. The skins test expects the shop to produce one slot per
		// skin, with slots[0] being this template.
		var slot = skins.templateSkin = Item<SkinShopItem>("Slot", Object("Slots", skins.transform).transform);
		slot.priceText = Text("Price", slot.transform); slot.stateText = Text("State", slot.transform);
		slot.skinName = Text("Name", slot.transform); slot.descriptionText = Text("Description", slot.transform);
		slot.shop = skins;
		Button("Select", slot.transform).onClick.AddPersistentListener(slot.Select);

		ages = Add<AgesShop>("Ages", shop.transform);
		ages.customizeName = "AgeAbility";
		// The prices come out as 0, 50 and 100 for Age0, Age1 and Age2.
		ages.ageItems = ageAssets.Select((a, i) => new AgesShop.AgeItem { age = a, price = 50 * i }).ToArray();
		// Two display items show the selected age and the next one: Age0 and Age1 at first, then
		// Age1 and Age2 after buying.
		ages.ageShopItems = new AgesShopItem[2];
		for (int i = 0; i < 2; i++)
		{
			var item = ages.ageShopItems[i] = Item<AgesShopItem>("Age" + i, ages.transform);
			item.ageName = Text("Name", item.transform); item.descriptionText = Text("Description", item.transform);
		}
		ages.buttonBuy = Press("Buy", ages.transform, ages.UpgradeAge).gameObject;
		ages.priceText = Text("Price", ages.transform);
		// Buy and Grow call the same UpgradeAge. The test expects Grow to be shown instead of Buy
		// once the last age is owned, and pressing it returns the player to age 0.
		ages.buttonGrow = Press("Grow", ages.transform, ages.UpgradeAge).gameObject;

		upgrades = Add<AbilitiesShop>("Abilities", shop.transform);
		var row = Add<UpgradableAbility>("Fatigue", upgrades.transform);
		row.abilityTypeName = "FatigueAbility";
		// These are the prices of levels 1 and 2. Trace: 150 - 40 - 60 leaves 50, and a further
		// Upgrade at level 2 spends nothing.
		row.levelsPrices = new[] { 40, 60 };
		row.buyButton = Press("Upgrade", row.transform, row.Upgrade).gameObject;
		row.priceText = Text("Price", row.transform); row.nameText = Text("Name", row.transform);
		row.bar = Add<Bar>("Bar", row.transform);
		row.bar.startBarTile = Add<Image>("Tile", row.bar.transform);
		// The bar tile carries an "On" child. After load, the test expects the bar to hold two
		// children for the two priced levels.
		Add<Image>("On", row.bar.startBarTile.transform);
		upgrades.upgradableAbilities = new[] { row };

		shop.buyTabScreen = screen = Add<BuyTabScreen>("BuyTab", shop.transform);
		screen.priceText = Text("Price", screen.transform);
		Press("BuyTab", screen.transform, screen.Buy); Press("CloseTab", screen.transform, screen.Close);
		// The buy screen starts hidden and appears only when the paid tab is clicked.
		screen.gameObject.SetActive(false);
		var panels = new ShopPanel[] { skins, ages, upgrades };
		shop.tabs = new ShopController.Tab[3];
		for (int i = 0; i < 3; i++)
		{
			// The copy matters because all iterations of a for loop share i. Without it, every
			// lambda would see 3 and index past the tabs.
			int tab = i;
			shop.tabs[i] = new ShopController.Tab { panel = panels[i] };
			Press("Tab" + i, shop.transform, () => shop.SelectTab(tab));
		}
		// The Tab buttons are added last directly under the shop, so the last button in
		// depth-first order is Tab2. That is the abilities tab, which becomes paid.
		paid = shop.tabs[2].paidTab = shop.GetComponentsInChildren<Button>().Last().gameObject.AddComponent<PaidTab>();
		paid.connectedAbilityTypeName = "FatigueAbility";
		paid.price = 500;
		paid.lockIcon = Object("Lock", paid.transform);
	}

	void LoadShop(int money = 0)
	{
		Load(BuildShop);
		// Money is added after loading, so it lands on top of whatever amount was restored from
		// prefs. Zero adds nothing.
		if (money > 0) GameCore.GameManager.Instance.AddMoney(money);
		Host.Step(2);
	}

	/// <summary>
	/// Inactive buttons are searched too, and First throws if no button has that name.
	/// </summary>
	static void Click(Component parent, string button) { parent.GetComponentsInChildren<Button>(true).First(b => b.name == button).onClick.Invoke(); }

	static Renderer Skin(Component animal) => animal.GetComponentInChildren<MeshRenderer>(true);
	/// <summary>
	/// The property is re-read on every access, so it follows the player created by the latest
	/// load.
	/// </summary>
	static FatigueAbility Fatigue => Player.Instance.GetAbility<FatigueAbility>();

	[Fact]
	public void GameManagerBuysOnlyWithEnoughMoneyAndShowsInfoAndWinScreen()
	{
		// The saved "money" key is set before loading, and the manager is expected to show 70.
		PlayerPrefs.SetInt("money", 70);
		LoadShop();
		var gm = GameCore.GameManager.Instance;
		Assert.Equal("70", gm.moneyText.text);
		// One coin short, so the purchase fails and money stays at 70.
		Assert.False(gm.Buy(71));
		Assert.Equal(70, gm.Money);
		gm.AddMoney(30);
		// 70 + 30 is exactly 100, so Buy succeeds and 0 is written to prefs.
		Assert.True(gm.Buy(100));
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
		Assert.Equal("0", gm.moneyText.text);
		gm.ShowInfo("A");
		Host.Run(2);
		// B replaces A at t=2 and is still visible at t=4, but hidden by t=5.1. That shows the
		// timer restarts with each message.
		gm.ShowInfo("B");
		Host.Run(2);
		Assert.True(gm.infoText.gameObject.activeSelf);
		Assert.Equal("B", gm.infoText.text);
		Host.Run(1.1f);
		Assert.False(gm.infoText.gameObject.activeSelf);
		gm.Win();
		Assert.True(gm.winScreen.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SkinsShopFillsOneSlotPerSkinAndSelectsOrBuysTheSkin()
	{
		LoadShop();
		var slots = skins.GetComponentsInChildren<SkinShopItem>();
		Assert.Same(skins.templateSkin, slots[0]);
		Assert.Equal(new[] { "Grey", "Black", "White" }, slots.Select(s => s.skinName.text));
		Assert.Equal(new[] { false, true, true }, slots.Select(s => s.priceText.gameObject.activeSelf));
		Assert.Equal("300", slots[2].priceText.text);
		// Black costs 100 with no money, so the selection stays on Grey.
		Click(slots[1], "Select");
		Assert.Equal(0, skins.selectedSkin);
		Assert.Equal("Selected", slots[0].stateText.text);
		Assert.Equal("Grey", Skin(Player.Instance).sharedMaterial.name);
		// 150 - 100 leaves 50 after buying Black.
		GameCore.GameManager.Instance.AddMoney(150);
		Click(slots[1], "Select");
		Assert.Equal(50, GameCore.GameManager.Instance.Money);
		Assert.Equal("Black", Skin(Player.Instance).sharedMaterial.name);
		Assert.False(slots[1].priceText.gameObject.activeSelf);
		Assert.Equal(new[] { "Select", "Selected", "Select" }, slots.Select(s => s.stateText.text));
		Assert.All(ages.ageShopItems, a => Assert.Equal("Black", Skin(a.mannequin).sharedMaterial.name));
		// Grey is already owned, so reselecting it costs nothing.
		Click(slots[0], "Select");
		Assert.Equal("Grey", Skin(Player.Instance).sharedMaterial.name);
		Assert.Equal(50, GameCore.GameManager.Instance.Money);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SkinChoiceAndPurchasesAreSavedAndRestored()
	{
		LoadShop(100);
		Click(skins.GetComponentsInChildren<SkinShopItem>()[1], "Select");
		Assert.Equal(1, PlayerPrefs.GetInt("Customizable_CustomizeMaterialAbility_selected"));
		Assert.Equal(1, PlayerPrefs.GetInt("Customizable_CustomizeMaterialAbility_1_bought"));
		// Prefs survive the reload, so the selected and bought keys restore Black.
		LoadShop();
		var slots = skins.GetComponentsInChildren<SkinShopItem>();
		Assert.Equal(1, skins.selectedSkin);
		Assert.Equal("Black", Skin(Player.Instance).sharedMaterial.name);
		Assert.False(slots[1].priceText.gameObject.activeSelf);
		Assert.True(slots[2].priceText.gameObject.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AgesShopShowsTheNextAgesAndBuysOrGrowsToTheNextOne()
	{
		LoadShop();
		Click(shop, "Tab1");
		Assert.Equal(new[] { "Age0", "Age1" }, ages.ageShopItems.Select(a => a.ageName.text));
		Assert.Equal(new Vector3(2, 2, 2), ages.ageShopItems[1].mannequin.transform.localScale);
		Assert.Equal("50", ages.priceText.text);
		// Age1 costs 50 and money is 0, so the age stays at 0.
		Click(ages, "Buy");
		Assert.Equal(0, ages.selectedAge);
		GameCore.GameManager.Instance.AddMoney(150);
		Click(ages, "Buy");
		Assert.Equal(1, ages.selectedAge);
		Assert.Equal(100, GameCore.GameManager.Instance.Money);
		Assert.Equal(new Vector3(2, 2, 2), Player.Instance.transform.localScale);
		Assert.True(Player.Instance.GetAbility<Satiety>().active);
		Assert.Equal(new[] { "Age1", "Age2" }, ages.ageShopItems.Select(a => a.ageName.text));
		// 100 buys Age2 and leaves 0.
		Click(ages, "Buy");
		Assert.True(ages.buttonGrow.activeSelf);
		Assert.False(ages.buttonBuy.activeSelf);
		Click(ages, "Grow");
		Assert.Equal(0, ages.selectedAge);
		Assert.Equal(0, GameCore.GameManager.Instance.Money);
		Assert.False(Player.Instance.GetAbility<Satiety>().active);
		Assert.Equal(1, PlayerPrefs.GetInt("Customizable_AgeAbility_2_bought"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AgesAreSavedAndRestored()
	{
		// Exactly 50 pays for Age1 before the reload.
		LoadShop(50);
		ages.UpgradeAge();
		LoadShop();
		Assert.Equal(1, ages.selectedAge);
		Assert.Equal(new Vector3(2, 2, 2), Player.Instance.transform.localScale);
		Assert.True(ages.ageItems[1].bought);
		Assert.False(ages.ageItems[2].bought);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PaidTabLocksItsAbilityUntilBoughtForTheSelectedSkin()
	{
		LoadShop();
		Assert.False(Fatigue.active);
		Assert.True(paid.lockIcon.activeSelf);
		Click(shop, "Tab2");
		Assert.True(screen.gameObject.activeSelf);
		Assert.Equal("500", screen.priceText.text);
		// The second Tab2 click comes before CloseTab. After closing, the skins panel is still the
		// active one.
		Click(shop, "Tab2");
		Click(screen, "CloseTab");
		Assert.False(screen.gameObject.activeSelf);
		Assert.True(skins.gameObject.activeSelf);
		Assert.False(upgrades.gameObject.activeSelf);
		Click(shop, "Tab2");
		// BuyTab without the 500 keeps the screen open.
		Click(screen, "BuyTab");
		Assert.True(screen.gameObject.activeSelf);
		Click(shop, "Tab1");
		Assert.False(screen.gameObject.activeSelf);
		Click(shop, "Tab2");
		// 600 covers the 500 price, and the abilities panel opens.
		GameCore.GameManager.Instance.AddMoney(600);
		Click(screen, "BuyTab");
		Assert.False(screen.gameObject.activeSelf);
		Assert.True(upgrades.gameObject.activeSelf);
		Assert.True(Fatigue.active);
		Assert.False(paid.lockIcon.activeSelf);
		// Buying Black with the remaining 100 switches skins. The paid tab is expected to lock
		// again, because it was bought for Grey.
		Click(skins.GetComponentsInChildren<SkinShopItem>(true)[1], "Select");
		Host.Step(1);
		Assert.False(Fatigue.active);
		Assert.True(paid.lockIcon.activeSelf);
		Click(skins.templateSkin, "Select");
		Host.Step(1);
		Assert.True(Fatigue.active);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void UpgradeRowBuysTheNextLevelUntilTheLast()
	{
		LoadShop();
		var row = upgrades.upgradableAbilities[0];
		Assert.Equal(2, row.bar.transform.childCount);
		Assert.Equal("40", row.priceText.text);
		// 40 is needed and money is 0, so the level stays 0.
		Click(row, "Upgrade");
		Assert.Equal(0, Fatigue.level);
		GameCore.GameManager.Instance.AddMoney(150);
		Click(row, "Upgrade");
		Assert.Equal(80, Fatigue.currentFatigue);
		Assert.Equal("60", row.priceText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("abilityLevel_FatigueAbility"));
		Click(row, "Upgrade");
		Assert.Equal(60, Fatigue.currentFatigue);
		Assert.False(row.buyButton.activeSelf);
		row.Upgrade();
		Assert.Equal(2, Fatigue.level);
		Assert.Equal(50, GameCore.GameManager.Instance.Money);
		LoadShop();
		Assert.Equal(60, Fatigue.currentFatigue);
		Assert.Equal(2, upgrades.upgradableAbilities[0].bar.Fill);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MannequinIsThePlayersLookWithItsOwnCameraAndTextureTurning()
	{
		LoadShop();
		var slot = skins.GetComponentsInChildren<SkinShopItem>()[2];
		var m = slot.mannequin;
		// Only the look abilities are expected on the mannequin. It should have no colliders,
		// rigidbodies or Player component.
		Assert.Equal(new[] { typeof(CustomizeMaterialAbility), typeof(AgeAbility) }, m.abilities.Select(a => a.GetType()));
		Assert.Empty(m.GetComponentsInChildren<Collider>(true));
		Assert.Empty(m.GetComponentsInChildren<Rigidbody>(true));
		Assert.Null(m.GetComponentInChildren<Player>());
		Assert.Same(slot.transform, slot.camera.transform.parent);
		Assert.Same(slot.mannequinTarget, m.transform.parent);
		Assert.Same(m.texture, slot.camera.targetTexture);
		Assert.Same(m.texture, slot.skinImage.texture);
		Assert.NotSame(m.texture, skins.templateSkin.mannequin.texture);
		Assert.Equal((256, 256), (m.texture.width, m.texture.height));
		Assert.Equal("White", Skin(m).sharedMaterial.name);
		Host.Run(1);
		// The mannequin should turn 30 degrees per second of unscaled time, checked to two
		// decimals.
		Assert.Equal(30 * Time.unscaledTime, m.transform.eulerAngles.y, 2);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SkinsTakeCloudValuesOnlyWhenTheRowCountMatches()
	{
		// Three rows match the three skins, so the cloud names and prices replace the built ones.
		Sheets("Balance/Skins", "name,price\nAsh,0\nNight,70\nSnow,90");
		Load(() => { BuildShop(); skins.useCloudData = true; });
		Host.Step(1);
		Assert.Equal(new[] { "Ash", "Night", "Snow" }, skins.skins.Select(s => s.name));
		Assert.Equal("70", skins.GetComponentsInChildren<SkinShopItem>()[1].priceText.text);
		// Two rows do not match three skins, so the built values are kept.
		Sheets("Balance/Skins", "name,price\nAsh,0\nNight,70");
		Load(() => { BuildShop(); skins.useCloudData = true; });
		Host.Step(1);
		Assert.Equal(new[] { "Grey", "Black", "White" }, skins.skins.Select(s => s.name));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CloudHelperSetsFoodPrefabsAndShopParametersAtStart()
	{
		// The test expects the Meat row to be applied to the food prefab, and REWARD and AMAZON to
		// be applied to the manager's reward and start money.
		Sheets("Balance/Food", "name,health,satiety\nMeat,7,30\nFish,1,2", "Balance/ShopParameters", "name,value\nREWARD,25\nAMAZON,900");
		Food meat = null;
		Load(() =>
		{
			meat = FoodPrefab();
			GameManager(Object("Canvas").transform);
			var cloud = Add<CloudHelper>("Cloud");
			cloud.loadFoodParameters = true;
			cloud.foodPrefabs = new List<Food> { meat };
		});
		Host.Step(1);
		Assert.Equal((7f, 30f), (meat.healthRestore, meat.satietyRestore));
		Assert.Equal((25, 900), (GameCore.GameManager.Instance.standartReward, GameCore.GameManager.Instance.paidVersionStartMoney));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DatastoreScreenShowsThePromoResultAndTheRowsOfItsBook()
	{
		Sheets("Demo/characters", "name,age,health\nRex,3,12");
		DatastoreExample demo = null, blank = null;
		// Scene 0 is registered so that Restart has a scene to load.
		Host.RegisterScene(0, () => { });
		Load(() =>
		{
			demo = Add<DatastoreExample>("Demo");
			Set(demo, "loadingPanel", Object("Loading", demo.transform));
			Set(demo, "charText", Text("Text", demo.transform));
			Set(demo, "bookId", "Demo");
			// Instantiate copies the fields set above, and then the clone's book is changed to one
			// with no sheet. Its loading panel is expected to stay active.
			Set(blank = UnityEngine.Object.Instantiate(demo), "bookId", "None");
		});
		Host.Step(1);
		var text = demo.GetComponentInChildren<Text>();
		// The expected text is a run of status lines followed by one line per sheet row, in the
		// form index - name (age) health, with rich text color tags.
		Assert.Equal("Загрузка данных..\nНе загружены данные по Crosspromo и Youtube\n<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n0 - Rex (3) <color=red>12</color>\n", text.text);
		// Child 0 is the Loading panel, because it was the first child added.
		Assert.False(demo.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(blank.transform.GetChild(0).gameObject.activeSelf);
		demo.Reward();
		Assert.Equal("Reward\n", text.text);
		demo.Restart();
		Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CheatButtonsAddMoneyAndClearPrefsAndReloadTheScene()
	{
		NotFinalVersionAddMoney cheats = null;
		Load(() => { GameManager(Object("Canvas").transform); cheats = Add<NotFinalVersionAddMoney>("Cheats"); });
		var manager = GameCore.GameManager.Instance;
		cheats.AddMoney(500);
		Assert.Equal(500, manager.Money);
		// Clearing prefs removes the money key and reloads the scene. The old manager is
		// destroyed, so it compares as false, and the new one shows 0.
		cheats.ClearPlayerPrefs();
		Assert.False(PlayerPrefs.HasKey("money"));
		Assert.False(manager);
		Host.Step(1);
		Assert.Equal("0", GameCore.GameManager.Instance.moneyText.text);
		Assert.Empty(Host.errors);
	}
}
