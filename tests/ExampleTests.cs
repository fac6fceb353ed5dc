/*
 * Builds the full game in missions mode and walks the player forward into food. It eats the food
 * with the button, then checks the pay, satiety, mission progress and mission text, and that two
 * pieces of food exist afterwards.
 */
using GameCore;
using UnityEngine;
using Xunit;

public class ExampleTests : GameTest
{
	[Fact]
	public void PlayerWalksIntoTheFoodAndEatsIt()
	{
		PlayerPrefs.SetInt("MissionsMode", 1);
		Load(GameScene.Build);
		var player = Player.Instance;
		var eat = player.GetAbility<EatAbility>();
		var satiety = player.GetAbility<Satiety>();
		Input.axes["Vertical"] = 1;
		Host.Run(2);
		Assert.True(player.transform.position.z > 1.5f);
		Assert.NotNull(eat.food);
		float hungry = satiety.Value;
		eat.button.onClick.Invoke();
		Host.Run(0.5f);
		Assert.Equal(20, GameManager.Instance.Money);
		Assert.True(satiety.Value > hungry);
		Assert.Equal(1, Mission.CurrentTask.progress);
		Assert.Equal("Eat 3 pieces of meat", UIController.Instance.missionText.text);
		Host.Run(1.5f);
		Assert.Equal(2, Object.FindObjectsOfType<Food>().Length);
		Assert.Empty(Host.errors);
	}
}
