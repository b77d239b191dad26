/*
 * Gathers the scene names used across the game into one static class as read-only string
 * constants, so every caller that loads or checks a scene refers to one shared value.
 */
using System;
using UnityEngine;

namespace GalleNo.BurgerManager
{
	public static class BMScenesList
	{
		/// <summary>
		/// EmptyScene is an empty string, unlike the other fields, which each hold a named scene.
		/// </summary>
		public static readonly string EmptyScene 		= String.Empty;
		public static readonly string Score 			= "bm_score";
		public static readonly string Gameplay 			= "bm_gameplay";
		public static readonly string MainMenu 			= "bm_main_menu";
		public static readonly string MenuBar 			= "bm_menu_bar";
		public static readonly string InfoPopup 		= "bm_info_popup";
		public static readonly string Congratulations 	= "bm_congratulations";
		public static readonly string FoodUpgrade 		= "bm_food_upgrade";
		public static readonly string Decoration 		= "bm_decoration";
		public static readonly string Loading 			= "bm_loading";
		public static readonly string LevelSelect 		= "bm_level_select";
		public static readonly string Console 			= "bm_console";
		public static readonly string YesNo 			= "bm_yesno";
		public static readonly string LevelInfo 		= "bm_level_info";
		public static readonly string Init 				= "bm_init";
	}
}
