/*
 * Shows a modal yes/no question in its own scene and reports the answer through static fields. A
 * caller sets the text and an optional type tag before loading PMScenesList.YesNo, then polls
 * GetState, which stays 0 until a button is pressed. Reset clears the answer and the tag for the
 * next question.
 */
using GalleNo.PizzaManager;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
    public class PMYesNoScreen : UIScreen
    {
        /// <summary>
        /// A state of zero means no answer yet.
        /// </summary>
        public static int stateYes = 1, stateNo = 2;

        private static string text;
        private static int state;
        private static string type = string.Empty;

        public GameObject mainObject;
        public Text windowText;
        public Text yesText, noText;

        void Awake()
        {
            state = 0;
        }

        public override void Start()
        {
            base.Start();

            PMSoundManager.PlaySound("screen_open");

            // Remembers the screen underneath, so onBack can re-enable it and make it current
            // again.
            if (CurrentScreen != null)
                parentScreen = CurrentScreen;

            Debug.Log("YesNo CurrentScreen");

            CurrentScreen = this;

            windowText.text = text;
            yesText.text = PMLanguagePack.GetTranslatedString("TID_YES");
            noText.text = PMLanguagePack.GetTranslatedString("TID_NO");
        }

        void Update()
        {

        }

        public void YesButton()
        {
            PMSoundManager.PlaySound("menu1");
            state = stateYes;
            onBack();
        }

        public void NoButton()
        {
            PMSoundManager.PlaySound("menu1");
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

            // The scene is unloaded after the parent is restored. The answer survives the unload
            // because state is static.
            SceneManager.UnloadScene(PMScenesList.YesNo);
        }

        public static void SetText(string text)
        {
            PMYesNoScreen.text = text;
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
