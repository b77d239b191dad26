using System;
using System.Collections.Generic;
using GalleNo.Dispatcher;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		static partial void AddStart(Dictionary<string, Action> table)
		{
			table[DispLevels.SelectBar] = () =>
			{
				DispLevels chooser = Screen<DispLevels>("SelectBar");
				foreach (string[] game in new[] { new[] { "Burger Manager", "bm_init" }, new[] { "Breakfast", "br_init" }, new[] { "Sushi Manager", "sm_init" }, new[] { "Pizza Manager", "pm_init" }, new[] { "Salad Manager", "sl_init" } })
				{
					GameObject button = new GameObject(game[0]);
					button.transform.SetParent(chooser.transform);
					button.AddComponent<Text>().text = game[0];
					string initScene = game[1];
					button.AddComponent<Button>().onClick.AddListener(() => chooser.LoadGame(initScene));
				}
			};
		}
	}
}
