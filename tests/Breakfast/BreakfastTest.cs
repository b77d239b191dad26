using Example;
using GalleNo.BreakfastManager;
using UnityEngine;
using UnityEngine.UI;

// Starts the program, picks Breakfast and waits for its main menu, with the game's own state reset.
public abstract class BreakfastTest : EngineTest
{
	/// <summary>
	/// These static fields outlive a scene and a test. They are set back only after the menu is up,
	/// so each test starts from the same state.
	/// </summary>
	protected static void StartBreakfast()
	{
		StartProgram();
		Player.Find("Breakfast").GetComponent<Button>().onClick.Invoke();
		UnityHost.RunUntil(() => ActiveScene == "br_main_menu", 10f);
		UnityHost.Run(0.5f);
		BMUserCareer.Reset();
		BMUserCareer.ResetNewUnlockList();
		BMTutorialEquipment.tutorialEquipment_FryingPanBuy = false;
		BMTutorialDecoration.tutorialChairBuy = false;
		BMEquipmentScroll.startActiveItem = 0;
		BMDecorationScroll.startActiveItem = 0;
		BMMenuBar.CanBack(true);
		BMYesNoScreen.Reset();
		BMGameplayManager.pause = false;
	}

	/// <summary>
	/// Loads the scene directly, without the menus, and runs half a second so its start-up has
	/// happened before any check.
	/// </summary>
	protected static void Load(string scene)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		UnityHost.Run(0.5f);
	}
}
