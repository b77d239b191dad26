using Example;
using GalleNo;
using GalleNo.PizzaManager;
using UnityEngine;

// Pizza Manager started as a player starts it: the chooser, then Pizza.
public abstract class PizzaTest : EngineTest
{
	protected static void StartPizza()
	{
		StartProgram();
		Player.Tap("LoadGame", PMScenesList.Init);
		// Init must come within one second of the chooser's tap.
		UnityHost.RunUntil(() => ActiveScene == PMScenesList.Init, 1f);
		// the career is static and loads once a process: give each test the fresh one the first start gives
		PMUserCareer.Reset();
		PMUserCareer.Load();
		PMYesNoScreen.Reset();
		PMMenuBar.CanBack(true);
		PMTutorialEquipment.tutorialOvenBuy = false;
		PMTutorialEquipment.tutorialPlateBuy = false;
		PMTutorialEquipment.tutorialKetchupBuy = false;
		PMTutorialDecoration.tutorialChairBuy = false;
		// After the resets, the menu may take up to ten seconds to appear.
		UnityHost.RunUntil(() => ActiveScene == PMScenesList.MainMenu, 10f);
		UnityHost.Run(0.1f);
	}

	protected static void Go(string scene)
	{
		// The result of RunUntil is ignored, so callers assert ActiveScene themselves.
		UnityHost.RunUntil(() => ActiveScene == scene, 5f);
		UnityHost.Run(0.1f);
	}

	protected static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}
}
