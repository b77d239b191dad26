/*
 * Play tutorial levels and check that each drag or tap moves BMTutorial.tutorialID to the next
 * step. The helpers stand in for the player. Drag presses on one object and releases at another
 * point. WaitingAt blocks until a customer can take an order. PlayLevel opens a level and waits
 * for gameplay. Finished tutorials are marked unavailable, and the first one is also saved in
 * prefs.
 */
using System.Linq;
using Example;
using GalleNo.BreakfastManager;
using UnityEngine;
using Xunit;

public class BreakfastTutorialTests : BreakfastTest
{
	/// <summary>
	/// A slot counts as waiting once it holds a customer whose collider is on. The test fails if
	/// that takes more than 20 seconds.
	/// </summary>
	static BMCustomer WaitingAt(int place)
	{
		BMCustomerManager manager = Object.FindObjectOfType<BMCustomerManager>();
		Assert.True(UnityHost.RunUntil(() => manager.GetCustomerList()[place] != null && manager.GetCustomerList()[place].GetComponent<BoxCollider2D>().enabled, 20f));
		return manager.GetCustomerList()[place];
	}

	/// <summary>
	/// Frames are stepped between the press, the move and the release so each phase is handled in
	/// its own frame. The move gets two frames before the release.
	/// </summary>
	static void Drag(string from, Vector3 to)
	{
		UnityHost.PointerDown(Player.Find(from).transform.position);
		UnityHost.Step();
		UnityHost.PointerMove(to);
		UnityHost.Step();
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Step();
	}

	/// <summary>
	/// Drops on the named object's position.
	/// </summary>
	static void Drag(string from, string to)
	{
		Drag(from, Player.Find(to).transform.position);
	}

	/// <summary>
	/// The level is opened and CheckUnlockEquipment runs before the loading scene, so the career
	/// matches that level when gameplay starts.
	/// </summary>
	static void PlayLevel(int level)
	{
		BMUserCareer.levelInfo[level - 1].available = true;
		BMUserCareer.CheckUnlockEquipment();
		BMUserCareer.currentLevel = level;
		Load("br_loading");
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "br_gameplay", 5f));
		UnityHost.Run(0.5f);
	}

	[Fact]
	public void TheFirstLevelShowsEachStepInTurnUntilItIsCompleted()
	{
		StartBreakfast();
		PlayLevel(1);
		BMTutorial tutorial = Object.FindObjectOfType<BMTutorial>();
		UnityHost.Run(1f);
		Assert.Equal(BMTutorial.tutorialWelcome, BMTutorial.tutorialID);
		Assert.True(tutorial.welcome.activeSelf);
		// The welcome step pauses gameplay until it is tapped away.
		Assert.True(BMGameplayManager.pause);

		Player.Execute("tap TapToContinue");
		Assert.Equal(BMTutorial.tutorialTakeCake, BMTutorial.tutorialID);
		Assert.False(BMGameplayManager.pause);
		Drag("butter", "plate");
		// Butter before bread is refused, so the plate stays empty.
		Assert.Null(Player.Find("plate").GetComponent<BMPlaceStore>().GetContainer());
		Drag("bread", "plate");
		// One more frame lets the tutorial advance after the bread lands.
		UnityHost.Step();
		Assert.Equal(BMTutorial.tutorialCreatePizza, BMTutorial.tutorialID);
		Drag("butter", "plate");
		Assert.Equal(BMTutorial.tutorialGivePizza, BMTutorial.tutorialID);
		Drag("plate", WaitingAt(1).transform.position);
		Assert.Equal(BMTutorial.tutorialTakeMoney, BMTutorial.tutorialID);
		UnityHost.Run(0.5f);
		// Money left by the served customer is collected with a tap on its pile.
		UnityHost.PointerDown(Player.Find("money_2").transform.position);
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Step();
		Assert.Equal(BMTutorial.tutorialGiveJuice, BMTutorial.tutorialID);
		Assert.True(BMGameplayManager.GetMoney() > 0f);
		BMCustomer second = WaitingAt(0);
		// The juice is given only once the drink in the device reaches state 1.
		Assert.True(UnityHost.RunUntil(() => Player.Find("juice").GetComponent<DrinkDevice>().GetContainer().GetComponent<BMFoodContainer>().state == 1, 10f));
		Drag("juice", second.transform.position);
		Assert.Equal(BMTutorial.tutorialCompleted, BMTutorial.tutorialID);
		Assert.True(tutorial.completed.activeSelf);

		Player.Execute("tap TapToContinue");
		Assert.False(BMTutorial.isTutorial);
		Assert.False(BMTutorial.available[BMTutorial.tutorialWelcome]);
		// Finishing writes 0 for the first tutorial.
		Assert.Equal(0, PlayerPrefs.GetInt("BR_TutorialAvailable_1", 1));
	}

	[Fact]
	public void TheToasterIsTaughtAtItsUnlockLevel()
	{
		StartBreakfast();
		PlayLevel(5);
		// Level 5 starts straight on the toaster intro.
		Assert.Equal(BMTutorial.tutorial_Toaster_Intro, BMTutorial.tutorialID);
		Player.Execute("tap TapToContinue");
		Assert.Equal(BMTutorial.tutorial_Toaster_1, BMTutorial.tutorialID);
		Drag("toast", "toaster");
		Assert.Equal(BMTutorial.tutorial_Toaster_2, BMTutorial.tutorialID);
		// The toast needs time in the toaster before the next step.
		Assert.True(UnityHost.RunUntil(() => BMTutorial.tutorialID == BMTutorial.tutorial_Toaster_3, 10f));
		Drag("toaster", "plate");
		Assert.Equal(BMTutorial.tutorial_Toaster_4, BMTutorial.tutorialID);
		Drag("cheese", "plate");
		Assert.Equal(BMTutorial.tutorial_Toaster_5, BMTutorial.tutorialID);
		// The plate now holds the dish the tutorial expects, checked by its order id.
		Assert.Equal(14, Player.Find("plate").GetComponent<BMPlaceStore>().GetContainer().GetComponent<BMFoodContainer>().orderID);
		Drag("plate", WaitingAt(1).transform.position);
		Assert.Equal(BMTutorial.tutorial_Toaster_Finish, BMTutorial.tutorialID);
		Player.Execute("tap TapToSkip");
		Assert.False(BMTutorial.available[BMTutorial.tutorial_Toaster_Intro]);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void TheFryingPanIsTaughtAtItsUnlockLevelAndBurntFoodShowsItsPopupAndCosts()
	{
		StartBreakfast();
		PlayLevel(10);
		// Level 10 opens with the frying-pan intro.
		Assert.Equal(BMTutorial.tutorial_FryingPan_Intro, BMTutorial.tutorialID);
		Player.Execute("tap TapToContinue");
		Drag("pancake", "frying_pan");
		Assert.Equal(BMTutorial.tutorial_FryingPan_2, BMTutorial.tutorialID);
		Assert.True(UnityHost.RunUntil(() => BMTutorial.tutorialID == BMTutorial.tutorial_FryingPan_3, 10f));
		Drag("frying_pan", "plate");
		Assert.Equal(BMTutorial.tutorial_FryingPan_4, BMTutorial.tutorialID);
		Drag("plate", WaitingAt(1).transform.position);
		Assert.Equal(BMTutorial.tutorial_FryingPan_Finish, BMTutorial.tutorialID);
		Player.Execute("tap TapToContinue");
		Assert.False(BMTutorial.isTutorial);

		BMGameplayManager.AddMoney(100f);
		float before = BMGameplayManager.GetMoney();
		Drag("pancake", "frying_pan");
		// A pancake left on the pan burns and brings up the burnt-food step, which pauses play.
		Assert.True(UnityHost.RunUntil(() => BMTutorial.tutorialID == BMTutorial.tutorialBurnPizza, 30f));
		Assert.True(BMGameplayManager.pause);
		Assert.Equal(2, Player.Find("frying_pan").GetComponent<BMPlaceStore>().GetContainer().GetComponent<BMFoodContainer>().state);
		// Burning costs 8 of the session money.
		Assert.Equal(before - 8f, BMGameplayManager.GetMoney());
		Player.Execute("tap TapToContinue");
		Assert.False(BMGameplayManager.pause);
		Assert.False(BMTutorial.available[BMTutorial.tutorialBurnPizza]);
		Assert.Empty(UnityHost.Errors);
	}
}
