// The start: plays the host's part. It registers the game scene, sets mission mode as the menu
// does, loads the scene and runs about ten game seconds with the joystick pushed forward, pressing
// the Eat button whenever food is in reach, and prints what the game did each second.
using System;
using System.Globalization;
using GameCore;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Host.Reset();
		Host.RegisterScene(GameScene.Index, GameScene.Build);
		PlayerPrefs.SetInt("MissionsMode", 1);
		SceneManager.LoadScene(GameScene.Index);
		Input.axes["Vertical"] = 1;
		var eat = Player.Instance.GetAbility<EatAbility>();
		int framesPerSecond = Mathf.RoundToInt(1 / Host.frameTime);
		for (int frame = 1; frame <= 10 * framesPerSecond; frame++)
		{
			if (eat.food != null && !eat.isEating) eat.button.onClick.Invoke();
			Host.Step();
			if (frame % framesPerSecond == 0)
				Console.WriteLine("t={0,4:0.0}s position {1} satiety {2,5:0.0} money {3,4} mission \"{4}\"{5}", Time.time,
					Player.Instance.transform.position, Player.Instance.GetAbility<Satiety>().Value, GameManager.Instance.Money,
					UIController.Instance.missionText.text, GameManager.Instance.winScreen.activeSelf ? " - won!" : "");
		}
	}
}
