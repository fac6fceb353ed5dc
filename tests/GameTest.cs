// Test helpers: every test starts from a fresh host (no scene, no prefs, time zero) and builds the
// scene it needs in code, as the game's scene would hold it.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.Reset();
		Debug.logToConsole = false;
	}

	/// <summary>Registers the builder as the game scene (build index 1) and loads it.</summary>
	protected static void Load(Action build, int index = GameScene.Index)
	{
		Host.RegisterScene(index, build);
		SceneManager.LoadScene(index);
	}

	public void Dispose()
	{
		Host.Reset();
	}
}
