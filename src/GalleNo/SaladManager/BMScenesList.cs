/*
 * Keeps the salad game's scene names as static read-only strings, so code can refer to a scene
 * through a field instead of a literal; every name except EmptyScene starts with the sl_ prefix.
 */
using System;
using UnityEngine;

namespace GalleNo.SaladManager
{
	public static class BMScenesList
	{
		/// <summary>
		/// Unlike the other fields, EmptyScene holds String.Empty and so names no scene.
		/// </summary>
		public static readonly string EmptyScene 		= String.Empty;
		public static readonly string Score 			= "sl_score";
		public static readonly string Gameplay 			= "sl_gameplay";
		public static readonly string MainMenu 			= "sl_main_menu";
		public static readonly string MenuBar 			= "sl_menu_bar";
		public static readonly string InfoPopup 		= "sl_info_popup";
		public static readonly string Congratulations 	= "sl_congratulations";
		public static readonly string FoodUpgrade 		= "sl_food_upgrade";
		public static readonly string Decoration 		= "sl_decoration";
		public static readonly string Loading 			= "sl_loading";
		public static readonly string LevelSelect 		= "sl_level_select";
		public static readonly string Console 			= "sl_console";
		public static readonly string YesNo 			= "sl_yesno";
		public static readonly string LevelInfo 		= "sl_level_info";
		public static readonly string Init 				= "sl_init";
	}
}
