using GalleNo.PizzaManager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace GalleNo.PizzaManager
{
    public class PMApplicationData : MonoBehaviour
    {
        static bool firstInit = true;
        int lang;

        void Awake()
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Screen.width < 640)
                QualitySettings.SetQualityLevel(0);
            else
                QualitySettings.SetQualityLevel(1);
#endif
            Debug.Log("QualityLevel: " + QualitySettings.GetQualityLevel() + "  Screen: " + Screen.width + "x" + Screen.height);

            if (firstInit)
                PMUserCareer.Initialize();
        }

        void Start()
        {
            if (firstInit)
            {
                PMUserCareer.Reset();
                PMUserCareer.Load();
                firstInit = false;
            }

            string lName = Application.systemLanguage.ToString();

            string lCountry = string.Empty;
#if UNITY_ANDROID
            using (AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale"))
            {
                using (AndroidJavaObject locale = localeClass.CallStatic<AndroidJavaObject>("getDefault"))
                {
                    lCountry = locale.Call<string>("getDisplayCountry", localeClass.GetStatic<AndroidJavaObject>("ENGLISH"));
                }
            }
#endif
            if (lName == "German")
                lang = 1;
            else if (lName == "French")
                lang = 4;
            else if (lName == "Italian")
                lang = 3;
            else if (lName == "Spanish")
                lang = 2;
            else if (lName == "Portuguese")
            {
                lang = 5;

                if (lCountry.Equals("Brazil"))
                    lang = 6;
            }

            Debug.Log("Language: " + lang + "  " + lName + "  " + lCountry);

            if (PMUserCareer.readFromURL)
            {
                StartCoroutine(LoadGameTexts());
            }
            else
            {
                TextAsset textAsset = Resources.Load("pm_gameTexts") as TextAsset;
                PMLanguagePack.Create(new MemoryStream(textAsset.bytes), lang);
            }
        }

        IEnumerator LoadGameTexts()
        {
            WWW www = new WWW(PMUserCareer.URL + "pm_gameTexts.txt");

            yield return www;

            PMLanguagePack.Create(new MemoryStream(string.IsNullOrEmpty(www.error) ? www.bytes : (Resources.Load("pm_gameTexts") as TextAsset).bytes), lang);
        }

        public static void Quit()
        {
            PMUserCareer.Save();
            Application.Quit();
        }

        public static float Lerp(float from, float to, float time)
        {
            return from + time < to ? from + time : (from - time > to ? from - time : to);
        }
    }
}
