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
