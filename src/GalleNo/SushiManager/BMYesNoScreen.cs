/*
 * Confirmation dialog loaded as an additive scene that returns its answer through static fields.
 * Callers set the question with SetText, and optionally a tag with SetType, before loading it.
 * Start adopts the current screen as parent and becomes current. Yes or No stores 1 or 2,
 * re-enables the parent and unloads the scene; the caller polls GetState and calls Reset to return
 * to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.SushiManager
{
	public class BMYesNoScreen : UIScreen
	{

		public static int 
			stateYes = 1, 
			stateNo = 2;

		private static string 
			text, 
			type = "";
		private static int 
			state = 0;

        public GameObject mainObject;
		public Text windowText, yesText, noText;
		//----------------------------------------------------- AWAKE/START ---------
		void Awake()
		{
			// Cleared when each new dialog instance wakes, so an answer from an earlier dialog is
			// not read as this one's.
			state = 0;
		}

		public override void Start()
		{
			base.Start();
			BMSoundManager.PlaySound("screen_open");
			// Without a current screen no parent is set, and answering then only unloads the
			// scene.
			if (CurrentScreen != null) parentScreen = CurrentScreen;
			Debug.Log("YesNo CurrentScreen");
			CurrentScreen = this;

			windowText.text = text;
			yesText.text = BMLanguagePack.GetTranslatedString("TID_YES");
			noText.text = BMLanguagePack.GetTranslatedString("TID_NO");

		}
		//--------------------------------------------------- UPDATE/EVENTS ---------
		void Update()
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
				CurrentScreen = parentScreen;
			}
			// Unloaded whether or not a parent exists.
			SceneManager.UnloadScene(BMScenesList.YesNo);
		}
		//------------------------------------------------------ SET/GET ------------
		public static void SetText(string text) 
		{ 
			BMYesNoScreen.text = text; 
		}

		public static void SetType(string text)
		{
			BMYesNoScreen.type = text;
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
			state = 0; type = string.Empty; 
		}
	}
}
