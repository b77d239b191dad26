/*
 * Walks the Burger screens outside gameplay: the first main menu, saving and loading across two
 * runs, navigation by Escape and by back buttons, level select and level info, settings, the exit
 * screen, and the cheat console. Each test starts from the chooser or from the standalone start,
 * then drives screens through their public handlers or key presses. It checks the active scene,
 * the current UIScreen, shown texts and the career statics. Two tests change process-wide state,
 * the current culture and the host's data, and set it up again themselves.
 */
using System.Globalization;
using GalleNo;
using GalleNo.BurgerManager;
using UnityEngine;
using Xunit;

public class BurgerScreenTests : BurgerTest
{
	[Fact]
	public void PickingBurgerLoadsItsDataAndShowsTheTranslatedMainMenuWithTheWallet()
	{
		StartFromChooser();

		Assert.Contains(BMScenesList.Init, UnityHost.LoadedScenes);
		Assert.Contains(BMScenesList.MenuBar, UnityHost.LoadedScenes);
		BMMainMenuScreen menu = Find<BMMainMenuScreen>();
		Assert.Equal("Play", menu.playText.text);
		Assert.Equal("Kitchen", menu.foodUpgradesText.text);
		Assert.Equal("Decoration", menu.interiorUpgradesText.text);
		// A fresh run starts with an empty wallet, level 1 open and level 2 locked. Beef starts at
		// level 0 and fries at -1; the score tests see fries reach 0 only once level 1 unlocks
		// them.
		Assert.Equal("0", Find<BMMenuBar>().moneyText.text);
		Assert.Equal(0f, menu.kitchenUpgradeProgress.fillAmount);

		Assert.True(BMUserCareer.levelInfo[0].available);
		Assert.False(BMUserCareer.levelInfo[1].available);
		Assert.Equal(4, BMUserCareer.levelInfo[0].orderList.Count);
		Assert.True(BMUserCareer.levelInfo[0].starsScore[0] > 0);
		Assert.Equal(40f, BMUserCareer.GetWaitingTime());
		Assert.Equal(0, BMUserCareer.equipment[BMEquipmentParam.eBeef].GetCurrentLevel());
		Assert.Equal(-1, BMUserCareer.equipment[BMEquipmentParam.eFries].GetCurrentLevel());

		// The menu bar shows the added 120 within one second.
		UserCareer.Instance.AddMoney(120f);
		Wait(1f);
		Assert.Equal("120", Find<BMMenuBar>().moneyText.text);
	}

	[Fact]
	public void AMachineThatWritesDecimalsWithACommaReadsTheSameData()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// A clone of the invariant culture with comma decimals and dot grouping models such a
		// machine. The finally block restores the old culture whatever the assert does, so later
		// tests parse numbers as before.
		CultureInfo.CurrentCulture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator = ",";
		CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator = ".";
		try
		{
			StartFromChooser();
			// 0.2 must come out of the level data whatever the decimal separator is.
			Assert.Equal(0.2f, BMUserCareer.levelInfo[0].tipValue);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void WhatOneRunSavesTheNextRunLoads()
	{
		StartStandalone();
		// BM_FirstInit reads 0 after the start, with 1 as the default when the key is absent, so
		// the first-start setup has run.
		Assert.Equal(0, PlayerPrefs.GetInt("BM_FirstInit", 1));

		Find<BMMainMenuScreen>().Console();
		Wait();
		BMConsoleScreen console = Find<BMConsoleScreen>();
		// Codes are three digits, and 101 then 105 are entered here. After the reload the test
		// expects 1000 in the wallet, with level 2 open but level 3 not.
		foreach (int digit in new[] { 1, 0, 1, 1, 0, 5 })
		{
			console.AddValue(digit);
		}
		BMUserCareer.levelInfo[0].userStars = 2;
		BMUserCareer.levelInfo[0].userMoney = 55;
		BMUserCareer.equipment[BMEquipmentParam.eBeef].Unlock(1);
		BMUserCareer.decorationUpgrade[BMDecorationParam.eChair].SetCurrentLevel(2);
		BMUserCareer.tutorialPlateBuy = false;
		BMUserCareer.music = false;

		// Back from the main menu asks Yes/No, and Yes requests a quit. Every value set above must
		// reach the next run.
		Open(BMScenesList.MainMenu);
		UIScreen.Back();
		Wait();
		Find<BMYesNoScreen>().YesButton();
		Wait();
		Assert.True(UnityHost.QuitRequested);

		// Resetting the host on the same DataPath begins a second run over the folder the first
		// run wrote.
		UnityHost.Reset(DataPath);
		UnityHost.SceneBuilder = Example.Scenes.Build;
		StartStandalone();

		Assert.Equal("1000", Find<BMMenuBar>().moneyText.text);
		Assert.True(BMUserCareer.levelInfo[1].available);
		Assert.False(BMUserCareer.levelInfo[2].available);
		Assert.Equal(2, BMUserCareer.levelInfo[0].userStars);
		Assert.Equal(55, BMUserCareer.levelInfo[0].userMoney);
		Assert.Equal(1, BMUserCareer.equipment[BMEquipmentParam.eBeef].GetCurrentLevel());
		Assert.Equal(2, BMUserCareer.decorationUpgrade[BMDecorationParam.eChair].GetCurrentLevel());
		Assert.False(BMUserCareer.tutorialPlateBuy);
		Assert.False(BMUserCareer.music);
	}

	[Fact]
	public void TheMainMenuLeadsToEachScreenAndBackAndEscapeReturnToTheChooser()
	{
		StartFromChooser();
		BMMainMenuScreen menu = Find<BMMainMenuScreen>();

		menu.KitchenButton();
		Wait();
		Assert.Equal(BMScenesList.FoodUpgrade, ActiveScene);
		// Escape here, and the menu bar's onBack below, each return from a screen to the main
		// menu.
		UnityHost.PressKey(KeyCode.Escape);
		Wait();
		Assert.Equal(BMScenesList.MainMenu, ActiveScene);

		Find<BMMainMenuScreen>().DecorationButton();
		Wait();
		Assert.Equal(BMScenesList.Decoration, ActiveScene);
		Find<BMMenuBar>().onBack();
		Wait();
		Assert.Equal(BMScenesList.MainMenu, ActiveScene);

		Find<BMMainMenuScreen>().Console();
		Wait();
		Assert.Equal(BMScenesList.Console, ActiveScene);
		// No assert follows this Escape; the next Find of the main menu depends on it having
		// returned there.
		UnityHost.PressKey(KeyCode.Escape);
		Wait();

		Find<BMMainMenuScreen>().PlayButton();
		Wait();
		Assert.Equal(BMScenesList.LevelSelect, ActiveScene);
		UnityHost.PressKey(KeyCode.Escape);
		Wait();
		Assert.Equal(BMScenesList.MainMenu, ActiveScene);

		menu = Find<BMMainMenuScreen>();
		// Settings opens within the same scene, with its screen active and current. Escape hides
		// it, and the menu becomes current again.
		menu.Settings();
		Assert.True(menu.settingsScreen.gameObject.activeSelf);
		Assert.Same(menu.settingsScreen, UIScreen.CurrentScreen);
		UnityHost.PressKey(KeyCode.Escape);
		Wait();
		Assert.False(menu.settingsScreen.gameObject.activeSelf);
		Assert.Same(menu, UIScreen.CurrentScreen);

		// Escape on the main menu leaves Burger for the chooser's SelectBar scene.
		UnityHost.PressKey(KeyCode.Escape);
		Wait();
		Assert.Equal(GalleNo.Dispatcher.DispLevels.SelectBar, ActiveScene);
	}

	[Fact]
	public void AnOpenLevelShowsItsInfoLoadsAndPlaysALockedOneCannotBePlayed()
	{
		StartFromChooser();
		Find<BMMainMenuScreen>().PlayButton();
		Wait();
		BMSelectLevelScreen select = Find<BMSelectLevelScreen>();
		Assert.Equal("Select level", select.titleText.text);
		// Only level 1 can be pressed, and locked level 2 hides its number.
		Assert.True(select.items[0].button.interactable);
		Assert.False(select.items[1].button.interactable);
		Assert.False(select.items[1].levelNumber.gameObject.activeSelf);

		select.items[0].button.onClick.Invoke();
		Wait();
		Assert.Equal(BMScenesList.LevelInfo, ActiveScene);
		Assert.Equal(1, BMUserCareer.currentLevel);
		BMLevelInfoScreen info = Find<BMLevelInfoScreen>();
		BMLevelInfo level = BMUserCareer.levelInfo[0];
		Assert.Equal("Level 1", info.titleText.text);
		// The time shows as minutes and two-digit seconds, so 95 seconds gives 1:35.
		Assert.Equal(string.Format("{0}:{1:00}", (int)(level.time / 60), (int)(level.time % 60)), info.timeValueText.text);
		// With no stars yet, the goal is the first star's amount, marked by pointer 0.
		Assert.Equal("" + level.starsScore[0], info.goalMoneyText.text);
		Assert.True(info.goalPointer[0].activeSelf);
		Assert.True(info.starsEmpty[0].activeSelf);

		info.Play();
		Wait();
		Assert.Equal(BMScenesList.Loading, ActiveScene);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Gameplay, 5f));
	}

	[Fact]
	public void TheLevelInfoShowsTheStarsEarnedAndTheGoalOfTheNext()
	{
		StartFromChooser();
		BMUserCareer.levelInfo[0].userStars = 2;
		BMUserCareer.currentLevel = 1;
		Open(BMScenesList.LevelInfo);

		BMLevelInfoScreen info = Find<BMLevelInfoScreen>();
		Assert.True(info.stars[0].activeSelf && info.stars[1].activeSelf);
		Assert.False(info.stars[2].activeSelf);
		// Two earned stars move the goal to the third star, marked by pointer 2 and showing
		// starsScore[2].
		Assert.True(info.goalPointer[2].activeSelf);
		Assert.Equal("" + BMUserCareer.levelInfo[0].starsScore[2], info.goalMoneyText.text);

		info.KitchenUpgrades();
		Wait();
		Assert.Equal(BMScenesList.FoodUpgrade, ActiveScene);
		// Back from the kitchen returns to the level info it was opened from.
		UIScreen.Back();
		Wait();
		Assert.Equal(BMScenesList.LevelInfo, ActiveScene);
	}

	[Fact]
	public void SettingsToggleMusicAndSoundResetTheCareerThroughYesNoAndShowCredits()
	{
		StartFromChooser();
		BMMainMenuScreen menu = Find<BMMainMenuScreen>();
		menu.Settings();
		Wait();
		BMSettingsScreen settings = (BMSettingsScreen)menu.settingsScreen;
		Assert.Equal("Reset game", settings.resetText.text);
		BMSoundManager sound = Find<BMSoundManager>();
		float volume;

		// Muting sets the mixer's volume to -80. Toggling sound twice turns it back on.
		settings.Music();
		Assert.False(BMUserCareer.music);
		Assert.Same(settings.musicIcons[1], settings.musicImage.sprite);
		sound.mixer.GetFloat("musicVolume", out volume);
		Assert.Equal(-80f, volume);
		settings.Sound();
		Assert.False(BMUserCareer.sound);
		sound.mixer.GetFloat("soundVolume", out volume);
		Assert.Equal(-80f, volume);
		settings.Sound();
		Assert.True(BMUserCareer.sound);

		UserCareer.Instance.AddMoney(300f);
		// No keeps the 300 and leaves settings current. Yes clears the wallet and removes the
		// Yes/No screen.
		settings.Reset();
		Wait();
		BMYesNoScreen yesNo = Find<BMYesNoScreen>();
		Assert.Equal("Are you sure you want to reset the game?", yesNo.windowText.text);
		yesNo.NoButton();
		Wait();
		Assert.Equal(300f, UserCareer.Instance.Money);
		Assert.Same(settings, UIScreen.CurrentScreen);

		settings.Reset();
		Wait();
		Find<BMYesNoScreen>().YesButton();
		Wait();
		Assert.Equal(0f, UserCareer.Instance.Money);
		Assert.Null(Object.FindObjectOfType<BMYesNoScreen>());

		// Credits open over settings, and Back hides them.
		settings.Credits();
		Wait();
		BMCreditsScreen credits = (BMCreditsScreen)settings.creditsScreen;
		Assert.True(credits.gameObject.activeSelf);
		Assert.StartsWith("Burger Manager", credits.text.text);
		UIScreen.Back();
		Wait();
		Assert.False(credits.gameObject.activeSelf);
	}

	[Fact]
	public void TheExitScreenSavesAndQuitsOrGoesBack()
	{
		StartStandalone();
		BMExitScreen exit = Example.Scenes.Screen<BMExitScreen>("Exit");
		exit.onBackScreen = Find<BMMainMenuScreen>();
		// An Animator is added so the screen's current animation name can be read. 1.5 seconds
		// take it from In to Idle.
		Animator animator = exit.gameObject.AddComponent<Animator>();
		exit.StartAnimation("ExitScreen_In");
		Wait(1.5f);
		Assert.Equal("ExitScreen_Idle", exit.GetCurrentAnimationName());

		// No plays Out, after which the screen hides and its back screen becomes current.
		exit.NoButton();
		Assert.Equal("ExitScreen_Out", exit.GetCurrentAnimationName());
		Wait(1.5f);
		Assert.False(exit.gameObject.activeSelf);
		Assert.Same(exit.onBackScreen, UIScreen.CurrentScreen);

		UserCareer.Instance.AddMoney(70f);
		// Yes requests a quit after writing the 70 to the Money key.
		exit.YesButton();
		Assert.True(UnityHost.QuitRequested);
		Assert.Equal(70, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void TheConsoleCodesAddMoneyUnlockOpenPopupsAndReset()
	{
		StartFromChooser();
		Find<BMMainMenuScreen>().Console();
		Wait();
		BMConsoleScreen console = Find<BMConsoleScreen>();

		// Digits collect until three are in. After two, 10 shows; the third clears the text and
		// runs code 102, which puts 10000 in the wallet.
		console.AddValue(1);
		console.AddValue(0);
		Assert.Equal("10", console.codeText.text);
		console.AddValue(2);
		Assert.Equal("", console.codeText.text);
		Assert.Equal(10000f, UserCareer.Instance.Money);

		// Code 104 opens level 45 and sets the dark chocolate topping to level 0.
		foreach (int digit in new[] { 1, 0, 4 })
		{
			console.AddValue(digit);
		}
		Assert.True(BMUserCareer.levelInfo[44].available);
		Assert.Equal(0, BMUserCareer.equipment[BMEquipmentParam.eIceCreamToppingDarkChocolate].GetCurrentLevel());

		// Code 202 opens the ingredients popup. Go to shop sets the beef tutorial flag, and Back
		// lands on LevelInfo.
		foreach (int digit in new[] { 2, 0, 2 })
		{
			console.AddValue(digit);
		}
		Wait();
		BMInfoScreen popup = Find<BMInfoScreen>();
		Assert.Equal("Ingredients", popup.name.text);
		Assert.Equal("Go to shop", popup.buttonText.text);
		popup.GoToShop();
		Wait();
		Assert.Equal(BMScenesList.FoodUpgrade, ActiveScene);
		Assert.True(BMTutorialEquipment.tutorialEquipment_BeefBuy);
		UIScreen.Back();
		Wait();
		Assert.Equal(BMScenesList.LevelInfo, ActiveScene);

		// The console is reopened after the shop visit. Code 203's popup closes with onBack,
		// leaving the console current.
		Open(BMScenesList.Console);
		console = Find<BMConsoleScreen>();
		foreach (int digit in new[] { 2, 0, 3 })
		{
			console.AddValue(digit);
		}
		Wait();
		Find<BMInfoScreen>().onBack();
		Wait();
		Assert.Null(Object.FindObjectOfType<BMInfoScreen>());
		Assert.Same(console, UIScreen.CurrentScreen);

		// Code 999 resets the career: the wallet is empty and level 2 is locked again.
		foreach (int digit in new[] { 9, 9, 9 })
		{
			console.AddValue(digit);
		}
		Assert.Equal(0f, UserCareer.Instance.Money);
		Assert.False(BMUserCareer.levelInfo[1].available);

		// Code 205 opens Congratulations. After the reset no stars are counted, so it shows 0 of
		// 135.
		foreach (int digit in new[] { 2, 0, 5 })
		{
			console.AddValue(digit);
		}
		Wait();
		Assert.Equal(BMScenesList.Congratulations, ActiveScene);
		BMCongratulationsScreen congratulations = Find<BMCongratulationsScreen>();
		Assert.Equal("0/135", congratulations.stars.text);
		Assert.Equal("Congratulations!", congratulations.title.text);
		congratulations.MainMenu();
		Wait();
		Assert.Equal(BMScenesList.MainMenu, ActiveScene);
	}
}
