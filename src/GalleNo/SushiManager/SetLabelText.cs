/*
 * Fills the sibling Text with the translation of stringID; the component is cached in Awake and
 * the text is written in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    public class SetLabelText : MonoBehaviour
    {
        public string stringID;

        private Text label;

        private void Awake()
        {
            label = GetComponent<Text>();
        }

        // Use this for initialization
        void Start()
        {
            label.text = BMLanguagePack.GetTranslatedString(stringID);
        }
    }
}
