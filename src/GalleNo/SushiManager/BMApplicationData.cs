/*
 * Sets up application-wide state when the scene loads. It picks a quality level from screen width
 * and, through the static firstInit flag, initializes and loads the user career only once. It then
 * chooses a language index from the system language and the Android locale, and builds the
 * language pack from a text file fetched from a URL or read from Resources. Static helpers save
 * before quitting and step a value toward a target.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace GalleNo.SushiManager
{
    public class BMApplicationData : MonoBehaviour
    {
        int lang = 0;

        void Awake()
        {
            if (Screen.width < 640)
            {
                QualitySettings.SetQualityLevel(1);
            }
            else
            {
                QualitySettings.SetQualityLevel(0);
            }
            Debug.Log("QualityLevel: " + QualitySettings.GetQualityLevel() + "  Screen: " + Screen.width + "x" + Screen.height);

            // firstInit is static, so Initialize runs only in the first instance's Awake; Start
            // clears the flag after loading, so later scene loads skip both.
            if (BMApplicationData.firstInit)
            {
                BMUserCareer.Initialize();
            }
        }

        void Start()
        {
            if (BMApplicationData.firstInit)
            {
                BMUserCareer.Reset();
                BMUserCareer.Load();
                BMApplicationData.firstInit = false;
            }

            // Setting language
            string l = Application.systemLanguage.ToString();
            string country = string.Empty;

            // The country name is requested in English so the Brazil check can compare against a
            // fixed string.
            using (var local = new AndroidJavaClass("java.util.Locale"))
            {
                using (var defLocale = local.CallStatic<AndroidJavaObject>("getDefault"))
                {
                    country = defLocale.Call<string>("getDisplayCountry", local.GetStatic<AndroidJavaObject>("ENGLISH"));
                }
            }

            if (l == "German")
            {
                this.lang = 1;
            }
            else if (l == "French")
            {
                this.lang = 4;
            }
            else if (l == "Italian")
            {
                this.lang = 3;
            }
            else if (l == "Spanish")
            {
                this.lang = 2;
            }
            else if (l == "Portuguese")
            {
                this.lang = 5;
                if (country.Equals("Brazil")) {
                    this.lang = 6; //BRAZIL
                }
            }

            Debug.Log("Language: "+this.lang+"  "+l+"  "+country);

            // Start blocks in the empty loop until the download finishes; if the request reports
            // an error, the bundled sm_gameTexts resource is used instead.
            if (BMUserCareer.readFromURL)
            {
                WWW www = new WWW(BMUserCareer.URL + "sm_gameTexts.txt");
                while (!www.isDone)
                {
                }
                BMLanguagePack.Create(new MemoryStream(string.IsNullOrEmpty(www.error) ? www.bytes : (Resources.Load("sm_gameTexts") as TextAsset).bytes), this.lang);
            }
            else
            {
                TextAsset t = Resources.Load("sm_gameTexts") as TextAsset;
                BMLanguagePack.Create(new MemoryStream(t.bytes), this.lang);
            }
        }

        private IEnumerator LoadGameTexts()
        {
            WWW www = new WWW(BMUserCareer.URL + "sm_gameTexts.txt");
            yield return www;
            BMLanguagePack.Create(new MemoryStream(www.bytes), this.lang);
        }

        public static void Quit()
        {
            BMUserCareer.Save();
            Application.Quit();
        }

        /// <summary>
        /// Moves from toward to by at most time and lands exactly on to once within that distance:
        /// from 0 to 1 with time 0.3 gives 0.3, while from 0.9 it gives 1. BMCustomer relies on
        /// this exact landing to detect arrival.
        /// </summary>
        public static float Lerp(float from, float to, float time)
        {
            return from + time < to ? from + time : from - time > to ? from - time : to;
        }

        private static bool firstInit = true;
    }
}
