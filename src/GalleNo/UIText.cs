using UnityEngine;
using UnityEngine.UI;

namespace GalleNo
{
	// A label that translates itself: the text the scene gives it is the string id, looked up in
	// the language pack of the label's game.
	[RequireComponent(typeof(Text))]
	public class UIText : MonoBehaviour
	{
		void Start()
		{
			Text label = GetComponent<Text>();
			label.text = Translate(label.text);
		}

		private string Translate(string stringID)
		{
			switch (GetType().Namespace)
			{
				case "GalleNo.BurgerManager":
					return GalleNo.BurgerManager.BMLanguagePack.GetTranslatedString(stringID);
				case "GalleNo.PizzaManager":
					return GalleNo.PizzaManager.PMLanguagePack.GetTranslatedString(stringID);
				default:
					return global::BMLanguagePack.GetTranslatedString(stringID);
			}
		}
	}
}
