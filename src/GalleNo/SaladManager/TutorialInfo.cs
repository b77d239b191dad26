/*
 * One tutorial trigger with an "already shown" flag stored in PlayerPrefs. Execute acts only when
 * the tutorial has not run and AdditionalConditions passes. Deferred tutorials are queued through
 * TutorialSystem.InvokeTutorialDeferred; others run BeforeExecute and start at once. In both cases
 * the tutorial is marked executed and saved immediately.
 */
using System;
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class TutorialInfo
    {
        public string Id;
        public bool WasExecuted;
        public bool IsDeferred = false;
        public bool IsExecuting = false;
        public Func<bool> AdditionalConditions;

        public Action BeforeExecute;

        /// <summary>
        /// AdditionalConditions must be assigned, because this property invokes it directly.
        /// </summary>
        public bool CanExecute { get { return !WasExecuted && AdditionalConditions(); } }

        public void Execute()
        {
            if (CanExecute)
            {
                if (IsDeferred)
                {
                    TutorialSystem.InvokeTutorialDeferred(Id);
                }
                else
                {
                    // IsExecuting is set only for immediate runs and is not cleared in this class.
                    IsExecuting = true;

                    if (BeforeExecute != null)
                    {
                        BeforeExecute();
                    }
                    TutorialSystem.Instance.InvokeTutorial(Id);
                }

                WasExecuted = true;
                SavePreferences();
            }
        }

        private string GetPrefName()
        {
            // Example: Id "tutorial_4_stage_0" uses the key
            // "SL_Tutorial_tutorial_4_stage_0_WasExecuted".
            return "SL_Tutorial_" + Id + "_WasExecuted";
        }

        public void LoadPreferences()
        {
            var value = PlayerPrefs.GetInt(GetPrefName(), 0);
            WasExecuted = value != 0;
        }

        public void SavePreferences()
        {
            PlayerPrefs.SetInt(GetPrefName(), WasExecuted ? 1 : 0);
        }
    }
}
