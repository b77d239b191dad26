/*
 * Plays the pizza game end to end on a simulated Unity host, turning drags and taps on named scene
 * objects into pointer events followed by simulated frames. The tests then check money, tips,
 * customer counts, pause state, tutorial popups, the score screen and saved PlayerPrefs. Gameplay
 * tests follow one order: StartPizza, NoTutorials, PlayLevel, then WaitingCustomer before serving.
 * The score tests use Score to jump straight to the result screen with chosen totals. Progress is
 * read back from static managers such as PMGameplayManager and PMUserCareer, so each assertion
 * reflects every earlier action in the same test.
 */
using Example;
using GalleNo;
using GalleNo.PizzaManager;
using UnityEngine;
using Xunit;

public class PizzaGameplayTests : PizzaTest
{
	// From the menu to the kitchen of the current level.
	static void PlayLevel(int level)
	{
		// The level is stored before any scene loads, and the Loading scene is entered first, as
		// it is from the menu, rather than opening Gameplay directly.
		PMUserCareer.currentLevel = level;
		UnityEngine.SceneManagement.SceneManager.LoadScene(PMScenesList.Loading);
		Go(PMScenesList.Gameplay);
	}

	static PMPlaceStore Store(string name)
	{
		return Player.Find(name).GetComponent<PMPlaceStore>();
	}

	static PMFoodContainer Food(string store)
	{
		// An empty store has no container, and Food then returns null instead of throwing.
		GameObject container = Store(store).GetContainer();
		return container == null ? null : container.GetComponent<PMFoodContainer>();
	}

	static void Drag(string from, Vector3 to)
	{
		// The Step after each pointer change gives the game a frame to see the press, the move and
		// the release one at a time. The closing 0.1 s lets the drop finish before the caller
		// reads any state.
		UnityHost.PointerDown(Player.Find(from).transform.position);
		UnityHost.Step();
		UnityHost.PointerMove(to);
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Run(0.1f);
	}

	static void Drag(string from, string to)
	{
		Drag(from, Player.Find(to).transform.position);
	}

	static void Tap(string name)
	{
		UnityHost.PointerDown(Player.Find(name).transform.position);
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Run(0.1f);
	}

	static Vector3 Seat(int seat)
	{
		// Seat 0 is the left spot (-2, 3) and any other number gives the right spot (2, 3);
		// WaitingCustomer matches these same two points.
		return new Vector3(seat == 0 ? -2f : 2f, 3f, 0f);
	}

	static void NoTutorials()
	{
		// Clears every tutorial flag so that no popup pauses play; a test that wants a popup sets
		// its own flag back to true afterwards.
		for (int i = 0; i < PMTutorial.available.Length; i++)
		{
			PMTutorial.available[i] = false;
		}
	}

	static PMCustomer WaitingCustomer()
	{
		PMCustomer waiting = null;
		// Polls for up to 30 s of simulated time and ignores RunUntil's result, so a timeout
		// returns null. A customer counts as waiting when it stands within 0.01 of a seat and its
		// collider is on; for example (1.995, 3.004) matches, but (1.9, 3) does not.
		UnityHost.RunUntil(() =>
		{
			foreach (PMCustomer customer in Object.FindObjectsOfType<PMCustomer>())
			{
				Vector3 position = customer.transform.position;
				if (Mathf.Abs(position.y - 3f) < 0.01f && (Mathf.Abs(position.x + 2f) < 0.01f || Mathf.Abs(position.x - 2f) < 0.01f) && customer.GetComponent<BoxCollider2D>().enabled)
				{
					waiting = customer;
					return true;
				}
			}
			return false;
		}, 30f);
		return waiting;
	}

	static void BakeKetchupPizza()
	{
		// Cake goes on the Plate first and Ketchup second, the same order the tutorial level
		// expects. The 5.2 s that follow are enough for the pizza to be ready to serve.
		Drag("Cake", "Plate");
		Drag("Ketchup", "Plate");
		Drag("Plate", "Oven1");
		UnityHost.Run(5.2f);
	}

	static PMPlaceStore CashPlace()
	{
		// Returns the first money place that holds a container, or null if the customer has not
		// paid yet.
		foreach (PMPlaceStore place in Find<PMCustomerManager>().moneyPlace)
		{
			if (place.GetContainer() != null)
			{
				return place;
			}
		}
		return null;
	}

	[Fact]
	public void AServedDishPaysWithATipBurntAndTrashedFoodCostsAndTheTimeEndsTheLevel()
	{
		StartPizza();
		NoTutorials();
		PlayLevel(1);
		PMCustomer customer = WaitingCustomer();
		Assert.NotNull(customer);
		// Order 2 is the dish BakeKetchupPizza produces; the tutorial test shows the baked pizza
		// in Oven1 carrying orderID 2.
		Assert.Equal(2, customer.placeStore.orders[0].GetComponent<PMFoodContainer>().orderID);

		BakeKetchupPizza();
		float price = Food("Oven1").price;
		Assert.Equal(5f, price);
		Drag("Oven1", customer.transform.position);
		UnityHost.Run(0.1f);
		PMPlaceStore cash = CashPlace();
		Assert.NotNull(cash);
		// A prompt serve pays the 5 price plus a 1 tip, so the cash place holds 6. Tapping it
		// moves all 6 into the wallet and leaves 5 customers to serve.
		float tip = PMGameplayManager.GetTip();
		Assert.Equal(1f, tip);
		Assert.Equal(price + tip, cash.GetMoney());
		Tap(cash.name);
		Assert.Equal(price + tip, PMGameplayManager.GetMoney());
		Assert.Equal(5, PMGameplayManager.GetRemainderCustomers());

		BakeKetchupPizza();
		// After 8.5 more seconds in the oven the pizza reaches state 2 and its 5 price is taken
		// back, so the wallet falls from 6 to the 1 tip.
		UnityHost.Run(8.5f);
		Assert.Equal(2, Food("Oven1").state);
		Assert.Equal(tip, PMGameplayManager.GetMoney());

		UnityHost.PointerDown(Player.Find("Cake").transform.position);
		UnityHost.Step();
		UnityHost.PointerMove(Player.Find("Trash").transform.position);
		UnityHost.Step();
		// 10 is added while the Cake is held over Trash, before it is released; the result 1 + 10
		// - 3 = 8 shows that trashing a Cake costs 3.
		PMGameplayManager.AddMoney(10f);
		UnityHost.PointerUp();
		UnityHost.Run(0.1f);
		Assert.Equal(tip + 10f - 3f, PMGameplayManager.GetMoney());

		Assert.True(UnityHost.RunUntil(() => ActiveScene == PMScenesList.Score, 200f));
		// The level can end for either reason, so the test accepts no customers left or full time
		// progress.
		Assert.True(PMGameplayManager.GetRemainderCustomers() == 0 || PMGameplayManager.GetTimeProgress() >= 1f);
	}

	[Fact]
	public void ACustomerServedWithLessThanAQuarterOfTheirPatienceLeftTipsNothing()
	{
		StartPizza();
		NoTutorials();
		PlayLevel(1);
		PMCustomer customer = WaitingCustomer();
		// Waiting 26 s, plus the bake, serves the customer late enough that the cash holds only
		// the 5 price and no tip is recorded.
		UnityHost.Run(26f);
		BakeKetchupPizza();
		Drag("Oven1", customer.transform.position);
		UnityHost.Run(0.1f);
		Assert.Equal(5f, CashPlace().GetMoney());
		Assert.Equal(0f, PMGameplayManager.GetTip());
	}

	[Fact]
	public void ACustomerWhoReachesTheExitAfterTheTimeIsUpIsPaidAndCountedOnce()
	{
		StartPizza();
		NoTutorials();
		PlayLevel(1);
		PMCustomer customer = WaitingCustomer();
		BakeKetchupPizza();
		Drag("Oven1", customer.transform.position);
		UnityHost.Run(0.1f);
		Tap(CashPlace().name);
		float money = PMGameplayManager.GetMoney();
		float tip = PMGameplayManager.GetTip();
		// The paid customer is frozen so it cannot leave before time runs out. It is released
		// after the clock ends, and the money, tip and remainder must then stay exactly as
		// recorded, which shows its exit is not counted a second time.
		customer.moveSpeed = 0f;

		Assert.True(UnityHost.RunUntil(() => PMGameplayManager.GetTimeProgress() >= 1f, 200f));
		UnityHost.Run(0.2f);
		int remainder = PMGameplayManager.GetRemainderCustomers();
		customer.moveSpeed = 10f;
		Assert.True(UnityHost.RunUntil(() => ActiveScene == PMScenesList.Score, 10f));
		Assert.Equal(money, PMGameplayManager.GetMoney());
		Assert.Equal(tip, PMGameplayManager.GetTip());
		Assert.Equal(remainder, PMGameplayManager.GetRemainderCustomers());
	}

	[Fact]
	public void PauseResumesAndRestartsOrGoesHomeThroughYesNoAndOpensOnEscapeAndTheAppPause()
	{
		StartPizza();
		NoTutorials();
		PlayLevel(1);
		Player.Tap("Pause");
		UnityHost.Step();
		PMPauseScreen pause = Find<PMPauseScreen>();
		Assert.True(PMGameplayManager.pause);
		Assert.Contains("Level 1", Player.Texts());
		Player.Tap("Resume");
		Assert.False(PMGameplayManager.pause);
		Assert.False(pause.gameObject.activeSelf);

		// Escape toggles the pause: the first press opens it and the second resumes.
		UnityHost.PressKey(KeyCode.Escape);
		UnityHost.Run(0.1f);
		Assert.True(PMGameplayManager.pause);
		UnityHost.PressKey(KeyCode.Escape);
		UnityHost.Run(0.1f);
		Assert.False(PMGameplayManager.pause);

		UnityHost.ApplicationPause(true);
		UnityHost.Run(0.1f);
		Assert.True(PMGameplayManager.pause);

		Player.Tap("Restart");
		UnityHost.Run(0.1f);
		Assert.Contains("Do you want to restart the level?", Player.Texts());
		// Declining the restart keeps the Gameplay scene and the game stays paused.
		Player.Tap("NoButton");
		UnityHost.Run(0.1f);
		Assert.Equal(PMScenesList.Gameplay, ActiveScene);
		Assert.True(PMGameplayManager.pause);

		Find<PMCustomerManager>().Reset();
		Player.Tap("Restart");
		UnityHost.Run(0.1f);
		Player.Tap("YesButton");
		Go(PMScenesList.Loading);
		Assert.Equal(PMScenesList.Loading, ActiveScene);
		// Confirming the restart goes through Loading and clears the pause.
		Assert.False(PMGameplayManager.pause);

		Go(PMScenesList.Gameplay);
		Player.Tap("Pause");
		UnityHost.Step();
		Player.Tap("Home");
		UnityHost.Run(0.1f);
		Assert.Contains("Do you want to quit the level?", Player.Texts());
		Player.Tap("YesButton");
		Go(PMScenesList.MainMenu);
		Assert.Equal(PMScenesList.MainMenu, ActiveScene);
	}

	/// <summary>
	/// Skips play entirely: the level is loaded, the chosen money and tip are added, and the Score
	/// scene is loaded to judge those totals. In the next test the screen shows money minus tip, so
	/// money 40 with tip 3 would display 37.
	/// </summary>
	static void Score(int level, float money, float tip)
	{
		PMUserCareer.currentLevel = level;
		UnityEngine.SceneManagement.SceneManager.LoadScene(PMScenesList.Gameplay);
		Go(PMScenesList.Gameplay);
		PMGameplayManager.AddMoney(money);
		PMGameplayManager.AddTipMoney(tip);
		UnityEngine.SceneManagement.SceneManager.LoadScene(PMScenesList.Score);
		Go(PMScenesList.Score);
	}

	[Fact]
	public void TheScoreGivesStarsKeepsTheBestOpensTheNextLevelAndItsEquipmentAndPaysTheWallet()
	{
		StartPizza();
		NoTutorials();
		PMLevelInfo level = PMUserCareer.levelInfo[0];
		Score(1, level.starsScore[1], 3f);
		PMScoreScreen score = Find<PMScoreScreen>();
		Assert.Contains("Level 1 completed!", Player.Texts());
		Assert.Contains("" + (level.starsScore[1] - 3), Player.Texts());
		// Reaching starsScore[1] earns 2 stars, unlocks level 2 and Cheese at level 0, and saves
		// both results to PlayerPrefs.
		Assert.Equal(2, level.userStars);
		Assert.Equal(level.starsScore[1], level.userMoney);
		Assert.Equal(3, level.userTip);
		Assert.True(PMUserCareer.levelInfo[1].available);
		Assert.Equal(new[] { PMEquipmentParam.eCheese }, PMUserCareer.newUnlockList.ToArray());
		Assert.Equal(0, PMUserCareer.equipment[PMEquipmentParam.eCheese].GetCurrentLevel());
		Assert.Equal(2, PlayerPrefs.GetInt("PM_Level_1_stars"));
		Assert.Equal(1, PlayerPrefs.GetInt("PM_AvailableLevel_2"));

		// The stars appear one by one. After 1.1 s only the first is shown and the wallet is still
		// 0; after 5 s more the second is shown and the level's money has reached the wallet.
		UnityHost.Run(1.1f);
		Assert.True(score.stars[0].activeSelf);
		Assert.False(score.stars[1].activeSelf);
		Assert.Equal(0f, UserCareer.Instance.Money);
		UnityHost.Run(5f);
		Assert.True(score.stars[1].activeSelf);
		Assert.False(score.stars[2].activeSelf);
		Assert.Equal(level.starsScore[1], UserCareer.Instance.Money);
		Assert.Contains("Cheese", Player.Texts());
		Assert.True(score.playButton.activeSelf);

		Player.Tap("Play");
		Go(PMScenesList.LevelInfo);
		Assert.Equal(2, PMUserCareer.currentLevel);

		// A failing run with 10 leaves the stored best stars, money and tip unchanged.
		Score(1, 10f, 1f);
		Assert.Contains("Level failed", Player.Texts());
		Assert.Equal(2, level.userStars);
		Assert.Equal(level.starsScore[1], level.userMoney);
		Assert.Equal(3, level.userTip);
	}

	[Fact]
	public void TheCoinsOfAWonLevelAreKeptForTheNextRun()
	{
		StartPizza();
		NoTutorials();
		Score(1, 40f, 0f);
		UnityHost.Run(6f);
		Player.Tap("Home");
		Go(PMScenesList.MainMenu);

		// Resetting the host and career and then loading again acts as a fresh launch, so the 40
		// coins must come back from saved data.
		UnityHost.Reset(DataPath);
		UnityHost.SceneBuilder = Scenes.Build;
		PMUserCareer.Reset();
		PMUserCareer.Load();
		Assert.Equal(40f, UserCareer.Instance.Money);
	}

	[Fact]
	public void TheScoreOffersEachShopHintOnceWhenAffordableAndCongratulatesAfterTheLastLevel()
	{
		StartPizza();
		NoTutorials();
		Score(1, 300f, 0f);
		UnityHost.Run(8f);
		Assert.Contains("New oven", Player.Texts());
		// The oven hint is shown only once and its flag clears; the second 300 run offers the
		// plate instead.
		Assert.False(PMUserCareer.tutorialOvenBuy);
		Player.Tap("GoToShop");
		Go(PMScenesList.FoodUpgrade);
		Assert.Equal(PMScenesList.FoodUpgrade, ActiveScene);
		Assert.True(PMTutorialEquipment.isTutorial);

		Score(1, 300f, 0f);
		UnityHost.Run(8f);
		Assert.Contains("New plate", Player.Texts());

		Score(PMUserCareer.maxLevel, 0f, 0f);
		Go(PMScenesList.Congratulations);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == PMScenesList.Congratulations, 8f));
		// Finishing the last level opens Congratulations and clears the flag, so that screen is
		// not shown again.
		Assert.False(PMUserCareer.congratulationScreen);
	}

	[Fact]
	public void TheBurnAndCustomerTimePopupsPauseOnceUntilTapToContinue()
	{
		StartPizza();
		NoTutorials();
		// Only these two popups are switched back on after NoTutorials.
		PMTutorial.available[PMTutorial.tutorialBurnPizza] = true;
		PMTutorial.available[PMTutorial.tutorialCustomerTime] = true;
		PlayLevel(1);
		PMTutorial tutorial = Find<PMTutorial>();
		PMCustomer customer = WaitingCustomer();

		BakeKetchupPizza();
		UnityHost.Run(8.5f);
		Assert.True(tutorial.burnPizza.activeSelf);
		Assert.True(PMGameplayManager.pause);
		Assert.Contains("Take the pizza out of the oven in time or it burns!", Player.Texts());
		Player.Tap("TapToContinue");
		Assert.False(PMGameplayManager.pause);
		Assert.False(PMTutorial.available[PMTutorial.tutorialBurnPizza]);
		// Dismissing the burn popup also saves its flag as 0 under key index 5.
		Assert.Equal(0, PlayerPrefs.GetInt("PM_TutorialAvailable_5"));

		Assert.True(UnityHost.RunUntil(() => tutorial.customerTime.activeSelf, 60f));
		Assert.True(PMGameplayManager.pause);
		Player.Tap("TapToContinue");
		Assert.False(PMGameplayManager.pause);
		Assert.False(PMTutorial.available[PMTutorial.tutorialCustomerTime]);
	}

	[Fact]
	public void TheFirstLevelTeachesAPizzaAndAJuiceThenTheCustomersPayAndTheScoreLoads()
	{
		StartPizza();
		PlayLevel(1);
		UnityHost.Run(1.5f);
		PMTutorial tutorial = Find<PMTutorial>();
		Assert.True(tutorial.welcome.activeSelf);
		Assert.True(PMGameplayManager.pause);

		Player.Tap("TapToContinue");
		Assert.Equal(PMTutorial.tutorialTakeCake, PMTutorial.tutorialID);
		Drag("Cake", "Plate");
		Assert.Equal(PMTutorial.tutorialCreatePizza, PMTutorial.tutorialID);
		Drag("Ketchup", "Plate");
		// Before baking, the plate's orderID is 0 and it holds 2 ingredients; any other orderID
		// yields -1, so the check fails.
		Assert.Equal(2, Food("Plate").orderID == 0 ? Food("Plate").ingredients.Length : -1);
		Drag("Plate", "Oven1");
		Assert.Equal(PMTutorial.tutorialBakePizza, PMTutorial.tutorialID);
		UnityHost.Run(6f);
		Assert.Equal(PMTutorial.tutorialGivePizza, PMTutorial.tutorialID);
		Assert.Equal(2, Food("Oven1").orderID);

		Drag("Oven1", Seat(1));
		Assert.Equal(PMTutorial.tutorialTakeMoney, PMTutorial.tutorialID);
		UnityHost.Run(2f);
		Assert.NotNull(Store("Money2").GetContainer());
		// Money2 is the cash place of the right seat, where the pizza was served.
		Tap("Money2");
		Assert.Equal(PMTutorial.tutorialGiveJuice, PMTutorial.tutorialID);
		float pizzaPrice = PMGameplayManager.GetMoney();
		Assert.True(pizzaPrice >= 5f);

		UnityHost.Run(2f);
		Drag("Juice", Seat(0));
		Assert.True(tutorial.completed.activeSelf);
		Player.Tap("TapToContinue");
		Assert.False(PMTutorial.isTutorial);
		Assert.False(PMTutorial.available[PMTutorial.tutorialWelcome]);

		UnityHost.Run(2f);
		Tap("Money1");
		Assert.True(PMGameplayManager.GetMoney() > pizzaPrice);
		// The second payment raises the wallet again, and both the manager and the on-screen text
		// show 4 customers left.
		Assert.Equal(4, PMGameplayManager.GetRemainderCustomers());
		Assert.Contains("4", Player.Texts());
	}
}
