/*
 * Collects the game's scene names as static read-only strings, so code that loads or checks scenes
 * refers to a field instead of repeating the text. The values are set when the type initializes
 * and are never reassigned.
 */
namespace GalleNo.PizzaManager
{
	public static class PMScenesList
	{
		public static readonly string EmptyScene = string.Empty;
		public static readonly string Score = "pm_score";
		public static readonly string Gameplay = "pm_gameplay";
		public static readonly string MainMenu = "pm_main_menu";
		public static readonly string MenuBar = "pm_menu_bar";
		public static readonly string InfoPopup = "pm_info_popup";
		public static readonly string Congratulations = "pm_congratulations";
		public static readonly string FoodUpgrade = "pm_food_upgrade";
		public static readonly string Decoration = "pm_decoration";
		public static readonly string Loading = "pm_loading";
		public static readonly string LevelSelect = "pm_level_select";
		public static readonly string Console = "pm_console";
		public static readonly string YesNo = "pm_yesno";
		public static readonly string LevelInfo = "pm_level_info";
		public static readonly string Init = "pm_init";
	}
}
