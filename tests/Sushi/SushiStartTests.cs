using System.Linq;
using Example;
using GalleNo;
using GalleNo.SushiManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SushiStartTests : EngineTest
{
	[Fact]
	public void PickingSushiLoadsItsDataAndShowsTheMainMenu()
	{
		StartProgram();
		Player.Find("Sushi Manager").GetComponent<Button>().onClick.Invoke();
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "sm_main_menu", 10f));
		UnityHost.Run(1f);

		Assert.Contains("sm_menu_bar", UnityHost.LoadedScenes);
		Assert.Contains("Play", Player.Texts());
		Assert.Contains("Food upgrades", Player.Texts());
		Assert.Equal(65, BMUserCareer.levelInfo.Count(x => x.orderList.Count > 0));
		Assert.True(BMUserCareer.levelInfo[0].available);
		Assert.False(BMUserCareer.levelInfo[1].available);
		Assert.Equal("0", Object.FindObjectOfType<BMMenuBar>().moneyText.text);
	}
}
