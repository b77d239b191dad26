/*
 * Button callbacks for the tutorial UI. TutorialButtonClick reports a click on its own object to
 * TutorialSystem, optionally also going back a screen, or skips the whole sequence.
 * TutorialButtonInteractive forces a button's interactable flag to InteractiveState every frame.
 */
using GalleNo;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GalleNo.SaladManager
{
    public class TutorialButtonClick : MonoBehaviour
    {
        public void DoBack()
        {
            TutorialSystem.Instance.HandleGameplayAction(gameObject, null, TutorialAction.Click);
            // The click is reported before the screen goes back.
            UIScreen.Back();
        }

        public void DoContinue()
        {
            TutorialSystem.Instance.HandleGameplayAction(gameObject, null, TutorialAction.Click);
        }

        public void DoClick()
        {
            TutorialSystem.Instance.HandleGameplayAction(gameObject, null, TutorialAction.Click);
        }

        public void DoSkip()
        {
            TutorialSystem.Instance.SkipTutorialSequence();
        }
    }

    public class TutorialButtonInteractive : MonoBehaviour
    {
        public Button Button;

        public bool InteractiveState;

        void Update()
        {
            Button.interactable = InteractiveState;
        }
    }
}
