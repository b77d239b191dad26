/*
 * Fills a UI Text with a translated string on start, retrying every 0.1 seconds until the language
 * pack is loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo;

namespace GalleNo.BreakfastManager
{
	[RequireComponent(typeof(Text))]
	public class BMLangText : MonoBehaviour
	{
		public bool enterAtEnd = false;

		public string stringID;
		
		private Text text;

		// Use this for initialization
		void Start () {

			if(stringID != null && stringID != string.Empty) {
				text = gameObject.GetComponent<Text>();
			
				SetText();
			}
			
		}

		private void SetText()
		{
			if(BMLanguagePack.IsLanguageLoaded()) {
				string str = BMLanguagePack.GetTranslatedString(stringID, "default");
				text.text = enterAtEnd ? EnterAtEnd(str) : str;
			} else {
				Invoke("SetText", 0.1f);
			}
		}
		
		private string EnterAtEnd(string value)
		{
			int lastIndex = value.LastIndexOf('\n');
			// Adds a newline unless the string already ends with one. An empty string gives -1 on
			// both sides and is returned unchanged.
			if(lastIndex != (value.Length - 1)) {
				return value + '\n';
			} else {
				return value;
			}
		}
	}
}
