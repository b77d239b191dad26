using System.Linq;
using Example;
using GalleNo.SaladManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaladGameplayTests : SaladTest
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

	static void PlayLevel(int index)
	{
		LevelManager.Instance.EnableLevel(index);
		LevelManager.Instance.PlayLevel(index);
		SceneManager.LoadScene(BMScenesList.Loading);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Gameplay, 5f));
	}

	static Customer NextSeatedCustomer()
	{
		Customer customer = null;
		Assert.True(UnityHost.RunUntil(() => (customer = Object.FindObjectsOfType<Customer>().FirstOrDefault(c => c.GetComponent<BoxCollider2D>().enabled)) != null, 30f));
		return customer;
	}

	static MoneyPlaceConstructionSite MoneyOnTable()
	{
		MoneyPlaceConstructionSite place = null;
		Assert.True(UnityHost.RunUntil(() => (place = Object.FindObjectsOfType<MoneyPlaceConstructionSite>().FirstOrDefault(p => !p.IsEmpty)) != null, 10f));
		return place;
	}

	[Fact]
	public void ALevelIsPlayedServingSaladsAndYoghurtCollectingMoneyAndTipsUpToTheScore()
	{
		StartSalad();
		PlayLevel(0);
		GameplayManager gameplay = GameplayManager.Instance;

		int served = 0;
		float expected = 0f;
		while (served < 3)
		{
			Customer customer = NextSeatedCustomer();
			Vector3 seat = customer.transform.position;
			if (customer.GetOrder(0).OrderType == OrderType.VegetableSalad)
			{
				Drag(At("Lettuce"), At("Bowl1"));
				Drag(At("Tomato"), At("Bowl1"));
				Drag(At("Bowl1"), seat);
			}
			else
			{
				Assert.Equal(OrderType.Yoghurt, customer.GetOrder(0).OrderType);
				Click(At("YoghurtVanilla"));
				Drag(At("YoghurtMachine"), seat);
				Assert.Equal(0, customer.GetReceivedOrdersCount());
				UnityHost.Run(2.5f);
				Drag(At("YoghurtMachine"), seat);
			}
			Assert.Equal(1, customer.GetReceivedOrdersCount());
			MoneyPlaceConstructionSite money = MoneyOnTable();
			Assert.Equal(5, money.MoneyValue - money.TipValue);
			Assert.True(money.TipValue > 0);
			expected += money.MoneyValue;
			Click(money.transform.position);
			Assert.Equal(expected, gameplay.Money);
			served++;
			if (served == 1)
			{
				Drag(At("Lettuce"), At("Bowl1"));
				Drag(At("Bowl1"), At("Trash"));
				expected -= 2f;
				Assert.Equal(expected, gameplay.Money);
				UnityHost.Run(1f);
				Assert.Contains(expected.ToString(), Player.Texts());
			}
		}

		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Score, 10f));
		UnityHost.Run(0.5f);
		Assert.Contains("Level 1 completed", Player.Texts());
	}

	[Fact]
	public void FruitSaladsAreMadeFromTheFruitsAndServed()
	{
		StartSalad();
		PlayerPrefs.SetInt("SL_Tutorial_tutorial_2_stage_0_WasExecuted", 1);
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
	}
}
