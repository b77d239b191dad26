/*
 * Only one stage is active at a time. SetStage moves the highlight from the old stage to the new
 * one, and when a chain ends it takes the next TutorialInfo from the queued sequence. CanDrag and
 * CanDrop limit the player to the current stage's source and destination, and HandleGameplayAction
 * steps to stage.Next when the expected action happens. InvokeTutorialDeferred stores a request
 * that Start picks up if the scene has that stage. Stage completion flags are kept in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.SaladManager
{
    /// <summary>
    /// Runs the tutorials of a scene: each tutorial is a chain of stages, each waiting for one action of the player.
    /// </summary>
    public class TutorialSystem : MonoBehaviour
    {
        public static TutorialSystem Instance { get; private set; }

        public TutorialStage[] Stages;

        /// <summary>
        /// Static, so it survives scene loads. It is cleared once used, but kept when the scene
        /// lacks the stage, so a later TutorialSystem can try it.
        /// </summary>
        private static string m_DeferredTutorialId;

        private TutorialStage m_CurrentStage;
        /// <summary>
        /// Set only while an item of the sequence runs; SetStage clears it when that item's chain
        /// ends.
        /// </summary>
        private TutorialInfo m_CurrentInfo;
        private Queue<TutorialInfo> m_Sequence = new Queue<TutorialInfo>();

        public bool IsTutorialActive
        {
            get { return m_CurrentStage != null; }
        }

        /// <summary>
        /// Hides every popup, so only the current stage's popup is ever shown.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            for (int i = 0; i < Stages.Length; i++)
            {
                if (Stages[i].Popup != null)
                {
                    Stages[i].Popup.SetActive(false);
                }
            }
        }

        private void Start()
        {
            if (m_DeferredTutorialId != null && FindStage(m_DeferredTutorialId) != null)
            {
                var id = m_DeferredTutorialId;
                m_DeferredTutorialId = null;
                InvokeTutorial(id);
            }
        }

        public static void InvokeTutorialDeferred(string id)
        {
            m_DeferredTutorialId = id;
        }

        /// <summary>
        /// An unknown ID gives null, which ends the current stage just as SetStage(null) does.
        /// </summary>
        public void InvokeTutorial(string id)
        {
            SetStage(FindStage(id));
        }

        /// <summary>
        /// Replaces any earlier queue; if a stage is already running, nothing new starts until it
        /// ends.
        /// </summary>
        public void ExecuteTutorialsSequence(TutorialInfo[] tutorials)
        {
            m_Sequence = new Queue<TutorialInfo>(tutorials);
            ExecuteNextTutorial();
        }

        /// <summary>
        /// Marks every queued tutorial as executed and saves it, stops the running one without
        /// marking it, and clears the stage. m_CurrentInfo is nulled before SetStage(null), so no
        /// further tutorial starts.
        /// </summary>
        public void SkipTutorialSequence()
        {
            while (m_Sequence.Count > 0)
            {
                var info = m_Sequence.Dequeue();
                info.WasExecuted = true;
                info.SavePreferences();
            }
            if (m_CurrentInfo != null)
            {
                m_CurrentInfo.IsExecuting = false;
                m_CurrentInfo = null;
            }
            TutorialsList.CallCustomerButtonTutorial.IsExecuting = false;
            SetStage(null);
        }

        public bool IsTutorialSource(GameObject source)
        {
            return m_CurrentStage != null && m_CurrentStage.Source == source;
        }

        /// <summary>
        /// During a Click stage nothing can be dragged. Otherwise only the stage's source can be
        /// dragged, or anything if the stage has no source; with no stage, everything can be
        /// dragged.
        /// </summary>
        public bool CanDrag(GameObject source)
        {
            return m_CurrentStage == null || (m_CurrentStage.Action != TutorialAction.Click && (m_CurrentStage.Source == null || m_CurrentStage.Source == source));
        }

        /// <summary>
        /// A stage without a destination allows drops anywhere.
        /// </summary>
        public bool CanDrop(GameObject target)
        {
            return m_CurrentStage == null || m_CurrentStage.Destination == null || m_CurrentStage.Destination == target;
        }

        /// <summary>
        /// A null Source or Destination matches any object; for example, a DragAndDrop stage with a
        /// source but no destination advances on any drop from that source.
        /// </summary>
        public void HandleGameplayAction(GameObject source, GameObject target, TutorialAction action)
        {
            var stage = m_CurrentStage;
            if (stage == null || stage.Action != action)
            {
                return;
            }
            if ((stage.Source != null && stage.Source != source) || (stage.Destination != null && stage.Destination != target))
            {
                return;
            }

            // The stage is marked as executed but not saved; SavePreferences must be called to
            // keep the flag.
            stage.WasExecuted = true;
            SetStage(stage.Next);
        }

        public void LoadPreferences()
        {
            for (int i = 0; i < Stages.Length; i++)
            {
                // A missing key reads as 0, meaning not executed.
                Stages[i].WasExecuted = PlayerPrefs.GetInt(GetPrefName(Stages[i]), 0) != 0;
            }
        }

        public void SavePreferences()
        {
            for (int i = 0; i < Stages.Length; i++)
            {
                PlayerPrefs.SetInt(GetPrefName(Stages[i]), Stages[i].WasExecuted ? 1 : 0);
            }
        }

        /// <summary>
        /// Keys embed the stage ID, so two stages with the same ID share one flag.
        /// </summary>
        private static string GetPrefName(TutorialStage stage)
        {
            return "SL_TutorialStage_" + stage.ID + "_WasExecuted";
        }

        /// <summary>
        /// Linear search: the first stage with the ID wins, and an unknown ID gives null.
        /// </summary>
        private TutorialStage FindStage(string id)
        {
            for (int i = 0; i < Stages.Length; i++)
            {
                if (Stages[i].ID == id)
                {
                    return Stages[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The old highlight is removed before the new one is applied, so an object shared by both
        /// stages ends up highlighted.
        /// </summary>
        private void SetStage(TutorialStage stage)
        {
            if (m_CurrentStage != null)
            {
                SetHighlight(m_CurrentStage, false);
            }

            m_CurrentStage = stage;

            if (stage != null)
            {
                SetHighlight(stage, true);
            }
            else if (m_CurrentInfo != null)
            {
                // The tutorial is over: go on with the next one of the sequence.
                m_CurrentInfo.IsExecuting = false;
                m_CurrentInfo = null;
                ExecuteNextTutorial();
            }
        }

        /// <summary>
        /// Runs until a stage becomes current or the queue is empty. Items whose CanExecute is
        /// false are dropped without running. An item counts as started only if m_CurrentStage is
        /// set by the time Execute returns.
        /// </summary>
        private void ExecuteNextTutorial()
        {
            while (m_Sequence.Count > 0 && m_CurrentStage == null)
            {
                var info = m_Sequence.Dequeue();
                if (info.CanExecute)
                {
                    m_CurrentInfo = info;
                    info.Execute();
                    if (m_CurrentStage == null)
                    {
                        // No stage of this tutorial in the scene.
                        info.IsExecuting = false;
                        m_CurrentInfo = null;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the stage's popup and brings its source and destination above the other sprites.
        /// </summary>
        private static void SetHighlight(TutorialStage stage, bool active)
        {
            if (stage.Popup != null)
            {
                stage.Popup.SetActive(active);
            }
            SetHighlight(stage.Source, active);
            SetHighlight(stage.Destination, active);
        }

        /// <summary>
        /// Only a SpriteRenderer on the object itself is moved. Highlighting moves it to the
        /// drag-and-drop layer, and removing the highlight always sends it to the food-sprite
        /// layer, whatever layer it had before.
        /// </summary>
        private static void SetHighlight(GameObject target, bool active)
        {
            if (target == null)
            {
                return;
            }
            var renderer = target.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                renderer.sortingLayerName = active ? DragAndDropManager.SortingLayer : BaseOrder.SortingLayerFoodSprites;
            }
        }
    }
}
