using Example;
using GalleNo.SaladManager;
using UnityEngine;
using Xunit;

// Starts the program and picks Salad Manager, as a player does, up to its main menu.
public abstract class SaladTest : EngineTest
{
	protected static void StartSalad()
	{
		StartProgram();
		Player.Find("Salad Manager").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		// The menu has 10 seconds to load. The extra second lets its screens finish opening before
		// texts are read.
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.MainMenu, 10f));
		UnityHost.Run(1f);
	}

	// A run after this one: the engine starts again from what was saved.
	protected void Restart()
	{
		// Reset keeps the files under DataPath. UIScreen's static fields outlive it and are
		// cleared, or the new run would start on the old run's screen and parent scene.
		UnityHost.Reset(DataPath);
		UnityHost.SceneBuilder = Scenes.Build;
		GalleNo.UIScreen.CurrentScreen = null;
		GalleNo.UIScreen.ParentScene = null;
		StartSalad();
	}

	// Marks the gameplay tutorials as done, as a player who has seen them.
	protected static void TutorialsDone()
	{
		PlayerPrefs.SetInt("SL_Tutorial_tutorial_1_stage_0_WasExecuted", 1);
		PlayerPrefs.SetInt("SL_Tutorial_tutorial_2_stage_0_WasExecuted", 1);
	}

	protected static T Find<T>() where T : Object
	{
		// Returns the first active object of type T, or null when there is none.
		return Object.FindObjectOfType<T>();
	}
}
