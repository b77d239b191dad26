/*
 * End a level directly by setting the current level, forcing the session money and loading the
 * score scene. Then check stars, unlocks, saved prefs and the wallet. The score screen turns the
 * money into stars against the level's starsScore thresholds. Its animations get several seconds
 * of run time before the shown stars and the wallet are checked.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.BreakfastManager;
using UnityEngine;
using Xunit;

public class BreakfastScoreTests : BreakfastTest
{
	/// <summary>
	/// Both totals are pushed down by a large amount before the requested money is added, so the
	/// assertions compare against the given money rather than what earlier play left.
	/// </summary>
	static void EndLevel(int level, float money)
	{
		BMUserCareer.currentLevel = level;
		BMGameplayManager.AddMoney(-1000000f);
		BMGameplayManager.AddTipMoney(-1000000f);
		BMGameplayManager.AddMoney(money);
		Load("br_score");
	}

	[Fact]
	public void TheScoreGivesStarsOpensTheNextLevelAndItsEquipmentAndPaysTheWallet()
	{
		StartBreakfast();
		BMLevelInfo level = BMUserCareer.levelInfo[0];
		// Money equal to the second threshold earns exactly 2 stars and opens level 2.
		EndLevel(1, level.starsScore[1]);
		BMScoreScreen score = Object.FindObjectOfType<BMScoreScreen>();
		Assert.Contains("Level 1 completed!", Player.Texts());
		Assert.Equal(2, level.userStars);
		Assert.True(BMUserCareer.levelInfo[1].available);
		Assert.Equal(new[] { (int)BMEquipmentParam.EquipmentId.DrinkYoghurt }, BMUserCareer.newUnlockList.ToArray());
		Assert.Equal(2, PlayerPrefs.GetInt("BR_Level_1_stars"));

		UnityHost.Run(5f);
		Assert.True(score.stars[0].activeSelf && score.stars[1].activeSelf);
		Assert.False(score.stars[2].activeSelf);
		Assert.True(score.newIngredient.activeSelf);
		Assert.Contains("Yoghurt", Player.Texts());
		// The wallet starts empty after the reset, so once the score has paid it, it holds exactly
		// the level's money.
		Assert.Equal(level.starsScore[1], UserCareer.Instance.Money);
		Assert.Equal(level.starsScore[1], PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("inGameAdCounter"));

		// A replay with only one-star money keeps the earlier 2 stars.
		EndLevel(1, level.starsScore[0]);
		UnityHost.Run(5f);
		Assert.Equal(2, level.userStars);
		Player.Execute("tap Play");
		Assert.Equal("br_level_info", ActiveScene);
		Assert.Equal(2, BMUserCareer.currentLevel);
	}

	[Fact]
	public void ALevelWithoutAStarFailsAndTheLastLevelLeadsToTheCongratulationsOnce()
	{
		StartBreakfast();
		EndLevel(1, 0f);
		Assert.Contains("Level failed", Player.Texts());
		Assert.False(BMUserCareer.levelInfo[1].available);

		EndLevel(45, BMUserCareer.levelInfo[44].starsScore[2]);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "br_congratulations", 10f));
		UnityHost.Run(0.5f);
		// 45 levels at 3 stars each give 135. Only level 45 has stars here, hence 3/135.
		Assert.Contains("3/135", Player.Texts());
		EndLevel(45, BMUserCareer.levelInfo[44].starsScore[2]);
		UnityHost.Run(10f);
		// A second three-star finish of the last level stays on the score scene, so the
		// congratulations appear only once.
		Assert.Equal("br_score", ActiveScene);
	}
}
