/*
 * Exercise the settings panel and the exit flow: the music and sound toggles, the privacy link, a
 * career reset guarded by a yes/no dialog, and the credits. Then check the back key outside the
 * chooser. The second test drives the exit screen both by key presses and by calling its methods
 * directly. It ends with a quit request that writes the wallet to prefs.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.BreakfastManager;
using GalleNo.Dispatcher;
using UnityEngine;
using Xunit;

public class BreakfastSettingsTests : BreakfastTest
{
	[Fact]
	public void SettingsToggleSoundsResetTheCareerThroughYesNoShowCreditsAndThePrivacyPolicy()
	{
		StartBreakfast();
		UserCareer.Instance.AddMoney(500f);
		// Money and an unlocked level 2 give the reset something visible to undo.
		BMUserCareer.levelInfo[1].available = true;
		BMSoundManager.PlayMusic("music_01");
		Player.Execute("tap Settings");
		BMSettingsScreen settings = Object.FindObjectOfType<BMSettingsScreen>();

		Player.Execute("tap Music");
		Assert.False(BMUserCareer.music);
		Assert.Equal("music_off", settings.musicImage.sprite.name);
		Assert.False(Object.FindObjectOfType<BMSoundManager>().GetMusic("music_01").isPlaying);
		Player.Execute("tap Sound");
		Assert.False(BMUserCareer.sound);
		Assert.Equal("sound_off", settings.soundImage.sprite.name);

		Player.Execute("tap PrivacyPolicy");
		Assert.Equal("http://203.0.113.10/privacy_policy_breakfastbar.html", UnityHost.OpenedURLs.Last());

		Player.Execute("tap Reset");
		Assert.Contains("br_yesno", UnityHost.LoadedScenes);
		Assert.Contains("Are you sure you want to reset the game?", Player.Texts());
		// No leaves the career as it was. Only Yes clears the money and relocks level 2.
		Player.Execute("tap NoButton");
		Assert.Equal(500f, UserCareer.Instance.Money);
		Player.Execute("tap Reset");
		Player.Execute("tap YesButton");
		Assert.Null(Object.FindObjectOfType<BMYesNoScreen>());
		Assert.Equal(0f, UserCareer.Instance.Money);
		Assert.False(BMUserCareer.levelInfo[1].available);

		Player.Execute("tap Credits");
		Assert.Contains("Breakfast Bar\n\nVersion 1.0\nThank you for playing!", Player.Texts());
		// Credits replace the settings panel, which is hidden rather than destroyed.
		Assert.False(settings.gameObject.activeSelf);
	}

	[Fact]
	public void OutsideTheChooserBackAsksBeforeQuittingAndTheExitScreenQuits()
	{
		StartBreakfast();
		// With this flag cleared, back on the main menu shows the exit prompt, whereas the menu
		// test sees it return to the chooser.
		DispInit.IsAmalgamation = false;
		Load("br_main_menu");
		Player.Execute("tap Settings");
		Player.Execute("key escape");
		// The first escape only closes the settings panel.
		Assert.Equal("br_main_menu", ActiveScene);
		Player.Execute("key escape");
		Assert.Contains("Are you sure you want to exit?", Player.Texts());
		Player.Execute("tap NoButton");
		Assert.False(UnityHost.QuitRequested);
		Assert.True(Object.FindObjectOfType<BMMainMenuScreen>().IsEnable());

		// The main menu's back screen is the exit screen. Its in and out animations are each given
		// 1.5 seconds to play before the next check.
		BMExitScreen exit = (BMExitScreen)Object.FindObjectOfType<BMMainMenuScreen>().onBackScreen;
		exit.ShowScreen();
		exit.StartAnimation("ExitScreen_In");
		UnityHost.Run(1.5f);
		exit.NoButton();
		UnityHost.Run(1.5f);
		Assert.False(exit.gameObject.activeSelf);

		UserCareer.Instance.AddMoney(42f);
		exit.YesButton();
		Assert.True(UnityHost.QuitRequested);
		// Quitting stores the wallet in prefs as a whole number.
		Assert.Equal(42, PlayerPrefs.GetInt("Money"));
	}
}
