/*
 * Plays the sushi bar on the same simulated host: helpers load a level and wait for the
 * sm_gameplay scene, tap or carry objects by name, find a seated customer by the order it wants,
 * roll a salmon nigiri and collect every filled cash place. The tests check tips, delivery by
 * conveyor, pause freezing both the conveyor animation and the level clock, trash and candy
 * effects, the tutorial and warning popups with their saved keys, and the score scene. The
 * menu-card lookups show that order 1 is the nigiri and order 2 is the green tea. Several tests
 * also require UnityHost.Errors to stay empty.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.SushiManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SushiGameplayTests : SushiTest
{
	static void PlayLevel(int level)
	{
		BMUserCareer.currentLevel = level;
		UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.Loading);
		// Fails the test if loading does not reach sm_gameplay within 5 s; the extra half second
		// lets the scene settle before any input.
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "sm_gameplay", 5f));
		UnityHost.Run(0.5f);
	}

	static void Tap(string name)
	{
		UnityHost.PointerDown(Player.Find(name).transform.position);
		UnityHost.Step();
		UnityHost.PointerUp();
		// Ends with one frame rather than a timed run, so callers can check state straight after
		// the tap.
		UnityHost.Step();
	}

	static void Carry(string from, Vector3 to)
	{
		UnityHost.PointerDown(Player.Find(from).transform.position);
		UnityHost.Step();
		UnityHost.PointerMove(to);
		UnityHost.Step();
		// A second frame over the target lets the drag land on it before the pointer is released.
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Step();
	}

	static BMCustomer WaitingFor(int orderID)
	{
		BMCustomer found = null;
		// The match is assigned inside the predicate so the found customer is kept; it must be
		// seated, not moving, and hold a non-null order with that orderID. Null is returned on a
		// 30 s timeout.
		UnityHost.RunUntil(() => (found = Object.FindObjectOfType<BMCustomerManager>().customersList.FirstOrDefault(x => x != null && !x.isMoving && x.placeStore.orders.Any(o => o != null && o.GetComponent<BMFoodContainer>().orderID == orderID))) != null, 30f);
		return found;
	}

	static void RollSalmonNigiri()
	{
		// Rice must go before Salmon: the tutorial test shows Salmon refused on an empty mat, and
		// Salmon rolled alone makes no dish.
		Tap("Rice");
		Tap("Salmon");
		Tap("SushiRoller");
	}

	static void TakeCash()
	{
		// Taps every cash place that currently holds money, with one frame after each release.
		foreach (BMPlaceStore cash in Object.FindObjectOfType<BMCustomerManager>().moneyPlace.Where(x => x.GetContainer() != null))
		{
			UnityHost.PointerDown(cash.transform.position);
			UnityHost.Step();
			UnityHost.PointerUp();
			UnityHost.Step();
		}
	}

	[Fact]
	public void ALevelIsPlayedFromTheFirstCustomerToTheScore()
	{
		StartSushi();
		PlayLevel(1);
		Player.Execute("tap TapToSkip");
		Assert.False(BMTutorial.isTutorial);
		Assert.Equal("4", Object.FindObjectOfType<BMHudScreen>().customerText.text);
		// Prices come from the menu card so that the totals below follow the menu instead of fixed
		// numbers.
		float nigiri = Object.FindObjectOfType<BMMenuCard>().GetDish(1).GetComponent<BMFoodContainer>().price;
		float tea = Object.FindObjectOfType<BMMenuCard>().GetDish(2).GetComponent<BMFoodContainer>().price;
		Assert.Equal(6f, nigiri);

		// a roll: rice and salmon on the mat, a tap rolls it onto the conveyor, which takes it to the seat
		BMCustomer first = WaitingFor(1);
		RollSalmonNigiri();
		Assert.True(UnityHost.RunUntil(() => Object.FindObjectsOfType<MovingtableTilePlace>().Any(x => x.GetContainer() != null), 5f));
		// Once the roll is on a conveyor tile, the first customer is served when it starts moving
		// or has been destroyed.
		Assert.True(UnityHost.RunUntil(() => first == null || first.isMoving, 15f));
		UnityHost.Run(0.5f);
		Assert.Equal(0f, BMGameplayManager.GetMoney());
		TakeCash();
		UnityHost.Run(0.5f);
		Assert.True(BMGameplayManager.GetMoney() > nigiri, "a quick customer tips");
		// Money stays 0 until the cash is tapped; anything above the 6 nigiri price must equal the
		// recorded tip.
		Assert.Equal(BMGameplayManager.GetMoney() - nigiri, BMGameplayManager.GetTip());

		// tea: a tap pours it, then it is carried to the customer
		BMCustomer second = WaitingFor(2);
		Tap("GreenTea");
		// The tea is ready to carry once its container reaches state 1.
		Assert.True(UnityHost.RunUntil(() => Object.FindObjectOfType<Tea>().GetContainer().GetComponent<BMFoodContainer>().state == 1, 5f));
		int served = second.placeStore.GetDoneOrders();
		Carry("GreenTea", second.transform.position);
		Assert.Equal(served + 1, second.placeStore.GetDoneOrders());

		// the rest of the level: every order served, the cash collected; the level ends and the score loads
		for (int i = 0; i < 60 && ActiveScene == "sm_gameplay" && !BMGameplayManager.endLevel; i++)
		{
			if (BMTutorial.isTutorial)
			{
				Player.Tap("TapToSkip");
			}
			TakeCash();
			BMCustomer[] waiting = Object.FindObjectOfType<BMCustomerManager>().customersList.Where(x => x != null && !x.isMoving).ToArray();
			bool conveyorBusy = Object.FindObjectsOfType<MovingtableTilePlace>().Concat(Object.FindObjectOfType<SushiRoller>().ingredientSlots).Any(x => x.GetContainer() != null);
			if (!conveyorBusy && waiting.Any(x => x.placeStore.orders.Any(o => o != null && o.GetComponent<BMFoodContainer>().orderID == 1)))
			{
				RollSalmonNigiri();
			}
			BMCustomer thirsty = waiting.FirstOrDefault(x => x.placeStore.orders.Any(o => o != null && o.GetComponent<BMFoodContainer>().orderID == 2));
			if (thirsty != null)
			{
				Tap("GreenTea");
				UnityHost.RunUntil(() => Object.FindObjectOfType<Tea>().GetContainer().GetComponent<BMFoodContainer>().state == 1, 5f);
				Carry("GreenTea", thirsty.transform.position);
			}
			UnityHost.Run(1f);
		}
		Assert.True(BMGameplayManager.endLevel);
		Assert.Equal(0, BMGameplayManager.GetRemainderCustomers());
		Assert.Equal("0", Object.FindObjectOfType<BMHudScreen>().customerText.text);
		// The total can only be checked as a lower bound, three nigiri plus two teas, because tips
		// vary with speed.
		Assert.True(BMGameplayManager.GetMoney() >= 3 * nigiri + 2 * tea);
		Assert.Empty(UnityHost.Errors);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "sm_score", 200f));
	}

	[Fact]
	public void OneRollServesOneOfTwoCustomersWhoOrderedIt()
	{
		StartSushi();
		PlayLevel(2);
		BMCustomerManager customers = Object.FindObjectOfType<BMCustomerManager>();
		Assert.True(UnityHost.RunUntil(() => customers.customersList.Count(x => x != null && !x.isMoving) == 2, 20f));
		RollSalmonNigiri();
		UnityHost.Run(8f);
		Assert.Equal("3", Object.FindObjectOfType<BMHudScreen>().customerText.text);
		// One roll feeds only one of the two customers, so just one cash place fills and the
		// counter drops to 3.
		Assert.Single(customers.moneyPlace, x => x.GetContainer() != null);
	}

	[Fact]
	public void PauseStopsTheConveyorResumeRestartsItAndRestartAndHomeAskFirst()
	{
		StartSushi();
		PlayLevel(2);
		Animator tile = Object.FindObjectOfType<MovingTableTile>().GetComponent<Animator>();

		Player.Execute("tap Pause");
		Assert.True(BMGameplayManager.pause);
		Assert.IsType<BMPauseScreen>(UIScreen.CurrentScreen);
		Assert.Contains("Level 2", Player.Texts());
		float time = tile.GetCurrentAnimatorStateInfo(0).normalizedTime;
		float levelTime = BMGameplayManager.GetLevelTime();
		UnityHost.Run(1f);
		// While paused, the conveyor tile's animation time and the level time both stay fixed over
		// 1 s; after Resume both move on.
		Assert.Equal(time, tile.GetCurrentAnimatorStateInfo(0).normalizedTime);
		Assert.Equal(levelTime, BMGameplayManager.GetLevelTime());

		Player.Execute("tap Resume");
		Assert.False(BMGameplayManager.pause);
		Assert.NotEqual(time, tile.GetCurrentAnimatorStateInfo(0).normalizedTime);
		Assert.True(BMGameplayManager.GetLevelTime() > levelTime);

		Player.Execute("tap Pause");
		Player.Execute("tap Restart");
		Assert.Contains("Do you want to restart?", Player.Texts());
		Player.Execute("tap NoButton");
		Assert.Equal("sm_gameplay", ActiveScene);
		// The customer manager is reset before the restart is confirmed, and Yes passes through
		// sm_loading before gameplay resumes unpaused.
		Object.FindObjectOfType<BMCustomerManager>().Reset();
		Player.Execute("tap Restart");
		Player.Execute("tap YesButton");
		Assert.Equal("sm_loading", ActiveScene);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "sm_gameplay", 5f));
		UnityHost.Run(0.5f);
		Assert.False(BMGameplayManager.pause);

		Player.Execute("tap Pause");
		Player.Execute("tap Home");
		Assert.Contains("Do you want to go home?", Player.Texts());
		Player.Execute("tap YesButton");
		Assert.Equal("sm_main_menu", ActiveScene);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void TrashCostsThePriceCandyBuysPatienceAndTheLevelEndsWhenTheTimeIsUp()
	{
		StartSushi();
		Player.Execute("tap Console");
		// The console command is followed by buying one candy and upgrading green tea twice, which
		// the prepareSpeed check ties to teaPrepareTime2.
		Console("101");
		Player.Execute("key escape");
		Player.Execute("tap KitchenButton");
		SelectEquipment(BMEquipmentParam.eCandies);
		Object.FindObjectOfType<BuyCandyBtn>().BuyCandy();
		SelectEquipment(BMEquipmentParam.eGreenTea);
		Object.FindObjectOfType<BMEquipmentScreen>().Upgrade();
		Object.FindObjectOfType<BMEquipmentScreen>().Upgrade();
		PlayLevel(2);
		Assert.Equal(1f / BMUserCareer.teaPrepareTime2, Object.FindObjectOfType<Tea>().prepareSpeed);
		GameObject[] candies = Object.FindObjectOfType<CandyUpgradeManager>().candyList;
		Assert.Equal(1, candies.Count(x => x.activeSelf));

		BMGameplayManager.AddMoney(10f);
		Tap("Salmon");
		Carry("Slot_0", Player.Find("Trash").transform.position);
		Assert.Null(Player.Find("Slot_0").GetComponent<BMPlaceStore>().GetContainer());
		// Trashing the salmon from Slot_0 empties the slot and takes 4 of the 10 added, leaving 6.
		Assert.Equal(6f, BMGameplayManager.GetMoney());

		BMCustomer customer = WaitingFor(1);
		UnityHost.Run(5f);
		float patience = customer.waitingTime;
		Carry("Candy_0", customer.transform.position);
		// Giving the candy adds more than 4 s of patience and uses up the only candy.
		Assert.True(customer.waitingTime > patience + 4f);
		UnityHost.Run(0.5f);
		Assert.Equal(0, BMUserCareer.candyCurrNum);

		Assert.True(UnityHost.RunUntil(() => BMTutorial.isTutorial, 30f));
		Assert.Equal(BMTutorial.tutorialCustomerTime, BMTutorial.tutorialID);
		Player.Execute("tap TapToSkip");
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "sm_score", 120f));
		Assert.True(BMGameplayManager.GetLevelTime() >= BMGameplayManager.GetLevelMaxTime());
		// Nothing more is earned before time runs out, so the wallet is still 6 and the score
		// reports a failed level.
		Assert.Equal(6f, BMGameplayManager.GetMoney());
		UnityHost.Run(0.5f);
		Assert.Contains("Level failed", Player.Texts());
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void TheFirstLevelTeachesRollServeCashAndTeaStepByStep()
	{
		StartSushi();
		PlayLevel(1);
		UnityHost.Run(1.5f);
		Assert.Equal(BMTutorial.tutorialWelcome, BMTutorial.tutorialID);
		Assert.True(BMGameplayManager.pause);
		Assert.Contains("Welcome to your sushi bar!\n", Player.Texts());

		Player.Execute("tap TapToContinue");
		Assert.Equal(BMTutorial.tutorialTakeCake, BMTutorial.tutorialID);
		Tap("Salmon");
		// During the tutorial, Salmon tapped before Rice is refused and Slot_0 stays empty.
		Assert.Null(Player.Find("Slot_0").GetComponent<BMPlaceStore>().GetContainer());
		Tap("Rice");
		Assert.Equal(BMTutorial.tutorialCreatePizza, BMTutorial.tutorialID);
		Tap("Salmon");
		Assert.Equal(BMTutorial.tutorialBakePizza, BMTutorial.tutorialID);
		Tap("SushiRoller");
		Assert.True(UnityHost.RunUntil(() => BMTutorial.tutorialID == BMTutorial.tutorialGivePizza, 5f));
		Assert.True(UnityHost.RunUntil(() => BMTutorial.tutorialID == BMTutorial.tutorialTakeMoney, 10f));
		// The level clock stays at 0 while the tutorial steps run.
		Assert.Equal(0f, BMGameplayManager.GetLevelTime());

		BMPlaceStore cash = Object.FindObjectOfType<BMCustomerManager>().moneyPlace[1];
		UnityHost.PointerDown(cash.transform.position);
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Step();
		Assert.Equal(BMTutorial.tutorialPourTea, BMTutorial.tutorialID);
		Assert.True(BMGameplayManager.GetMoney() > 0f);

		Tap("GreenTea");
		Assert.True(UnityHost.RunUntil(() => BMTutorial.tutorialID == BMTutorial.tutorialGiveJuice, 5f));
		Carry("GreenTea", Object.FindObjectOfType<BMCustomerManager>().customersList[0].transform.position);
		Assert.Equal(BMTutorial.tutorialCompleted, BMTutorial.tutorialID);
		Player.Execute("tap TapToContinue");
		Assert.False(BMTutorial.isTutorial);
		Assert.False(BMTutorial.available[BMTutorial.tutorialWelcome]);
		// The default of 1 makes a missing SM key fail the check; the BM-prefixed key must never
		// be written.
		Assert.Equal(0, PlayerPrefs.GetInt("SM_TutorialAvailable_1", 1));
		Assert.False(PlayerPrefs.HasKey("BM_TutorialAvailable_1"));
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void AWrongRollACustomerOutOfPatienceAndLongPlayShowTheirPopups()
	{
		StartSushi();
		Player.Execute("tap Console");
		Console("101");
		Player.Execute("key escape");
		Player.Execute("tap KitchenButton");
		SelectEquipment(BMEquipmentParam.eCandies);
		Object.FindObjectOfType<BuyCandyBtn>().BuyCandy();
		PlayLevel(2);

		Tap("Salmon");
		Tap("SushiRoller");
		Assert.True(UnityHost.RunUntil(() => BMTutorial.isTutorial, 5f));
		// A roll that makes no dish reuses the tutorialBurnPizza popup, which pauses the game
		// until it is dismissed.
		Assert.Equal(BMTutorial.tutorialBurnPizza, BMTutorial.tutorialID);
		Assert.True(BMGameplayManager.pause);
		Assert.Contains("These ingredients make no dish. Check the order!\n", Player.Texts());
		Player.Execute("tap TapToContinue");
		Assert.False(BMTutorial.available[BMTutorial.tutorialBurnPizza]);

		Assert.True(UnityHost.RunUntil(() => BMTutorial.isTutorial, 60f));
		Assert.Equal(BMTutorial.tutorialCustomerTime, BMTutorial.tutorialID);
		Player.Execute("tap TapToContinue");
		// Continuing the patience popup leads to a step that ends once the candy reaches
		// BMTutorial.destination.
		Assert.Equal(BMTutorial.tutorialGiveCookie, BMTutorial.tutorialID);
		Carry("Candy_0", BMTutorial.destination.transform.position);
		Assert.False(BMTutorial.isTutorial);
		Assert.False(BMTutorial.available[BMTutorial.tutorialCustomerTime]);

		// Setting total play time 1 s below the timeout makes the upgrade nag appear within the
		// next 1.5 s.
		BMUserCareer.totalGameplayTime = BMUserCareer.upgradeNagScreenTimeout - 1f;
		UnityHost.Run(1.5f);
		Assert.Equal(BMTutorial.tutorialUpgradeNagScreen, BMTutorial.tutorialID);
		Assert.Contains("Upgrade your kitchen in the shop!\n", Player.Texts());
		Player.Execute("tap TapToSkip");
		Assert.False(BMTutorial.isTutorial);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void ACustomerServedWithLessThanAQuarterOfTheirPatienceLeftGivesNoTip()
	{
		StartSushi();
		PlayLevel(1);
		Player.Execute("tap TapToSkip");
		BMCustomer thirsty = null;
		Assert.True(UnityHost.RunUntil(() => (thirsty = Object.FindObjectOfType<BMCustomerManager>().customersList.FirstOrDefault(x => x != null && !x.isMoving && x.placeStore.orders.Length == 1 && x.placeStore.orders[0].name == "Dish_2")) != null, 10f));
		float patience = thirsty.waitingTime;
		Tap("GreenTea");
		RollSalmonNigiri();
		// 0.22 of the starting patience is below a quarter, so serving now should pay no tip.
		Assert.True(UnityHost.RunUntil(() => thirsty.waitingTime < 0.22f * patience, 30f));
		Assert.False(BMTutorial.isTutorial);

		BMCustomerManager customers = Object.FindObjectOfType<BMCustomerManager>();
		// The cash place at the same index as the customer in customersList receives that
		// customer's payment, which must equal the tea price alone.
		BMPlaceStore cash = customers.moneyPlace[System.Array.IndexOf(customers.customersList, thirsty)];
		float tips = BMGameplayManager.GetTip();
		Carry("GreenTea", thirsty.transform.position);
		UnityHost.Run(0.1f);
		Assert.Equal(Object.FindObjectOfType<BMMenuCard>().GetDish(2).GetComponent<BMFoodContainer>().price, cash.GetMoney());
		Assert.Equal(tips, BMGameplayManager.GetTip());
	}
}
