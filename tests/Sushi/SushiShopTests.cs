/*
 * Tests the kitchen shop. OpenShop starts the sushi game, enters a console code and opens the
 * equipment screen. The tests check upgrade prices and affordability for an ingredient and a
 * machine, the eight-candy limit, and how a decoration raises customers' waiting time and tips.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.SushiManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SushiShopTests : SushiTest
{
	static void OpenShop(string money)
	{
		StartSushi();
		Player.Execute("tap Console");
		Console(money);
		Player.Execute("key escape");
		Player.Execute("tap KitchenButton");
	}

	[Fact]
	public void TheEquipmentShopSellsTheNextLevelOfAnIngredientOrAMachine()
	{
		// Code 100 leaves 100 money: the 60 rice upgrade leaves 40, which cannot pay the 200
		// roller, and rice then costs 3.
		OpenShop("100");
		BMEquipmentScreen shop = Object.FindObjectOfType<BMEquipmentScreen>();
		SelectEquipment(BMEquipmentParam.eRice);
		Assert.Equal("Rice", shop.titleText.text);
		Assert.Equal("60", shop.upgradeButtonText.text);
		Assert.True(shop.upgradeButton.interactable);
		shop.Upgrade();
		UnityHost.Run(0.5f);
		Assert.Equal(1, BMUserCareer.equipment[BMEquipmentParam.eRice].GetCurrentLevel());
		Assert.Equal(40f, UserCareer.Instance.Money);
		Assert.Equal(3f, BMIngredients.GetCurrentPrice(BMIngredient.Rice));

		SelectEquipment(BMEquipmentParam.eSushiRoller);
		Assert.Equal("200", shop.upgradeButtonText.text);
		Assert.False(shop.upgradeButton.interactable);
	}

	[Fact]
	public void CandiesAreBoughtUpToEight()
	{
		// Each candy costs 20 of the 1000; after eight the button is disabled and eight fill-bar
		// marks show.
		OpenShop("101");
		SelectEquipment(BMEquipmentParam.eCandies);
		BuyCandyBtn candy = Object.FindObjectOfType<BuyCandyBtn>();
		Assert.NotNull(candy);
		for (int i = 0; i < 8; i++)
		{
			Assert.True(candy.GetComponent<Button>().interactable);
			candy.BuyCandy();
		}
		Assert.False(candy.GetComponent<Button>().interactable);
		Assert.Equal(8, BMUserCareer.candyCurrNum);
		Assert.Equal(1000f - 8 * 20f, UserCareer.Instance.Money);
		Assert.Equal(8, candy.fillBar.Cast<Transform>().Count(x => x.gameObject.activeSelf));
	}

	[Fact]
	public void DecorationsChangeTheWaitingTimeAndTheTip()
	{
		OpenShop("101");
		// Waiting time is recomputed before and after the purchase: the 150 lamps leave 850, add 2
		// seconds of waiting and set the tip amount to 2.
		BMUserCareer.UpdateWaitingTime();
		float waiting = BMUserCareer.GetWaitingTime();
		Player.Execute("tap decorationTabBtn");
		Player.Execute("tap Lamps/icon1");
		BMDecorationScreen shop = Object.FindObjectOfType<BMDecorationScreen>();
		Assert.Equal("Lamps", shop.titleText.text);
		Assert.Equal("150", shop.upgradeButtonText.text);
		Player.Execute("tap Upgrade");

		Assert.Equal(850f, UserCareer.Instance.Money);
		Assert.Equal(1, BMUserCareer.decorationUpgrade[BMDecorationParam.eLamps].GetCurrentLevel());
		BMUserCareer.UpdateWaitingTime();
		BMUserCareer.UpdateTipAmount();
		Assert.Equal(waiting + 2f, BMUserCareer.GetWaitingTime());
		Assert.Equal(2f, BMUserCareer.GetTipAmount());
		Assert.True(shop.interiorUpgradeProgress.fillAmount > 0f);
	}
}
