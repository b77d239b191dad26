using System;
using GalleNo;
using GalleNo.BurgerManager;
using GalleNo.Dispatcher;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Burger Manager's tests start the game as a new run would: its init scene, the career loaded from the
// run's PlayerPrefs, then the main menu.
public abstract class BurgerTest : EngineTest
{
	// From the program's start: the chooser, then Burger.
	protected void StartFromChooser()
	{
		// The dispatcher loads Burger's init scene as the chooser would.
		StartProgram();
		UnityEngine.Object.FindObjectOfType<DispLevels>().LoadGame(BMScenesList.Init);
		ToMainMenu();
	}

	// Burger on its own, as its standalone build starts.
	protected void StartStandalone()
	{
		SceneManager.LoadScene(BMScenesList.Init);
		ToMainMenu();
	}

	// The career's statics outlive a test: a new run starts them as the first start of a process does.
	void ToMainMenu()
	{
		// Two frames let the init scene start. The statics are then reset and the career reloaded
		// over whatever it set.
		UnityHost.Step();
		UnityHost.Step();
		BMGameplayManager.pause = false;
		BMMenuBar.CanBack(true);
		BMYesNoScreen.Reset();
		// Reset before Load, so the career holds only what this run's PlayerPrefs give.
		BMUserCareer.Reset();
		BMUserCareer.Load();
		// Fails the test if the main menu isn't reached within 10 s of game time. Another half
		// second lets the menu start.
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.MainMenu, 10f));
		UnityHost.Run(0.5f);
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		T found = UnityEngine.Object.FindObjectOfType<T>();
		// Asserting here fails at the lookup, not with a null reference further on.
		Assert.NotNull(found);
		return found;
	}

	// Loads a scene and lets it start.
	protected static void Open(string scene)
	{
		SceneManager.LoadScene(scene);
		UnityHost.Run(0.5f);
	}

	protected static void Wait(float seconds = 0.5f)
	{
		UnityHost.Run(seconds);
	}
}
