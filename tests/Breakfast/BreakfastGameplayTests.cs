/*
 * Plays the breakfast game through simulated pointer input and stepped frames, then checks
 * serving, paying, tips, pause menus, timeouts and the patience cookie. The helpers build drags
 * and taps from pointer events with a frame step between them, and they load a level by number
 * before waiting for the gameplay scene. Each test starts from StartBreakfast and then reads
 * values from the game objects and the static managers.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.BreakfastManager;
using UnityEngine;
using Xunit;

public class BreakfastGameplayTests : BreakfastTest
{
	/// <summary>
	/// Steps a frame after the pointer goes down, two after it moves, and one after it goes up, so
	/// each phase of the drag is handled in its own frame.
	/// </summary>
	static void Drag(Vector3 from, Vector3 to)
	{
		UnityHost.PointerDown(from);
		UnityHost.Step();
		UnityHost.PointerMove(to);
		UnityHost.Step();
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Step();
	}

	static void Drag(string from, Vector3 to)
	{
		Drag(Player.Find(from).transform.position, to);
	}

	static void Drag(string from, string to)
	{
		Drag(Player.Find(from).transform.position, Player.Find(to).transform.position);
	}

	/// <summary>
	/// A single tap with one frame stepped after the press and one after the release.
	/// </summary>
	static void Tap(Vector3 position)
	{
		UnityHost.PointerDown(position);
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Step();
	}

	// The next customer who waits at the counter.
	static BMCustomer NextCustomer()
	{
		BMCustomer customer = null;
		// The assignment inside the predicate keeps the customer that ended the wait.
		Assert.True(UnityHost.RunUntil(() => (customer = Object.FindObjectsOfType<BMCustomer>().FirstOrDefault(c => c.GetComponent<BoxCollider2D>().enabled && c.placeStore.GetDoneOrders() == 0)) != null, 30f));
		return customer;
	}

	/// <summary>
	/// Sets the level number before loading, so the loading scene opens that level. It then allows
	/// 0.5 s for the gameplay scene to settle.
	/// </summary>
	static void PlayLevel(int level)
	{
		BMUserCareer.currentLevel = level;
		Load("br_loading");
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "br_gameplay", 5f));
		UnityHost.Run(0.5f);
	}

	[Fact]
	public void CustomersAreServedPayAndTipAndTheLevelEndsOnTheScoreScreen()
	{
		StartBreakfast();
		PlayerPrefs.DeleteKey("doneOrders");
		PlayLevel(1);
		Player.Execute("tap TapToSkip");
		Assert.Null(GameObject.Find("toast"));
		Assert.Null(GameObject.Find("frying_pan"));

		BMCustomer first = NextCustomer();
		// The first customer of level 1 orders dish 5, which bread and butter on the plate
		// produce.
		Assert.Equal(new[] { 5 }, first.placeStore.orders.Select(o => o.GetComponent<BMFoodContainer>().orderID).ToArray());
		Drag("bread", "plate");
		Drag("butter", "plate");
		Assert.Equal(5, Player.Find("plate").GetComponent<BMPlaceStore>().GetContainer().GetComponent<BMFoodContainer>().orderID);
		Drag("plate", first.transform.position);
		BMPlaceStore money = null;
		Assert.True(UnityHost.RunUntil(() => (money = new[] { "money_1", "money_2" }.Select(m => Player.Find(m).GetComponent<BMPlaceStore>()).FirstOrDefault(m => m.GetContainer() != null)) != null, 2f));
		Assert.True(money.GetMoney() > 6f);
		// Dish 5 is paid at 6 without a tip, so whatever the cash shows above 6 is the tip.
		Assert.Equal(money.GetMoney() - 6f, BMGameplayManager.GetTip());
		Tap(money.transform.position);
		Assert.Equal(money.GetMoney(), BMGameplayManager.GetMoney());
		UnityHost.Run(1f);
		Assert.Equal("" + (int)BMGameplayManager.GetMoney(), Object.FindObjectOfType<BMHudScreen>().moneyText.text);
		float before = BMGameplayManager.GetMoney();
		Drag("bread", "trash");
		// Throwing bread away costs 3.
		Assert.Equal(before - 3f, BMGameplayManager.GetMoney());

		BMCustomer second = NextCustomer();
		Assert.True(UnityHost.RunUntil(() => Player.Find("juice").GetComponent<DrinkDevice>().GetContainer().GetComponent<BMFoodContainer>().state == 1, 10f));
		Drag("juice", second.transform.position);
		Assert.Equal(1, second.placeStore.GetDoneOrders());

		BMCustomer third = NextCustomer();
		Drag("bread", "plate");
		Drag("butter", "plate");
		Drag("plate", third.transform.position);
		Assert.Equal(1, third.placeStore.GetDoneOrders());
		Assert.True(UnityHost.RunUntil(() => Player.Find("juice").GetComponent<DrinkDevice>().GetContainer().GetComponent<BMFoodContainer>().state == 1, 10f));
		Drag("juice", third.transform.position);

		Assert.True(UnityHost.RunUntil(() => ActiveScene == "br_score", 20f));
		Assert.Equal(0, BMGameplayManager.GetRemainderCustomers());
		// One dish each for the first two customers and two for the third makes 4 done orders.
		Assert.Equal(4f, BMUserCareer.GetDoneOrders());
	}

	[Fact]
	public void PauseResumesAndRestartAndHomeAskFirst()
	{
		StartBreakfast();
		PlayLevel(2);
		Player.Execute("key escape");
		Assert.True(BMGameplayManager.pause);
		Assert.Contains("Level 2", Player.Texts());
		Player.Execute("tap Resume");
		Assert.False(BMGameplayManager.pause);

		Player.Execute("key escape");
		Player.Execute("tap Restart");
		Assert.Contains("Are you sure you want to restart the level?", Player.Texts());
		Player.Execute("tap NoButton");
		Assert.Equal("br_gameplay", ActiveScene);
		// Resets the customer manager while the game is paused, before the restart is confirmed.
		Object.FindObjectOfType<BMCustomerManager>().Reset();
		Player.Execute("tap Restart");
		Player.Execute("tap YesButton");
		Assert.Equal("br_loading", ActiveScene);
		Assert.False(BMGameplayManager.pause);

		PlayLevel(2);
		Player.Execute("key escape");
		Player.Execute("tap Home");
		Assert.Contains("Are you sure you want to quit the level?", Player.Texts());
		Player.Execute("tap YesButton");
		Assert.Equal("br_main_menu", ActiveScene);
	}

	[Fact]
	public void WhenTheTimeIsUpCustomersLeaveAndTheLevelEnds()
	{
		StartBreakfast();
		PlayLevel(2);
		// Waits up to 60 s for the tutorial step about customer time, which pauses the game.
		Assert.True(UnityHost.RunUntil(() => BMTutorial.tutorialID == BMTutorial.tutorialCustomerTime, 60f));
		Assert.True(BMGameplayManager.pause);
		Player.Execute("tap TapToContinue");
		// Level 2's entry is at index 1. The extra 15 s leaves time to reach the score scene.
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "br_score", BMUserCareer.levelInfo[1].time + 15f));
		Assert.True(BMGameplayManager.GetLevelTime() >= BMGameplayManager.GetLevelMaxTime());
	}

	[Fact]
	public void ADoubleTapPutsBreadOnThePlateALateServiceGivesNoTipAndACookieAddsPatience()
	{
		StartBreakfast();
		BMUserCareer.candyCurrNum = 1;
		PlayLevel(1);
		Player.Execute("tap TapToSkip");
		BMPlaceStore plate = Player.Find("plate").GetComponent<BMPlaceStore>();
		Tap(Player.Find("bread").transform.position);
		Assert.Null(plate.GetContainer());
		// The first tap does not place the bread; the second one, right after it, does.
		Tap(Player.Find("bread").transform.position);
		Assert.Equal(BMIngredient.SandwichBottomSide, plate.GetContainer().GetComponent<BMFoodContainer>().ingredients.Single());

		BMCustomer first = NextCustomer();
		UnityHost.Run(20f);
		BMCustomerTimer timer = Object.FindObjectsOfType<BMCustomerTimer>().First(t => Mathf.Approximately(t.transform.position.x, first.transform.position.x));
		float patience = timer.timeProgress.fillAmount;
		Drag("cookie_1", first.transform.position);
		UnityHost.Step();
		// The cookie raises the patience fill by 0.25, checked to 2 decimals. candyCurrNum was set
		// to 1 earlier, so this uses up the only cookie.
		Assert.Equal(patience + 0.25f, timer.timeProgress.fillAmount, 2);
		UnityHost.Step();
		Assert.Equal(0, BMUserCareer.candyCurrNum);

		// After 20 + 21 seconds of waiting, the order comes too late for a tip.
		UnityHost.Run(21f);
		Drag("butter", "plate");
		Drag("plate", first.transform.position);
		Assert.True(UnityHost.RunUntil(() => BMGameplayManager.GetRemainderCustomers() == 2, 2f));
		Assert.Equal(0f, BMGameplayManager.GetTip());
	}
}
