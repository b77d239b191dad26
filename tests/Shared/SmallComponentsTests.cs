/*
 * Checks several small components of the sushi game in one run: a localized label, a sound button,
 * an image alpha setter, an FPS counter and an animation that destroys its object. Each is built
 * inactive through Inactive, so its other components exist before it first runs, and is then
 * activated.
 */
using Example;
using GalleNo.SushiManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallComponentsTests : SushiTest
{
	static T Inactive<T>(string name) where T : Component
	{
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		return gameObject.AddComponent<T>();
	}

	[Fact]
	public void TheSushiLabelSoundFpsAlphaAndAutoDestroyComponentsDoTheirPart()
	{
		StartSushi();
		SetLabelText label = Inactive<SetLabelText>("Title");
		label.gameObject.AddComponent<Text>();
		label.stringID = "GAME_TITLE";
		label.gameObject.SetActive(true);
		HUDFPS fps = Inactive<HUDFPS>("Fps");
		fps.gameObject.AddComponent<Text>();
		fps.gameObject.SetActive(true);
		// The host is told the effect's clip lasts 0.5 s, so by 1.1 s its object is gone.
		UnityHost.AnimationLengths["trash_effect"] = 0.5f;
		AnimationAutoDestroy effect = Inactive<AnimationAutoDestroy>("TrashEffect");
		effect.gameObject.AddComponent<Animator>().Play("trash_effect");
		effect.gameObject.SetActive(true);
		UnityHost.Step();
		Assert.Equal("Sushi Manager", label.GetComponent<Text>().text);

		// Once this object has a SoundPlayer set to coins, a tap on Play must start the coins
		// sound.
		new GameObject("Button").AddComponent<SoundPlayer>().soundName = "coins";
		Player.Tap("Play");
		Assert.True(BMSoundManager.GetSound("coins").isPlaying);

		Image image = new GameObject("Image").AddComponent<Image>();
		image.gameObject.AddComponent<SetImageAlpha>().SetAlpha(0.25f);
		Assert.Equal(0.25f, image.color.a);

		UnityHost.Run(1.1f);
		// At the host's 50 frames a second the counter reads 50.
		Assert.StartsWith("FPS -\nCurr:50\n", fps.GetComponent<Text>().text);
		Assert.Equal(50f, fps.GetFPS());
		// A destroyed object equals null only through Unity's == overload.
		Assert.True(effect == null);
	}
}
