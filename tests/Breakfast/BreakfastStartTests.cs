using System.Linq;
using Example;
using GalleNo;
using GalleNo.BreakfastManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BreakfastStartTests : EngineTest
{
	[Fact]
	public void PickingBreakfastLoadsItsDataAndShowsTheMainMenu()
	{
		StartProgram();
		Player.Find("Breakfast").GetComponent<Button>().onClick.Invoke();
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "br_main_menu", 10f));
		UnityHost.Run(1f);
		Assert.Equal(new[] { "br_init", "br_main_menu", "br_menu_bar" }, UnityHost.LoadedScenes.Skip(1).Take(3).ToArray());
		Assert.Contains("Play", Player.Texts());
		Assert.Contains("Food upgrades", Player.Texts());
		Assert.Empty(UnityHost.Errors);
	}
}
