using System.Linq;
using Example;
using GalleNo;
using GalleNo.BreakfastManager;
using UnityEngine;
using Xunit;

public class BreakfastGameplayTests : BreakfastTest
{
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
		Assert.True(UnityHost.RunUntil(() => (customer = Object.FindObjectsOfType<BMCustomer>().FirstOrDefault(c => c.GetComponent<BoxCollider2D>().enabled && c.placeStore.GetDoneOrders() == 0)) != null, 30f));
		return customer;
	}

	static void PlayLevel(int level)
	{
		BMUserCareer.currentLevel = level;
		Load("br_gameplay");
	}

	[Fact]
	public void CustomersAreServedPayAndTipAndTheLevelEndsOnTheScoreScreen()
	{
		StartBreakfast();
		PlayLevel(1);
		Player.Execute("tap TapToSkip");

		BMCustomer first = NextCustomer();
		Assert.Equal(new[] { 1 }, first.placeStore.orders.Select(o => o.GetComponent<BMFoodContainer>().orderID).ToArray());
		Assert.True(UnityHost.RunUntil(() => Player.Find("juice").GetComponent<DrinkDevice>().GetContainer().GetComponent<BMFoodContainer>().state == 1, 10f));
		Drag("juice", first.transform.position);
		BMPlaceStore money = null;
		Assert.True(UnityHost.RunUntil(() => (money = new[] { "money_1", "money_2" }.Select(m => Player.Find(m).GetComponent<BMPlaceStore>()).FirstOrDefault(m => m.GetContainer() != null)) != null, 2f));
		Assert.True(money.GetMoney() > 4f);
		Assert.Equal(money.GetMoney() - 4f, BMGameplayManager.GetTip());
		Tap(money.transform.position);
		Assert.Equal(money.GetMoney(), BMGameplayManager.GetMoney());
		UnityHost.Run(1f);
		Assert.Equal("" + (int)BMGameplayManager.GetMoney(), Object.FindObjectOfType<BMHudScreen>().moneyText.text);

		BMCustomer second = NextCustomer();
		Drag("bread", "plate");
		Drag("butter", "plate");
		Assert.Equal(5, Player.Find("plate").GetComponent<BMPlaceStore>().GetContainer().GetComponent<BMFoodContainer>().orderID);
		float before = BMGameplayManager.GetMoney();
		Drag("bread", "trash");
		Assert.Equal(before - 3f, BMGameplayManager.GetMoney());
		Drag("plate", second.transform.position);

		BMCustomer third = NextCustomer();
		Drag("bread", "plate");
		Drag("butter", "plate");
		Drag("plate", third.transform.position);
		Assert.Equal(1, third.placeStore.GetDoneOrders());
		Assert.True(UnityHost.RunUntil(() => Player.Find("juice").GetComponent<DrinkDevice>().GetContainer().GetComponent<BMFoodContainer>().state == 1, 10f));
		Drag("juice", third.transform.position);

		Assert.True(UnityHost.RunUntil(() => ActiveScene == "br_score", 20f));
		Assert.Equal(0, BMGameplayManager.GetRemainderCustomers());
	}
}
