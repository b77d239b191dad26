/*
 * Registers the game chooser scene. Its builder makes the SelectBar screen and adds one button per
 * game, labelled with the game's name and wired to LoadGame with that game's init scene name.
 */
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
					Wire(chooser.transform, game[0], chooser, "LoadGame", game[1]).gameObject.AddComponent<Text>().text = game[0];
				}
			};
		}
	}
}
