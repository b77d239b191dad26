/*
 * Checks the pizza game's start-up, menus and console on the test host. Each test begins with
 * StartPizza, taps named buttons, waits for scenes with Go, and reads state from PMUserCareer,
 * UserCareer, PlayerPrefs and found components. The areas covered are the loaded level data, the
 * save and load round trip, navigation and the corner gesture, level selection, settings with the
 * yes/no reset, the exit confirmation and the console's numeric codes. DispInitStandalone clears
 * the launcher flag and parent scene for the exit tests. SceneLoad loads a scene directly and
 * waits for it.
 */
using Example;
using GalleNo;
using GalleNo.PizzaManager;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class PizzaStartTests : PizzaTest
{
	[Fact]
	public void StartUpLoadsDataAndTextsAndTheMenuShowsLabelsWalletProgressAndNewBadge()
	{
		StartPizza();
		Assert.Equal(PMScenesList.MainMenu, ActiveScene);
		Assert.Contains(PMScenesList.MenuBar, UnityHost.LoadedScenes);
		Assert.Contains("Play", Player.Texts());
		Assert.Contains("Kitchen", Player.Texts());
		Assert.Contains("Decoration", Player.Texts());
		Assert.Equal("0", Find<PMMenuBar>().moneyText.text);
		// Level 0 has six orders, and the number of levels with at least one order equals
		// maxLevel.
		Assert.Equal(6, PMUserCareer.levelInfo[0].orderList.Count);
		Assert.True(PMUserCareer.levelInfo[0].starsScore[0] > 0);
		Assert.Equal(PMUserCareer.maxLevel, System.Array.FindAll(PMUserCareer.levelInfo, l => l.orderList.Count > 0).Length);
		// Every nonzero food id in every order must have ingredients in the food prefabs; zero ids
		// are filtered out first.
		foreach (PMLevelInfo level in PMUserCareer.levelInfo)
		{
			foreach (PMLevelInfo.COrder order in level.orderList)
			{
				Assert.All(System.Array.FindAll(order.order, id => id > 0), id => Assert.True(PMFoodPrefabs.GetFood().GetIngredientsNum(id) > 0));
			}
		}

		PMMainMenuScreen menu = Find<PMMainMenuScreen>();
		Assert.False(menu.newIngredient.activeSelf);
		Assert.Equal(0f, menu.kitchenUpgradeProgress.fillAmount);

		// Adds 150 money, raises ketchup to level 1, then recomputes upgrade progress and unlocks
		// for level 1. Run(2f) gives the menu time to refresh before the wallet, progress bar and
		// new-ingredient badge are read.
		UserCareer.Instance.AddMoney(150);
		PMUserCareer.equipment[PMEquipmentParam.eKetchup].SetCurrentLevel(1);
		PMUserCareer.UpdateEquipmentUpgrade();
		PMUserCareer.FindNewUnlockForLevel(1);
		UnityHost.Run(2f);
		Assert.Equal("150", Find<PMMenuBar>().moneyText.text);
		// After the single upgrade, the fill reads 1/33, compared to three decimals.
		Assert.Equal(1f / 33f, menu.kitchenUpgradeProgress.fillAmount, 3);
		Assert.True(menu.newIngredient.activeSelf);
	}

	[Fact]
	public void TheFirstRunStartsAFreshCareerAndWhatARunSavesTheNextLoads()
	{
		// The Money pref written before the first start is not used: the first start begins at 0
		// and stores PM_FirstInit as 0, with 1 passed as the missing-key default.
		PlayerPrefs.SetInt("Money", 300);
		StartPizza();
		Assert.Equal(0f, UserCareer.Instance.Money);
		Assert.Equal(0, PlayerPrefs.GetInt("PM_FirstInit", 1));
		Assert.True(PMUserCareer.levelInfo[0].available);
		Assert.False(PMUserCareer.levelInfo[1].available);

		UserCareer.Instance.AddMoney(250);
		PMUserCareer.levelInfo[0].userStars = 2;
		PMUserCareer.levelInfo[1].available = true;
		PMUserCareer.music = false;
		PMUserCareer.Save();

		// Simulates a restart: the host is reset and scenes rebuilt, and the static career is
		// cleared to 0 money. Load then brings back the saved money, stars, level availability and
		// music flag.
		UnityHost.Reset(DataPath);
		UnityHost.SceneBuilder = Scenes.Build;
		PMUserCareer.Reset();
		Assert.Equal(0f, UserCareer.Instance.Money);
		PMUserCareer.Load();
		Assert.Equal(250f, UserCareer.Instance.Money);
		Assert.Equal(2, PMUserCareer.levelInfo[0].userStars);
		Assert.True(PMUserCareer.levelInfo[1].available);
		Assert.False(PMUserCareer.music);
	}

	[Fact]
	public void TheMenuLeadsToItsScenesTheCornerGestureOpensTheConsoleAndBackReturnsToTheChooser()
	{
		StartPizza();
		// Each pair is a menu button and the scene it opens; SceneLoad returns to the main menu
		// before the next pair.
		foreach (string[] button in new[] { new[] { "PlayButton", PMScenesList.LevelSelect }, new[] { "KitchenButton", PMScenesList.FoodUpgrade }, new[] { "DecorationButton", PMScenesList.Decoration } })
		{
			Player.Tap(button[0]);
			Go(button[1]);
			Assert.Equal(button[1], ActiveScene);
			SceneLoad(PMScenesList.MainMenu);
		}

		Player.Tap("Settings");
		UnityHost.Step();
		Assert.True(Find<PMSettingsScreen>() != null);
		Assert.Contains("Settings", Player.Texts());
		// onBack closes the settings screen, which is gone after one step.
		Find<PMMenuBar>().onBack();
		UnityHost.Step();
		Assert.True(Find<PMSettingsScreen>() == null);

		// Touches points near the four corners of a 1280 by 720 area in turn. Each touch is held
		// for one frame and released for the next, and the sequence ends in the console.
		foreach (Vector2 corner in new[] { new Vector2(10, 10), new Vector2(1270, 10), new Vector2(10, 710), new Vector2(1270, 710) })
		{
			UnityHost.Touches.Add(corner);
			UnityHost.Step();
			UnityHost.Touches.Clear();
			UnityHost.Step();
		}
		Go(PMScenesList.Console);
		Assert.Equal(PMScenesList.Console, ActiveScene);

		SceneLoad(PMScenesList.MainMenu);
		// From the main menu, Escape goes to the SelectBar scene.
		UnityHost.PressKey(KeyCode.Escape);
		Go("SelectBar");
		Assert.Equal("SelectBar", ActiveScene);
	}

	[Fact]
	public void ATapOutsideTheCornersBreaksTheConsoleGesture()
	{
		StartPizza();
		// The first touch is at x 640, not a corner, so the three corner taps that follow do not
		// open the console and the main menu is still active a second later.
		foreach (Vector2 touch in new[] { new Vector2(640, 710), new Vector2(1270, 10), new Vector2(10, 710), new Vector2(1270, 710) })
		{
			UnityHost.Touches.Add(touch);
			UnityHost.Step();
			UnityHost.Touches.Clear();
			UnityHost.Step();
		}
		UnityHost.Run(1f);
		Assert.Equal(PMScenesList.MainMenu, ActiveScene);
	}

	[Fact]
	public void ALevelIsPickedShownLoadedAndPlayedButALockedOneCannotBe()
	{
		StartPizza();
		Player.Tap("PlayButton");
		Go(PMScenesList.LevelSelect);
		PMSelectLevelScreen select = Find<PMSelectLevelScreen>();
		// At start only index 0 is playable, so of the first two level buttons only the first is
		// interactable.
		Assert.False(select.items[1].button.interactable);
		Assert.True(select.items[0].button.interactable);

		select.items[0].button.onClick.Invoke();
		Go(PMScenesList.LevelInfo);
		Assert.Contains("Level 1", Player.Texts());
		Assert.Contains("2:36", Player.Texts());
		Assert.Contains("" + PMUserCareer.levelInfo[0].starsScore[0], Player.Texts());

		// Play passes through Loading into Gameplay and sets the current level to 1 for index 0.
		Player.Tap("Play");
		Go(PMScenesList.Loading);
		Assert.Equal(PMScenesList.Loading, ActiveScene);
		Go(PMScenesList.Gameplay);
		Assert.Equal(PMScenesList.Gameplay, ActiveScene);
		Assert.Equal(1, PMUserCareer.currentLevel);
	}

	[Fact]
	public void SettingsToggleSoundAndMusicResetTheCareerThroughYesNoAndShowCredits()
	{
		StartPizza();
		Player.Tap("Settings");
		UnityHost.Step();
		PMSettingsScreen settings = Find<PMSettingsScreen>();
		AudioMixer mixer = Find<PMSoundManager>().mixer;
		float volume;

		// Turning music or sound off clears its career flag and sets its mixer parameter to -80
		// dB; tapping Sound a second time turns it back on.
		Player.Tap("Music");
		Assert.False(PMUserCareer.music);
		mixer.GetFloat("musicVolume", out volume);
		Assert.Equal(-80f, volume);
		Player.Tap("Sound");
		Assert.False(PMUserCareer.sound);
		mixer.GetFloat("soundVolume", out volume);
		Assert.Equal(-80f, volume);
		Player.Tap("Sound");
		Assert.True(PMUserCareer.sound);

		UserCareer.Instance.AddMoney(500);
		PMUserCareer.levelInfo[3].available = true;
		// Reset asks for confirmation. No keeps the 500 money; Yes sets money to 0, makes level
		// index 3 unavailable again and closes the yes/no screen.
		Player.Tap("Reset");
		UnityHost.Run(0.1f);
		Assert.Contains(PMLanguagePack.GetTranslatedString("TID_SURE_RESETGAME"), Player.Texts());
		Player.Tap("NoButton");
		UnityHost.Run(0.5f);
		Assert.Equal(500f, UserCareer.Instance.Money);

		Player.Tap("Reset");
		UnityHost.Run(0.1f);
		Player.Tap("YesButton");
		UnityHost.Run(0.5f);
		Assert.Equal(0f, UserCareer.Instance.Money);
		Assert.False(PMUserCareer.levelInfo[3].available);
		Assert.True(Find<PMYesNoScreen>() == null);

		// Credits replaces the settings panel, which becomes inactive.
		Player.Tap("Credits");
		UnityHost.Step();
		Assert.Contains("Pizza Manager\n\nVersion 1.0\nMade by GalleNo", Player.Texts());
		Assert.False(settings.gameObject.activeSelf);
	}

	[Fact]
	public void OutsideTheChooserBackAsksBeforeExitingAndYesSavesAndQuits()
	{
		StartPizza();
		// In standalone mode, back asks to exit. No leaves QuitRequested false, while Yes requests
		// the quit after saving the 40 money to PlayerPrefs.
		DispInitStandalone();
		UserCareer.Instance.AddMoney(40);
		Find<PMMenuBar>().onBack();
		UnityHost.Run(0.1f);
		Assert.Contains("Do you want to exit the game?", Player.Texts());
		Player.Tap("NoButton");
		UnityHost.Run(0.5f);
		Assert.False(UnityHost.QuitRequested);

		Find<PMMenuBar>().onBack();
		UnityHost.Run(0.1f);
		Player.Tap("YesButton");
		UnityHost.Run(0.5f);
		Assert.True(UnityHost.QuitRequested);
		Assert.Equal(40, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void TheExitScreenGoesBackToItsScreenOnNoAndSavesAndQuitsOnYes()
	{
		StartPizza();
		DispInitStandalone();
		PMMainMenuScreen menu = Find<PMMainMenuScreen>();
		// Builds the exit screen directly, plays its intro on a new Animator and disables the menu
		// behind it; 1.5 s later the animation is idle.
		PMExitScreen exit = Scenes.Screen<PMExitScreen>();
		exit.onBackScreen = menu;
		exit.gameObject.AddComponent<Animator>().Play("ExitScreen_In");
		menu.DisableScreen();
		UnityHost.Run(1.5f);
		Assert.Equal("ExitScreen_Idle", exit.GetCurrentAnimationName());

		// No hides the exit screen and enables the menu it was given as onBackScreen.
		exit.NoButton();
		UnityHost.Run(1.5f);
		Assert.False(exit.gameObject.activeSelf);
		Assert.True(menu.IsEnable());

		UserCareer.Instance.AddMoney(70);
		// YesButton saves and requests the quit immediately, so the 70 is in PlayerPrefs without
		// stepping.
		exit.YesButton();
		Assert.True(UnityHost.QuitRequested);
		Assert.Equal(70, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void TheConsoleCodesGiveCoinsOpenLevelsPopupsAndCongratulations()
	{
		StartPizza();
		SceneLoad(PMScenesList.Console);
		// Codes are entered digit by digit with AddValue taps. 101 adds 1000 money, 105 opens only
		// level index 1, and 200 shows the oven popup and sets the current level to 2. 205 leads
		// to congratulations, and 999 makes level index 1 unavailable again.
		foreach (int digit in new[] { 1, 0, 1 })
		{
			Player.Tap("AddValue", "" + digit);
		}
		Assert.Equal(1000f, UserCareer.Instance.Money);

		foreach (int digit in new[] { 1, 0, 5 })
		{
			Player.Tap("AddValue", "" + digit);
		}
		Assert.True(PMUserCareer.levelInfo[1].available);
		Assert.False(PMUserCareer.levelInfo[2].available);

		foreach (int digit in new[] { 2, 0, 0 })
		{
			Player.Tap("AddValue", "" + digit);
		}
		UnityHost.Run(0.1f);
		Assert.Contains("New oven", Player.Texts());
		Player.Tap("GoToShop");
		Go(PMScenesList.FoodUpgrade);
		Assert.Equal(PMScenesList.FoodUpgrade, ActiveScene);
		Assert.Equal(2, PMUserCareer.currentLevel);

		SceneLoad(PMScenesList.Console);
		foreach (int digit in new[] { 2, 0, 5 })
		{
			Player.Tap("AddValue", "" + digit);
		}
		Go(PMScenesList.Congratulations);
		Assert.Contains("Congratulations!", Player.Texts());
		Assert.Contains("0/135", Player.Texts());
		Player.Tap("MainMenu");
		Go(PMScenesList.MainMenu);
		Assert.Equal(PMScenesList.MainMenu, ActiveScene);

		SceneLoad(PMScenesList.Console);
		foreach (int digit in new[] { 9, 9, 9 })
		{
			Player.Tap("AddValue", "" + digit);
		}
		Assert.False(PMUserCareer.levelInfo[1].available);
	}

	static void DispInitStandalone()
	{
		// Clears the amalgamation flag and the parent scene name before the exit flow is driven.
		GalleNo.Dispatcher.DispInit.IsAmalgamation = false;
		UIScreen.ParentScene = string.Empty;
	}

	/// <summary>
	/// Loads the scene without any button and waits until it is active.
	/// </summary>
	static void SceneLoad(string scene)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		Go(scene);
	}
}
