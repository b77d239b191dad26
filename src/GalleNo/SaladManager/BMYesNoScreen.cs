/*
 * A confirmation screen whose prompt, type tag and answer are static. Callers set them before the
 * screen's scene loads and read them after it unloads. Start plays the open sound, stacks this
 * screen over the current one, and shows the prompt with localized Yes/No labels. Either button
 * stores stateYes or stateNo, then closes through onBack, which re-enables the parent screen and
 * unloads the YesNo scene. GetState reads 0 until an answer is given; Reset clears the state and
 * type for the next use.
 */
using GalleNo;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SaladManager
{
    public class BMYesNoScreen : UIScreen
    {
        /// <summary>
        /// Kept across scene loads until Reset is called, and returned by GetScreenType.
        /// </summary>
        private static string type = string.Empty;

        private static string text;
        public static int stateYes = 1;

        public static int stateNo = 2;

        public GameObject mainObject;
        /// <summary>
        /// A value of 0 means unanswered. It is static so the answer outlives the unloaded scene;
        /// Awake clears it each time the screen is created.
        /// </summary>
        private static int state;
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

            if (CurrentScreen != null)
            {
                // The screen underneath is stored so onBack can re-enable it and make it current
                // again.
                parentScreen = CurrentScreen;
            }
            Debug.Log("YesNo CurrentScreen");
            CurrentScreen = this;
            windowText.text = text;
            yesText.text = BMLanguagePack.GetTranslatedString("TID_YES");
            noText.text = BMLanguagePack.GetTranslatedString("TID_NO");
        }


        // Update is called once per frame
        private void Update()
        {
        }

        public void YesButton()
        {
            BMSoundManager.PlaySound("menu1");
            state = stateYes;
            // The state is set before onBack because onBack unloads the scene holding this screen.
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

            UnityEngine.SceneManagement.SceneManager.UnloadScene(BMScenesList.YesNo);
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
