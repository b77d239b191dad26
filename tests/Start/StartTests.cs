/*
 * Starts the whole program and checks that it reaches the game chooser in amalgamation mode, that
 * malformed player commands throw, and that a game's button loads its init scene.
 */
using Example;
using UnityEngine;
using Xunit;

public class StartTests : EngineTest
{
	[Fact]
	public void TheStartReachesTheChooserAndPickingAGameLoadsItsInitScene()
	{
		StartProgram();
		Assert.Equal("SelectBar", ActiveScene);
		Assert.True(GalleNo.Dispatcher.DispInit.IsAmalgamation);
		Assert.Contains("Pizza Manager", Player.Texts());

		foreach (string line in new[] { "tap", "drag Cake", "key", "wait", "wait soon" })
		{
			Assert.Throws<System.ArgumentException>(() => Player.Execute(line));
		}

		Player.Find("Pizza Manager").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		UnityHost.Step();
		Assert.Contains("pm_init", UnityHost.LoadedScenes);
	}
}
