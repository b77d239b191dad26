using Example;
using GalleNo.SushiManager;
using UnityEngine;
using UnityEngine.UI;

// Starts the program and picks Sushi Manager, up to its main menu. The career is read afresh from
// this test's PlayerPrefs, as the init scene does on a program's first start, and the static flags
// that an earlier test may have left set are as a new program has them.
public abstract class SushiTest : EngineTest
{
	protected static void StartSushi()
	{
		BMTutorialEquipment.tutorialEquipment_FryingPanBuy = false;
		BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy = false;
		BMTutorialEquipment.tutorialEquipment_BeefBuy = false;
		BMTutorialEquipment.isTutorial = false;
		BMTutorialDecoration.tutorialChairBuy = false;
		BMMenuBar.CanBack(true);
		BMGameplayManager.pause = false;
		StartProgram();
		Player.Find("Sushi Manager").GetComponent<Button>().onClick.Invoke();
		// One step lets the click take effect before the career is reset and reloaded.
		UnityHost.Step();
		BMUserCareer.Reset();
		BMUserCareer.Load();
		UnityHost.RunUntil(() => ActiveScene == "sm_main_menu", 10f);
		UnityHost.Run(1f);
	}

	protected static void Console(string code)
	{
		foreach (char digit in code)
		{
			// A code is typed one digit per AddValue tap, with no separate submit tap.
			Player.Tap("AddValue", digit.ToString());
		}
	}

	// Selects the equipment shop's card of the given equipment.
	protected static void SelectEquipment(int equipmentID)
	{
		BMEquipmentScroll scroll = Object.FindObjectOfType<BMEquipmentScroll>();
		// Active takes a position in items, not an equipment ID. FindIndex maps one to the other.
		scroll.Active(System.Array.FindIndex(scroll.items, x => x.equipmentParamID == equipmentID));
		UnityHost.Run(0.5f);
	}
}
