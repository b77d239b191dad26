/*
 * Sets up one start-up object that lives across scene loads. On Start it reads XML resources into
 * the ingredient, equipment, level, decoration and career managers, then loads the saved career.
 * It then picks a language index from the system language and builds the language pack from the
 * game texts resource. Quit saves the career before closing the application.
 */
using System.IO;
using System.Xml;
using UnityEngine;

namespace GalleNo.SaladManager
{
	/// <summary>
	/// Salad Manager's start-up object: loads the game data, the saved career and the texts.
	/// The managers beside it on its game object are kept for the whole game.
	/// </summary>
	public class ApplicationData : MonoBehaviour
	{
		private static ApplicationData instance;

		private int lang;

		private void Awake()
		{
			// A second copy destroys the older copy's whole game object, so the newest one
			// survives scene loads.
			if (instance != null && instance != this)
			{
				Destroy(instance.gameObject);
			}
			instance = this;
			DontDestroyOnLoad(gameObject);
		}

		private void Start()
		{
			var ingredients = LoadXml("sl_ingredients");
			VegetableSaladIngredientManager.Instance.LoadDescriptorsFromXml(ingredients["VegetableSalad"]);
			FruitSaladIngredientManager.Instance.LoadDescriptorsFromXml(ingredients["FruitSalad"]);
			YoghurtIngredientManager.Instance.LoadDescriptorsFromXml(ingredients["Yoghurt"]);
			EquipmentUpgradeManager.Instance.LoadDescriptorsFromXml(LoadXml("sl_equipment"));
			LevelManager.Instance.LoadLevelOrdersFromXml(LoadXml("sl_levels"), LoadXml("sl_levelStats"));
			DecorationUpgradeManager.Instance.LoadFromXml(LoadXml("sl_decorations"));
			UserCareer.Instance.LoadParamsFromXml(LoadXml("sl_params")["Customer"]);

			UserCareer.Instance.Load();

			// Setting language
			string l = Application.systemLanguage.ToString();
			// Languages not listed here leave lang at its default of 0.
			if (l == "German")
			{
				lang = 1;
			}
			else if (l == "French")
			{
				lang = 4;
			}
			else if (l == "Italian")
			{
				lang = 3;
			}
			else if (l == "Spanish")
			{
				lang = 2;
			}
			else if (l == "Portuguese")
			{
				lang = 5;
			}
			Debug.Log("Language: " + lang + "  " + l);

			TextAsset t = Resources.Load("sl_gameTexts") as TextAsset;
			BMLanguagePack.Create(new MemoryStream(t.bytes), lang);
		}

		private static XmlElement LoadXml(string name)
		{
			TextAsset t = Resources.Load(name) as TextAsset;
			XmlDocument doc = new XmlDocument();
			// A null resolver stops external DTDs or entities from being fetched while parsing.
			doc.XmlResolver = null;
			doc.LoadXml(t.text);
			return doc.DocumentElement;
		}

		public static void Quit()
		{
			UserCareer.Instance.Save();
			Application.Quit();
		}
	}
}
