/*
 * Boots the game in each scene: sets quality by screen width, initializes and loads BMUserCareer
 * only on the first run through the static firstInit flag, picks a language index, and builds
 * BMLanguagePack from texts fetched from BMUserCareer.URL or the bundled resource. It also holds
 * the save-and-quit path and the step-limited Lerp that BMCustomer moves with.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace GalleNo.BurgerManager
{
	public class BMApplicationData : MonoBehaviour
	{
		private static bool firstInit = true;

		private int lang;

		private void Awake()
		{
			if (Screen.width < 640)
			{
				QualitySettings.SetQualityLevel(0);
			}
			else
			{
				QualitySettings.SetQualityLevel(1);
			}
			Debug.Log("QualityLevel: " + QualitySettings.GetQualityLevel() + "  Screen: " + Screen.width + "x" + Screen.height);
			if (firstInit)
			{
				BMUserCareer.Initialize();
			}
		}

		private void Start()
		{
			if (firstInit)
			{
				BMUserCareer.Reset();
				BMUserCareer.Load();
				firstInit = false;
			}
			string text = Application.systemLanguage.ToString();
			string text2 = string.Empty;
			// The country name is requested in English through Android's java.util.Locale so it
			// can be matched against "Brazil".
			using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("java.util.Locale"))
			{
				using (AndroidJavaObject androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getDefault"))
				{
					text2 = androidJavaObject.Call<string>("getDisplayCountry", androidJavaClass.GetStatic<AndroidJavaObject>("ENGLISH"));
				}
			}
			// Index 0 stays for any language not listed; Portuguese becomes 6 instead of 5 when
			// the device country is Brazil.
			if (text == "German")
			{
				lang = 1;
			}
			else if (text == "French")
			{
				lang = 4;
			}
			else if (text == "Italian")
			{
				lang = 3;
			}
			else if (text == "Spanish")
			{
				lang = 2;
			}
			else if (text == "Portuguese")
			{
				lang = 5;
				if (text2.Equals("Brazil"))
				{
					lang = 6;
				}
			}
			Debug.Log("Language: " + lang + "  " + text + "  " + text2);
			if (BMUserCareer.readFromURL)
			{
				StartCoroutine(LoadGameTexts());
				return;
			}
			TextAsset textAsset = Resources.Load("bm_gameTexts") as TextAsset;
			BMLanguagePack.Create(new MemoryStream(textAsset.bytes), lang);
		}

		private IEnumerator LoadGameTexts()
		{
			WWW www = new WWW(BMUserCareer.URL + "bm_gameTexts.txt");
			yield return www;

			// Falls back to the bundled text resource when the download reports an error.
			BMLanguagePack.Create(new MemoryStream(string.IsNullOrEmpty(www.error) ? www.bytes : (Resources.Load("bm_gameTexts") as TextAsset).bytes), lang);
		}

		public static void Quit()
		{
			BMUserCareer.Save();
			Application.Quit();
		}

		public static float Lerp(float from, float to, float time)
		{
			// Moves from toward to by a fixed step without passing it: from 0 toward 1 by 0.3
			// gives 0.3, but from 0.9 it gives exactly 1, which lets callers test arrival with ==.
			if (from + time < to)
			{
				return from + time;
			}
			if (from - time > to)
			{
				return from - time;
			}
			return to;
		}
	}
}
