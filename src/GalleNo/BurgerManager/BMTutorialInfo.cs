/*
 * Fills the tutorial screen labels with localized text once, at Start, looking up each text ID
 * through BMLanguagePack. The labels that get a trailing newline belong to the steps BMTutorial's
 * tap handlers close: welcome, completed, burn, customer time, upgrade reminder, deep-fryer intro
 * and finish, and ice melting. Every continue and skip label in the two arrays gets the same
 * shared translation. Text set here is not refreshed after Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GalleNo.BurgerManager;
using Object = UnityEngine.Object;

namespace GalleNo.BurgerManager
{
    public class BMTutorialInfo : MonoBehaviour
    {
        public Text welcomeText;
        public Text takeCake;
        public Text createPizza;
        public Text bakePizza;
        public Text waitOven;
        public Text burnPizza;
        public Text givePizza;
        public Text giveJuice;
        public Text takeMoney;
        public Text customerTime;
        public Text tutorialCompleted;
        public Text upgradeNagScreen;
        public Text screen_UsingDeepFryier_Intro;
        public Text screen_UsingDeepFryier_MoveRawFriesToDeepFryier;
        public Text screen_UsingDeepFryier_WaitForFries;
        public Text screen_UsingDeepFryier_MoveReadyFriesToClient;
        public Text screen_UsingDeepFryier_Finish;
        public Text screen_IceMelting;
        public Text[] continueTexts;
        public Text[] skipTexts;

        /// <summary>
        /// Appends one '\n' unless the string already ends with one. "Hello": LastIndexOf gives -1
        /// and Length - 1 is 4, so "Hello\n" is returned. "Hi\n": 2 equals 2, so it comes back
        /// unchanged. An empty string gives -1 and -1, so it is returned as is.
        /// </summary>
        private string EnsureEnterAtEndOfString(String value)
        {
            var found = value.LastIndexOf('\n');
            if (found != (value.Length - 1))
            {
                // No enter at the end of the string, add it.
                return value + '\n';
            }

            return value;
        }

        void Start()
        {
            welcomeText.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_1"));
            takeCake.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_2");
            createPizza.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_3");
            bakePizza.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_4");
            waitOven.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_11");
            givePizza.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_5");
            takeMoney.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_6");
            giveJuice.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_7");
            tutorialCompleted.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_8"));
            burnPizza.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_9"));
            customerTime.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_10"));
            upgradeNagScreen.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_12"));
            screen_UsingDeepFryier_Intro.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_13"));
            // The drag-step labels are set exactly as translated, with no newline added.
            screen_UsingDeepFryier_MoveRawFriesToDeepFryier.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_14");
            screen_UsingDeepFryier_WaitForFries.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_15");
            screen_UsingDeepFryier_MoveReadyFriesToClient.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_16");
            screen_UsingDeepFryier_Finish.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_17"));
            screen_IceMelting.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_23"));

            // Looked up once and shared by every continue label; skipText below works the same
            // way.
            var continueText = BMLanguagePack.GetTranslatedString("TID_CONTINUE");
            for (var i = 0; i < continueTexts.Length; i++)
            {
                continueTexts[i].text = continueText;
            }

            var skipText = BMLanguagePack.GetTranslatedString("TID_SKIP");
            for (var i = 0; i < skipTexts.Length; i++)
            {
                skipTexts[i].text = skipText;
            }
        }

        void Update()
        {
            
        }
    }
}
