/*
 * Plays the salad game through pointer input on the test host and checks money, tips, stars,
 * unlocks, tutorials and saved PlayerPrefs. SaladGameplayTests and SaladTutorialTests each define
 * At, Drag and Click helpers that look up objects by name and give each pointer event its own
 * frame. Ingredients are dragged into bowls, bowls or the yoghurt machine onto seated customers,
 * and money places are clicked to collect. The level-start helpers unlock and select a level and
 * wait through Loading into Gameplay; only the gameplay one marks the tutorials done first.
 * SaladPauseTests covers pause, resume, restart and home through the yes/no screen.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.SaladManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaladGameplayTests : SaladTest
{
	/// <summary>
	/// Reads the position at call time, so a drag starts from where the object is now.
	/// </summary>
	static Vector3 At(string name)
	{
		return Player.Find(name).transform.position;
	}

	/// <summary>
	/// Down, move and up each get their own frame, so the game sees them as separate pointer
	/// events.
	/// </summary>
	static void Drag(Vector3 from, Vector3 to)
	{
		UnityHost.PointerDown(from);
		UnityHost.Step();
		UnityHost.PointerMove(to);
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Step();
	}

	static void Click(Vector3 at)
	{
		UnityHost.PointerDown(at);
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Step();
	}

	/// <summary>
	/// Marks tutorials done so they do not interfere. It then unlocks and selects the level and
	/// asserts Loading, then Gameplay within 5 s.
	/// </summary>
	static void PlayLevel(int index)
	{
		TutorialsDone();
		LevelManager.Instance.EnableLevel(index);
		LevelManager.Instance.PlayLevel(index);
		SceneManager.LoadScene(BMScenesList.Loading);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Loading, 1f));
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Gameplay, 5f));
		UnityHost.Step();
	}

	static Customer NextSeatedCustomer()
	{
		Customer customer = null;
		// A customer counts as seated once its BoxCollider2D is enabled. The lambda stores the
		// match while polling for up to 30 s of game time.
		Assert.True(UnityHost.RunUntil(() => (customer = Object.FindObjectsOfType<Customer>().FirstOrDefault(c => c.GetComponent<BoxCollider2D>().enabled)) != null, 30f));
		return customer;
	}

	static MoneyPlaceConstructionSite MoneyOnTable()
	{
		MoneyPlaceConstructionSite place = null;
		// Waits up to 10 s for a money place that is not empty.
		Assert.True(UnityHost.RunUntil(() => (place = Object.FindObjectsOfType<MoneyPlaceConstructionSite>().FirstOrDefault(p => !p.IsEmpty)) != null, 10f));
		return place;
	}

	// Serves level 1's three customers (a vegetable salad or a yoghurt each), collecting the money,
	// and once dumps a salad into the trash; returns the money made.
	static float PlayLevelOne(bool checkEachStep)
	{
		GameplayManager gameplay = GameplayManager.Instance;
		int served = 0;
		float expected = 0f;
		while (served < 3)
		{
			Customer customer = NextSeatedCustomer();
			Vector3 seat = customer.transform.position;
			// A vegetable salad is lettuce, then tomato, in Bowl1, served by dragging the bowl to
			// the seat.
			if (customer.GetOrder(0).OrderType == OrderType.VegetableSalad)
			{
				Drag(At("Lettuce"), At("Bowl1"));
				Drag(At("Tomato"), At("Bowl1"));
				Drag(At("Bowl1"), seat);
			}
			else
			{
				// Otherwise the order must be yoghurt. Vanilla starts the machine, and a drag
				// right away delivers nothing; after 2.5 s the second drag serves it.
				Assert.Equal(OrderType.Yoghurt, customer.GetOrder(0).OrderType);
				Click(At("YoghurtVanilla"));
				Drag(At("YoghurtMachine"), seat);
				Assert.Equal(0, customer.GetReceivedOrdersCount());
				UnityHost.Run(2.5f);
				Drag(At("YoghurtMachine"), seat);
			}
			Assert.Equal(1, customer.GetReceivedOrdersCount());
			MoneyPlaceConstructionSite money = MoneyOnTable();
			if (checkEachStep)
			{
				// Money minus tip is 5, and the tip is positive.
				Assert.Equal(5, money.MoneyValue - money.TipValue);
				Assert.True(money.TipValue > 0);
			}
			// The running total must equal gameplay.Money after each collection.
			expected += money.MoneyValue;
			Click(money.transform.position);
			Assert.Equal(expected, gameplay.Money);
			served++;
			// After the first customer, a lettuce-only bowl dumped in the trash costs 2; a
			// collected 7, for example, drops to 5.
			if (served == 1)
			{
				Drag(At("Lettuce"), At("Bowl1"));
				Drag(At("Bowl1"), At("Trash"));
				expected -= 2f;
				Assert.Equal(expected, gameplay.Money);
				if (checkEachStep)
				{
					// A second later the new total appears among the UI texts.
					UnityHost.Run(1f);
					Assert.Contains(expected.ToString(), Player.Texts());
				}
			}
		}
		return expected;
	}

	[Fact]
	public void ALevelIsPlayedServingSaladsAndYoghurtCollectingMoneyAndTipsUpToTheScore()
	{
		StartSalad();
		PlayLevel(0);
		PlayLevelOne(true);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Score, 10f));
	}

	[Fact]
	public void TheScoreShowsTheStarsKeepsTheBestOpensTheNextLevelAndPaysTheWallet()
	{
		StartSalad();
		PlayLevel(0);
		// Without per-step checks, the returned total is what the score screen and saves are
		// compared against.
		float money = PlayLevelOne(false);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Score, 10f));
		// 8 s lets the score screen finish before its stars are read.
		UnityHost.Run(8f);

		LevelDescriptor level = LevelManager.Instance.GetLevelDescriptor(0);
		BMScoreScreen score = Find<BMScoreScreen>();
		Assert.Contains("Level 1 completed", Player.Texts());
		// Star i is lit exactly when the total reaches that star's score, and this play must earn
		// at least the first.
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(money >= level.GetScoreForStar(i), score.stars[i].activeSelf);
		}
		Assert.True(score.stars[0].activeSelf);
		Assert.Contains("Cucumber", Player.Texts());
		// Completion unlocks level index 1 and saves it. Best score plus best tip equals the
		// total, but only the best score is saved under its own key. The wallet and Money pref get
		// the total, the pref truncated to int.
		Assert.Equal(1, LevelManager.Instance.MaxUnlockedLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("SL_MaxUnlockedLevel"));
		Assert.Equal(level.PlayerBestScore + level.PlayerBestTip, money);
		Assert.Equal(level.PlayerBestScore, PlayerPrefs.GetFloat("SL_Level_0_PlayerBestScore"));
		Assert.Equal(money, UserCareer.Instance.Money);
		Assert.Equal((int)money, PlayerPrefs.GetInt("Money"));
		Assert.Empty(UnityHost.Errors);
		Assert.True(score.playButton.activeSelf);

		Player.Tap("Play");
		UnityHost.Run(0.5f);
		Assert.Equal(BMScenesList.LevelInfo, ActiveScene);
		Assert.Contains("Level 2", Player.Texts());
	}

	[Fact]
	public void TheLastLevelLeadsToCongratulationsOnlyWithAStar()
	{
		StartSalad();
		// Index 44 is the last level here, and setting LevelTime to MaxLevelTime ends it at once.
		// With no money the score screen stays and the game is unfinished; with the first star's
		// score it reaches Congratulations and finishes the game.
		PlayLevel(44);
		GameplayManager.Instance.LevelTime = GameplayManager.Instance.MaxLevelTime;
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Score, 10f));
		UnityHost.Run(5f);
		Assert.Equal(BMScenesList.Score, ActiveScene);
		Assert.False(UserCareer.Instance.IsGameFinished);

		PlayLevel(44);
		GameplayManager.Instance.Money = LevelManager.Instance.CurrentLevel.StarScoreValue1;
		GameplayManager.Instance.LevelTime = GameplayManager.Instance.MaxLevelTime;
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Congratulations, 15f));
		Assert.True(UserCareer.Instance.IsGameFinished);
	}

	[Fact]
	public void ACustomerServedLateGivesNoTipAndEachCustomerLeavesOnceWhenTimeIsUp()
	{
		StartSalad();
		PlayLevel(0);
		Customer customer = NextSeatedCustomer();
		// Waits 80% of the waiting time and prepares both a salad and a yoghurt, since the order
		// type is read only at serve time. The late delivery pays 5 with no tip.
		UnityHost.Run(UserCareer.Instance.GetWaitingTime() * 0.8f);
		Drag(At("Lettuce"), At("Bowl1"));
		Drag(At("Tomato"), At("Bowl1"));
		Click(At("YoghurtVanilla"));
		UnityHost.Run(2.5f);
		Drag(At(customer.GetOrder(0).OrderType == OrderType.Yoghurt ? "YoghurtMachine" : "Bowl1"), customer.transform.position);
		MoneyPlaceConstructionSite money = MoneyOnTable();
		Assert.Equal(5, money.MoneyValue);
		Assert.Equal(0, money.TipValue);

		GameplayManager gameplay = GameplayManager.Instance;
		// With the clock at its maximum, every customer leaves within 3 s and completed equals
		// called. The one uncollected money place is still filled.
		int called = CustomerManager.Instance.CustomersCalled;
		gameplay.LevelTime = gameplay.MaxLevelTime;
		UnityHost.Run(3f);
		Assert.Empty(Object.FindObjectsOfType<Customer>());
		Assert.Equal(called, gameplay.CustomersComplete);
		Assert.Equal(1, Object.FindObjectsOfType<MoneyPlaceConstructionSite>().Count(p => !p.IsEmpty));
	}

	[Fact]
	public void FruitSaladsAreMadeFromTheFruitsAndATopping()
	{
		StartSalad();
		// Index 9 asks for a fruit salad: two kiwis, a banana and strawberries pay a base of 6.
		PlayLevel(9);

		Customer customer = NextSeatedCustomer();
		Assert.Equal(OrderType.FruitSalad, customer.GetOrder(0).OrderType);
		Drag(At("Kiwi"), At("FruitBowl"));
		Drag(At("Kiwi"), At("FruitBowl"));
		Drag(At("Banana"), At("FruitBowl"));
		Drag(At("Strawberries"), At("FruitBowl"));
		Drag(At("FruitBowl"), customer.transform.position);
		Assert.Equal(1, customer.GetReceivedOrdersCount());
		Assert.Equal(6, MoneyOnTable().MoneyValue - MoneyOnTable().TipValue);

		// On index 21, cream, strawberries and kiwi are refused. After another cream and a
		// chocolate topping, the same bowl is accepted with a base of 8.
		PlayLevel(21);
		customer = NextSeatedCustomer();
		Drag(At("CreamTopping"), At("FruitBowl"));
		Drag(At("Strawberries"), At("FruitBowl"));
		Drag(At("Kiwi"), At("FruitBowl"));
		Drag(At("FruitBowl"), customer.transform.position);
		Assert.Equal(0, customer.GetReceivedOrdersCount());
		Drag(At("CreamTopping"), At("FruitBowl"));
		Drag(At("ChocolateTopping"), At("FruitBowl"));
		Drag(At("FruitBowl"), customer.transform.position);
		Assert.Equal(1, customer.GetReceivedOrdersCount());
		Assert.Equal(8, MoneyOnTable().MoneyValue - MoneyOnTable().TipValue);
	}
}

public class SaladPauseTests : SaladTest
{
	[Fact]
	public void PauseStopsTheClockResumesAndRestartsOrGoesHomeThroughYesNo()
	{
		StartSalad();
		TutorialsDone();
		// Selects index 0 without EnableLevel and waits only for Gameplay, then lets the clock run
		// for 3 s.
		LevelManager.Instance.PlayLevel(0);
		SceneManager.LoadScene(BMScenesList.Loading);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Gameplay, 5f));
		UnityHost.Run(3f);

		// While paused LevelTime stays fixed, and after Resume it advances.
		Player.Tap("Pause");
		UnityHost.Run(0.5f);
		float time = GameplayManager.Instance.LevelTime;
		UnityHost.Run(2f);
		Assert.Equal(time, GameplayManager.Instance.LevelTime);
		Assert.Contains("Level 1", Player.Texts());
		Player.Tap("Resume");
		UnityHost.Run(1f);
		Assert.True(GameplayManager.Instance.LevelTime > time);

		Player.Tap("Pause");
		UnityHost.Run(0.5f);
		// Restart asks yes/no, and Yes reloads through Loading with the clock back under 1 s.
		Player.Tap("Restart");
		UnityHost.Run(0.5f);
		Assert.Contains("Do you want to restart the level?", Player.Texts());
		Player.Tap("YesButton");
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Loading, 2f));
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Gameplay, 5f));
		UnityHost.Run(0.5f);
		Assert.True(GameplayManager.Instance.LevelTime < 1f);

		Player.Tap("Pause");
		UnityHost.Run(0.5f);
		// Home asks yes/no: No stays in Gameplay, while Yes returns to the main menu.
		Player.Tap("Home");
		UnityHost.Run(0.5f);
		Assert.Contains("Do you want to quit the level?", Player.Texts());
		Player.Tap("NoButton");
		UnityHost.Run(0.5f);
		Assert.Equal(BMScenesList.Gameplay, ActiveScene);
		Player.Tap("Home");
		UnityHost.Run(0.5f);
		Player.Tap("YesButton");
		UnityHost.Run(0.5f);
		Assert.Equal(BMScenesList.MainMenu, ActiveScene);
	}
}

public class SaladTutorialTests : SaladTest
{
	static Vector3 At(string name)
	{
		return Player.Find(name).transform.position;
	}

	static void Drag(Vector3 from, Vector3 to)
	{
		UnityHost.PointerDown(from);
		UnityHost.Step();
		UnityHost.PointerMove(to);
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Step();
	}

	static void Click(Vector3 at)
	{
		UnityHost.PointerDown(at);
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Step();
	}

	/// <summary>
	/// Unlike PlayLevel, tutorials are not marked done, so the level's tutorials start. It also
	/// runs 0.5 s after Gameplay loads.
	/// </summary>
	static void Play(int index)
	{
		LevelManager.Instance.EnableLevel(index);
		LevelManager.Instance.PlayLevel(index);
		SceneManager.LoadScene(BMScenesList.Loading);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Loading, 1f));
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Gameplay, 5f));
		UnityHost.Run(0.5f);
	}

	static Vector3 SeatedCustomer()
	{
		Customer customer = null;
		// Waits up to 10 s for a seated customer and returns only its position.
		Assert.True(UnityHost.RunUntil(() => (customer = Object.FindObjectsOfType<Customer>().FirstOrDefault(c => c.GetComponent<BoxCollider2D>().enabled)) != null, 10f));
		return customer.transform.position;
	}

	[Fact]
	public void TheFirstLevelsTutorialsLeadStepByStepPauseTheClockAndRunOnce()
	{
		StartSalad();
		Play(0);
		TutorialSystem tutorials = TutorialSystem.Instance;
		Assert.True(tutorials.IsTutorialActive);
		Assert.Contains("Drag the lettuce into a bowl.", Player.Texts());

		// A tomato dragged first leaves the first hint in place until the lettuce is added.
		Drag(At("Tomato"), At("Bowl1"));
		Assert.Contains("Drag the lettuce into a bowl.", Player.Texts());
		Drag(At("Lettuce"), At("Bowl1"));
		Assert.Contains("Now add the tomato.", Player.Texts());
		Assert.DoesNotContain("Drag the lettuce into a bowl.", Player.Texts());
		Drag(At("Tomato"), At("Bowl1"));
		Vector3 seat = SeatedCustomer();
		// While the tutorial runs, the level clock stays at 0.
		Assert.Equal(0f, GameplayManager.Instance.LevelTime);
		Drag(At("Bowl1"), seat);
		UnityHost.Run(0.5f);
		Assert.Contains("Tap the money to collect it.", Player.Texts());
		// This customer's money is collected by clicking MoneyPlace3.
		Click(At("MoneyPlace3"));
		Assert.True(GameplayManager.Instance.Money > 0f);

		UnityHost.Run(0.5f);
		Assert.Contains("Tap the vanilla button to make a yoghurt.", Player.Texts());
		Click(At("YoghurtVanilla"));
		UnityHost.Run(2.5f);
		Assert.Contains("Drag the yoghurt to the customer.", Player.Texts());
		seat = SeatedCustomer();
		Drag(At("YoghurtMachine"), seat);
		UnityHost.Run(0.5f);
		Click(At("MoneyPlace3"));

		UnityHost.Run(0.5f);
		Assert.Contains("Tap this button to call the next customer at once.", Player.Texts());
		Assert.True(TutorialsList.CallCustomerButtonTutorial.IsExecuting);
		// Invoking the call-customer button ends the last step, after which the tutorial system
		// goes inactive and the clock starts.
		Player.Find("CallCustomerButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		UnityHost.Run(0.5f);
		Assert.False(tutorials.IsTutorialActive);
		Assert.False(TutorialsList.CallCustomerButtonTutorial.IsExecuting);
		UnityHost.Run(1f);
		Assert.True(GameplayManager.Instance.LevelTime > 0f);

		// Replaying level 0 starts no tutorial, since they have already run.
		Play(0);
		Assert.False(TutorialSystem.Instance.IsTutorialActive);
	}

	[Fact]
	public void SkippingEndsTheTutorialsAndTheyDoNotComeBack()
	{
		StartSalad();
		Play(0);
		Assert.True(TutorialSystem.Instance.IsTutorialActive);
		// DoSkip on the first popup ends the level's tutorials and marks later ones such as
		// CreateYoghurt executed, so the clock runs.
		Player.Find("tutorial_1_stage_0_popup").GetComponent<TutorialButtonClick>().DoSkip();
		Assert.False(TutorialSystem.Instance.IsTutorialActive);
		Assert.False(TutorialsList.CallCustomerButtonTutorial.IsExecuting);
		Assert.True(TutorialsList.CreateYoghurt.WasExecuted);
		UnityHost.Run(1f);
		Assert.True(GameplayManager.Instance.LevelTime > 0f);

		// Index 9 has its own fruit tutorial, skipped the same way; replaying 9 and then 0 shows
		// no tutorial.
		Play(9);
		Assert.Contains("Drag the kiwi into the fruit bowl.", Player.Texts());
		Player.Find("tutorial_2_stage_0_popup").GetComponent<TutorialButtonClick>().DoSkip();
		Assert.False(TutorialSystem.Instance.IsTutorialActive);

		Play(9);
		Play(0);
		Assert.False(TutorialSystem.Instance.IsTutorialActive);
	}
}
