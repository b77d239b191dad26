/*
 * Drives the salad game's menus the way a player would. Each test starts the game through
 * StartSalad, taps named buttons through Player and lets UnityHost advance time so screens and
 * animations settle. It then checks texts, the managers' singletons, mixer levels and PlayerPrefs.
 * The settings, exit and console tests cover the main menu; the level test walks from level select
 * through level info and gameplay to the score screen. PlayerPrefs values set before StartSalad
 * are what the game reads at start, so they seed money and progress.
 */
using Example;
using GalleNo;
using GalleNo.SaladManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaladMenuTests : SaladTest
{
	[Fact]
	public void SettingsToggleMusicAndSoundShowCreditsAndResetTheGameThroughYesNo()
	{
		// Seeded before StartSalad so the game loads 500 coins and seven unlocked levels, which
		// the reset later has to bring back to zero.
		PlayerPrefs.SetInt("Money", 500);
		PlayerPrefs.SetInt("SL_MaxUnlockedLevel", 7);
		StartSalad();
		BMSoundManager sound = Find<BMSoundManager>();
		float volume;

		Player.Tap("Settings");
		UnityHost.Run(0.5f);
		Assert.Contains("Settings", Player.Texts());
		// Music then Sound each switch off, so both mixer groups sit at -80, the muted level,
		// until Sound is tapped again and returns to 0.
		Player.Tap("Music");
		Player.Tap("Sound");
		Assert.False(UserCareer.Instance.IsMusicEnabled);
		sound.mixer.GetFloat("musicVolume", out volume);
		Assert.Equal(-80f, volume);
		sound.mixer.GetFloat("soundVolume", out volume);
		Assert.Equal(-80f, volume);
		Player.Tap("Sound");
		sound.mixer.GetFloat("soundVolume", out volume);
		Assert.Equal(0f, volume);

		Player.Tap("Credits");
		UnityHost.Run(0.5f);
		Assert.Contains("Salad Manager\n\nVersion 1.0\nMade by GalleNo", Player.Texts());
		// Back from the credits lands on the main menu itself, not on the settings popup.
		UIScreen.Back();
		UnityHost.Run(0.5f);
		Assert.IsType<BMMainMenuScreen>(UIScreen.CurrentScreen);

		Player.Tap("Settings");
		UnityHost.Run(0.5f);
		Player.Tap("Reset");
		UnityHost.Run(0.5f);
		Assert.Contains("Do you want to reset the game?", Player.Texts());
		// No must leave progress as loaded, so the seeded seven stays.
		Player.Tap("NoButton");
		UnityHost.Run(0.5f);
		Assert.Equal(7, LevelManager.Instance.MaxUnlockedLevel);

		// The reset question is opened again by calling Reset on the settings screen directly
		// rather than through a tap.
		Find<BMSettingsScreen>().Reset();
		UnityHost.Run(0.5f);
		Player.Tap("YesButton");
		UnityHost.Run(1f);
		Assert.Equal(0, LevelManager.Instance.MaxUnlockedLevel);
		Assert.Equal(0f, UserCareer.Instance.Money);
		Assert.True(UserCareer.Instance.IsMusicEnabled);
		// The -1 default tells a missing key apart from the 0 the reset writes.
		Assert.Equal(0, PlayerPrefs.GetInt("SL_MaxUnlockedLevel", -1));
	}

	[Fact]
	public void BackOnTheMainMenuAsksBeforeQuittingAndTheExitScreenQuitsWithSaving()
	{
		StartSalad();
		// Back on the main menu opens the exit question instead of leaving; No closes it without a
		// quit request.
		UIScreen.Back();
		UnityHost.Run(0.5f);
		Assert.Contains("Do you want to exit?", Player.Texts());
		Player.Tap("NoButton");
		UnityHost.Run(0.5f);
		Assert.False(UnityHost.QuitRequested);
		Assert.IsType<BMMainMenuScreen>(UIScreen.CurrentScreen);

		// A fresh run starts with no money, so the 30 added here is the whole amount that must be
		// in PlayerPrefs once Yes requests the quit.
		UserCareer.Instance.AddMoney(30);
		// The exit screen is the main menu's back screen; it is shown and its in animation started
		// directly, and 1.5 s lets it reach the idle state before Yes is pressed.
		BMExitScreen exit = Find<BMMainMenuScreen>().onBackScreen as BMExitScreen;
		exit.ShowScreen();
		exit.StartAnimation("ExitScreen_In");
		UnityHost.Run(1.5f);
		Assert.Equal("ExitScreen_Idle", exit.GetCurrentAnimationName());
		exit.YesButton();
		Assert.True(UnityHost.QuitRequested);
		Assert.Equal(30, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void ConsoleCodesGiveMoneyUnlockLevelsOpenPopupsAndCongratulationsAndReset()
	{
		StartSalad();
		Player.Tap("Console");
		UnityHost.Run(0.5f);
		BMConsoleScreen console = Find<BMConsoleScreen>();
		// Enters a number as console digits, one AddValue per decimal digit: 820 sends 8, 2 and 0,
		// then 0.2 s lets the console act on the code.
		System.Action<int> code = c => { foreach (char d in c.ToString()) console.AddValue(d - '0'); UnityHost.Run(0.2f); };

		code(100);
		Assert.Equal(100f, UserCareer.Instance.Money);
		// Each 105 raises the highest unlocked level, and two of them give 2 here.
		code(105);
		code(105);
		Assert.Equal(2, LevelManager.Instance.MaxUnlockedLevel);
		code(820);
		Assert.Equal(19, LevelManager.Instance.MaxUnlockedLevel);
		Assert.True(EquipmentUpgradeManager.Instance.IsAvailable(EquipmentItem.FI_Orange));
		code(104);
		// 104 unlocks every level, so the maximum equals the level count.
		Assert.Equal(LevelManager.LevelCount, LevelManager.Instance.MaxUnlockedLevel);

		// 200 opens a popup whose shop button switches to the equipment upgrade scene.
		code(200);
		Assert.Contains("More bowls", Player.Texts());
		Assert.Contains("Go to shop", Player.Texts());
		Player.Tap("GoToShop");
		UnityHost.Run(0.5f);
		Assert.Equal(BMScenesList.FoodUpgrade, ActiveScene);

		// The console scene is loaded directly to get a new console after leaving for the shop.
		SceneManager.LoadScene(BMScenesList.Console);
		UnityHost.Run(0.5f);
		console = Find<BMConsoleScreen>();
		code(205);
		Assert.Equal(BMScenesList.Congratulations, ActiveScene);
		Assert.Contains("Congratulations!", Player.Texts());
		Assert.Contains("0/135", Player.Texts());
		Player.Tap("MainMenu");
		UnityHost.Run(0.5f);
		Assert.Equal(BMScenesList.MainMenu, ActiveScene);

		Player.Tap("Console");
		UnityHost.Run(0.5f);
		console = Find<BMConsoleScreen>();
		// Chairs are raised first so the 999 reset can be seen undoing a decoration upgrade as
		// well as money and levels.
		DecorationUpgradeManager.Instance.GetDescriptor(DecorationItem.Chair).UnlockLevel(DecorationUpgradeLevel.Level2);
		code(999);
		Assert.Equal(DecorationUpgradeLevel.Level1, DecorationUpgradeManager.Instance.GetDescriptor(DecorationItem.Chair).Level);
		Assert.Equal(0f, UserCareer.Instance.Money);
		Assert.Equal(0, LevelManager.Instance.MaxUnlockedLevel);
	}
}

public class SaladLevelTests : SaladTest
{
	[Fact]
	public void ALevelIsPickedShownLoadedAndPlayedWhileALockedOneCannotBe()
	{
		StartSalad();
		// Marks the tutorials done so gameplay starts without them.
		TutorialsDone();
		Player.Tap("PlayButton");
		UnityHost.Run(0.5f);
		Assert.Equal(BMScenesList.LevelSelect, ActiveScene);
		BMSelectLevelScreen select = Find<BMSelectLevelScreen>();
		Assert.True(select.items[0].button.interactable);
		Assert.False(select.items[1].button.interactable);
		// Index 1 is the second, still locked level; PlayLevel ignores it and no level becomes
		// current.
		LevelManager.Instance.PlayLevel(1);
		Assert.Equal(-1, LevelManager.Instance.CurrentLevelIndex);

		select.items[0].Play();
		UnityHost.Run(0.5f);
		Assert.Equal(BMScenesList.LevelInfo, ActiveScene);
		Assert.Contains("Level 1", Player.Texts());
		// The info screen shows the first star score of the picked level.
		Assert.Contains(LevelManager.Instance.CurrentLevel.StarScoreValue1.ToString(), Player.Texts());

		Player.Tap("Play");
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Gameplay, 5f));
		UnityHost.Run(0.5f);
		Assert.Contains("3", Player.Texts());
		Assert.True(UnityHost.RunUntil(() => Find<Customer>() != null, 10f));
		Assert.Equal(3, GameplayManager.Instance.GetCustomers());

		// Nothing is served, so waiting the level's own time plus 10 s of margin ends on the score
		// screen as a failure that unlocks nothing.
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Score, LevelManager.Instance.CurrentLevel.LevelTime + 10f));
		UnityHost.Run(0.5f);
		Assert.Contains("Level failed", Player.Texts());
		Assert.DoesNotContain("New unlocked", Player.Texts());
	}
}
