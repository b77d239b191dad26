/*
 * Runs the breakfast game's main menu with the more games data served by the local stub. The
 * static flags of the more games loader and of the menu bar's window state are reset before
 * StartBreakfast, so no test inherits another's. Tests call the components' methods directly. They
 * then check labels, PlayerPrefs, which objects exist after a reload of br_main_menu, and that
 * UnityHost logged no error.
 */
using System.IO;
using Example;
using GalleNo;
using GalleNo.BreakfastManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shared objects of Breakfast's menus: the more games button and window, the ads, the no-ads
// purchase and the achievements button.
public class SharedMenuTests : BreakfastTest
{
	public SharedMenuTests()
	{
		BMG_MoreGames.QuamelixAdress = Scenes.ServeMoreGames();
		BMG_MoreGames.didDataDownloaded = false;
		BMG_MoreGames.didDataLoads = false;
		BMMenuBar.isMoreGamesWindowActive = false;
		StartBreakfast();
	}

	[Fact]
	public void EscapeGoesBackAgainAfterAVisitToTheMoreGamesWindow()
	{
		BMG_OpenMoreGames open = Object.FindObjectOfType<BMG_OpenMoreGames>();
		// The loader hides once the games data is in, so the window opens with its list.
		Assert.True(UnityHost.RunUntil(() => !open.Loader.activeSelf, 5f));

		open.GetComponent<Button>().onClick.Invoke();
		UnityHost.Step();
		Assert.Contains("Sushi Bar", Player.Texts());
		// While the window is open the menu bar is removed; closing the window brings it back, and
		// Escape then goes back to the game picker.
		Assert.Null(Object.FindObjectOfType<BMMenuBar>());

		open.MoreGamesWindow.GetComponent<BMG_MoreGamesWindow>().Close();
		UnityHost.Step();
		Assert.NotNull(Object.FindObjectOfType<BMMenuBar>());
		UnityHost.PressKey(KeyCode.Escape);
		UnityHost.Run(0.5f);
		Assert.Equal("SelectBar", ActiveScene);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void WatchingAnAdGivesCoinsThatAreSavedAndThenWaitsHalfAnHour()
	{
		float money = UserCareer.Instance.Money;
		AdsButton button = Object.FindObjectOfType<AdsButton>();
		Assert.Equal("Watch an ad", button.watchAdAndTimerLabel.text);
		Assert.Equal("+100 coins", button.amountLabel.text);
		Assert.True(button.GetComponent<Button>().interactable);
		UnityHost.Run(5.6f);
		Assert.Equal(-5f, button.amountLabel.transform.localPosition.y, 3);
		Assert.Equal(200f, button.watchAdAndTimerLabel.transform.localPosition.y, 3);

		// The ad adds 100 coins, saves them at once and starts a 30 minute wait, shown as 29:59 a
		// second later.
		button.MoneyForAdvert();
		UnityHost.Run(1.5f);
		Assert.Equal(money + 100, UserCareer.Instance.Money);
		Assert.Equal((int)money + 100, PlayerPrefs.GetInt("Money"));
		Assert.False(button.GetComponent<Button>().interactable);
		Assert.Equal("29:59", button.watchAdAndTimerLabel.text);

		// A second call during the wait adds nothing.
		button.MoneyForAdvert();
		UnityHost.Run(1f);
		Assert.Equal(money + 100, UserCareer.Instance.Money);

		// The wait survives a reload of the menu, and a second later the timer is still in its
		// 29th minute.
		Load("br_main_menu");
		button = Object.FindObjectOfType<AdsButton>();
		UnityHost.Run(1f);
		Assert.False(button.GetComponent<Button>().interactable);
		Assert.StartsWith("29:5", button.watchAdAndTimerLabel.text);
	}

	[Fact]
	public void TheForcedAdComesEveryFewScoreScreensUntilNoAdsIsBought()
	{
		AdsManager ads = AdsManager.Instance;
		int[] counters = new int[4];
		for (int i = 0; i < counters.Length; i++)
		{
			// The counter saved in PlayerPrefs goes 1, 2, 0, 1, wrapping after three calls.
			ads.AdCounterAndPlayer();
			UnityHost.Run(4.5f);
			counters[i] = PlayerPrefs.GetInt("inGameAdCounter");
		}
		Assert.Equal(new[] { 1, 2, 0, 1 }, counters);

		PlayerPrefs.SetInt("noads", 1);
		ads.AdCounterAndPlayer();
		ads.AdCounterAndPlayer();
		UnityHost.Run(4.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("inGameAdCounter"));
	}

	[Fact]
	public void TheNoAdsButtonStaysWhileTheStoreAnswersUnpaidAndHidesOnceBought()
	{
		DisableAds button = Object.FindObjectOfType<DisableAds>();
		// The store in the host answers not bought, so the button stays and noads stays 0.
		button.DisabelAds();
		UnityHost.Run(1f);
		Assert.True(button.gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("noads"));

		// With the purchase reported, the next menu load writes noads and removes the button.
		IApiManager.noAdsBought = true;
		Load("br_main_menu");
		Assert.Null(Object.FindObjectOfType<DisableAds>());
		Assert.Equal(1, PlayerPrefs.GetInt("noads"));
	}

	[Fact]
	public void SignInFailsSoTheAchievementsButtonIsHiddenAndReportsGoNowhereWithoutError()
	{
		// Sign-in fails in the host, so the achievements button is absent, and adding money must
		// then log no error.
		Assert.Null(Object.FindObjectOfType<AchiButton>());

		UserCareer.Instance.AddMoney(500);
		UnityHost.Run(1f);
		Assert.Empty(UnityHost.Errors);
	}
}
