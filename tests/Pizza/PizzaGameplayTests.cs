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
		GameObject container = Store(store).GetContainer();
		return container == null ? null : container.GetComponent<PMFoodContainer>();
	}

	static void Drag(string from, Vector3 to)
	{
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
		return new Vector3(seat == 0 ? -2f : 2f, 3f, 0f);
	}

	static void NoTutorials()
	{
		for (int i = 0; i < PMTutorial.available.Length; i++)
		{
			PMTutorial.available[i] = false;
		}
	}

	static PMCustomer WaitingCustomer()
	{
		PMCustomer waiting = null;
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
		Drag("Cake", "Plate");
		Drag("Ketchup", "Plate");
		Drag("Plate", "Oven1");
		UnityHost.Run(5.2f);
	}

	static PMPlaceStore CashPlace()
	{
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
		Assert.Equal(2, customer.placeStore.orders[0].GetComponent<PMFoodContainer>().orderID);

		BakeKetchupPizza();
		float price = Food("Oven1").price;
		Assert.Equal(5f, price);
		Drag("Oven1", customer.transform.position);
		UnityHost.Run(0.1f);
		PMPlaceStore cash = CashPlace();
		Assert.NotNull(cash);
		float tip = PMGameplayManager.GetTip();
		Assert.Equal(1f, tip);
		Assert.Equal(price + tip, cash.GetMoney());
		Tap(cash.name);
		Assert.Equal(price + tip, PMGameplayManager.GetMoney());
		Assert.Equal(3, PMGameplayManager.GetRemainderCustomers());

		BakeKetchupPizza();
		UnityHost.Run(8.5f);
		Assert.Equal(2, Food("Oven1").state);
		Assert.Equal(tip, PMGameplayManager.GetMoney());

		UnityHost.PointerDown(Player.Find("Cake").transform.position);
		UnityHost.Step();
		UnityHost.PointerMove(Player.Find("Trash").transform.position);
		UnityHost.Step();
		PMGameplayManager.AddMoney(10f);
		UnityHost.PointerUp();
		UnityHost.Run(0.1f);
		Assert.Equal(tip + 10f - 3f, PMGameplayManager.GetMoney());

		Assert.True(UnityHost.RunUntil(() => ActiveScene == PMScenesList.Score, 130f));
		Assert.Equal(0, PMGameplayManager.GetRemainderCustomers());
		Assert.True(PMGameplayManager.GetLevelTime() < PMGameplayManager.GetLevelMaxTime());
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
		customer.moveSpeed = 0f;

		Assert.True(UnityHost.RunUntil(() => PMGameplayManager.GetTimeProgress() >= 1f, 130f));
		UnityHost.Run(0.2f);
		int remainder = PMGameplayManager.GetRemainderCustomers();
		customer.moveSpeed = 10f;
		Assert.True(UnityHost.RunUntil(() => ActiveScene == PMScenesList.Score, 10f));
		Assert.Equal(money, PMGameplayManager.GetMoney());
		Assert.Equal(tip, PMGameplayManager.GetTip());
		Assert.Equal(remainder, PMGameplayManager.GetRemainderCustomers());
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
		Assert.Equal(2, PMGameplayManager.GetRemainderCustomers());
		Assert.Contains("2", Player.Texts());
	}
}
