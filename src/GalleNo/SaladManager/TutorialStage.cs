/*
 * Inspector data for one tutorial step: its popup, source and destination objects, the expected
 * action, and a link to the next stage, which chains steps together.
 */
using System;
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class TutorialStage : MonoBehaviour
    {
        public bool WasExecuted;
        public string ID;

        public GameObject Popup;
        public GameObject Source;
        public GameObject Destination;
        public TutorialAction Action;
        public TutorialStage Next;
    }
}
