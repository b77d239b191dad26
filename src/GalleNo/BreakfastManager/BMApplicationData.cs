/*
 * Sets up the game when a scene starts: it picks a quality level from screen width, loads the user
 * career once per process, reads the system language, and builds the language pack. The text comes
 * from the career URL when downloading is on, otherwise from the bundled resource. The static
 * firstInit flag limits career set-up to the first instance, and Awake's Initialize runs before
 * Start's Reset and Load.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace GalleNo.BreakfastManager{
	public class BMApplicationData : MonoBehaviour {

		private static bool	firstInit = true;

		private int	lang;

		void Awake(){
			if ( Screen.width < 640 ) QualitySettings.SetQualityLevel( 0 );
			else QualitySettings.SetQualityLevel( 1 );

			Debug.Log( "QualityLevel: " + QualitySettings.GetQualityLevel() + "  Screen: " + Screen.width + "x" + Screen.height );

			if ( firstInit ) BMUserCareer.Initialize();
		}

		// Use this for initialization
		void Start () {

			if ( firstInit ){
				BMUserCareer.Reset();
				BMUserCareer.Load();
				firstInit = false;
			}

			string sLang = Application.systemLanguage.ToString();

			string countryCode = string.Empty;
			// The country name is read through the Java Locale API, in English, and is only
			// written to the log.
			using (AndroidJavaClass localeKeyClass = new AndroidJavaClass("java.util.Locale")) {
				using (AndroidJavaObject localeObject = localeKeyClass.CallStatic<AndroidJavaObject>("getDefault")) {
					countryCode = localeObject.Call<string>("getDisplayCountry", localeKeyClass.GetStatic<AndroidJavaObject>("ENGLISH"));
				}
			}
			
			// Languages not listed here leave lang at its default of 0.
			if ( sLang == "German" ) lang = 1;
			else if ( sLang == "French" ) lang = 4;
			else if ( sLang == "Italian" ) lang = 3;
			else if ( sLang == "Spanish" ) lang = 2;
			else if ( sLang == "Turkish" ) lang = 5;

			Debug.Log( "Language: " + lang + "  " + sLang + "  " + countryCode );

			

			if ( BMUserCareer.readFromURL ){
				StartCoroutine( LoadGameTexts() );
			}else{
				TextAsset txtAsset = Resources.Load("br_gameTexts") as TextAsset;
				
				BMLanguagePack.Create( new MemoryStream(txtAsset.bytes), lang, "default" );
			}

		}
		
		IEnumerator LoadGameTexts() {
			
			WWW www = new WWW( BMUserCareer.URL + "br_gameTexts.txt" );
			
			yield return www;
			
			// A failed download falls back to the bundled text, so a language pack is built on
			// either path.
			if ( string.IsNullOrEmpty( www.error ) ){
				BMLanguagePack.Create( new MemoryStream(www.bytes), lang, "default" );
			}else{
				Debug.Log( "GameTexts download failed: " + www.error );
				TextAsset txtAsset = Resources.Load("br_gameTexts") as TextAsset;
				BMLanguagePack.Create( new MemoryStream(txtAsset.bytes), lang, "default" );
			}
		}



		public static void Quit(){
			BMUserCareer.Save();
			Application.Quit();
		}

		/// <summary>
		/// Steps from toward to by a fixed amount and returns to exactly once within reach, so
		/// callers can test arrival with ==. With from 0, to 1 and time 0.3 it returns 0.3; from
		/// 0.9 it returns 1.
		/// </summary>
		public static float Lerp( float from, float to, float time ){
			if ( from + time < to ) return ( from + time );
			else if ( from - time > to ) return ( from - time );

			return to;
		}
		
	}
}
