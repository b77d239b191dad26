/*
 * Runs a modal yes/no dialog loaded as an additive scene, passing its question and answer through
 * static fields so the caller can still read them after the scene unloads. A caller sets the text,
 * and optionally a type, makes itself UIScreen.CurrentScreen and loads the scene; Start adopts
 * that screen as parent. Either button records the answer, re-enables the parent and unloads the
 * scene, after which the caller polls GetState and calls Reset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
	public class BMYesNoScreen : UIScreen
	{
		/// <summary>
		/// A state of 0 means no answer yet; Awake and Reset both return it to 0.
		/// </summary>
		public static int stateYes = 1;

		public static int stateNo = 2;

		private static string text;

		private static string type = string.Empty;

		private static int state;

		public GameObject mainObject;

		public Text windowText;

		public Text yesText;

		public Text noText;

		private void Awake()
		{
			state = 0;
		}

		public override void Start()
		{
			base.Start();
			BMSoundManager.PlaySound("screen_open");
			if (UIScreen.CurrentScreen != null)
			{
				parentScreen = UIScreen.CurrentScreen;
			}
			Debug.Log("YesNo CurrentScreen");
			UIScreen.CurrentScreen = this;
			windowText.text = text;
			yesText.text = BMLanguagePack.GetTranslatedString("TID_YES", "default");
			noText.text = BMLanguagePack.GetTranslatedString("TID_NO", "default");
		}

		private void Update()
		{
		}

		public void YesButton()
		{
			BMSoundManager.PlaySound("menu1");
			state = stateYes;
			onBack();
		}

		public void NoButton()
		{
			BMSoundManager.PlaySound("menu1");
			state = stateNo;
			onBack();
		}

		public override void onBack()
		{
			base.onBack();
			if (parentScreen != null)
			{
				parentScreen.EnableScreen();
				UIScreen.CurrentScreen = parentScreen;
			}
			SceneManager.UnloadScene(BMScenesList.YesNo);
		}

		public static void SetText(string text)
		{
			BMYesNoScreen.text = text;
		}

		public static void SetType(string text)
		{
			type = text;
		}

		public static int GetState()
		{
			return state;
		}

		public static string GetScreenType()
		{
			return type;
		}

		public static void Reset()
		{
			state = 0;
			type = string.Empty;
		}
	}
}
