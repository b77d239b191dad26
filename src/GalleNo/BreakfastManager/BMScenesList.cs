/*
 * Holds the scene names used by the breakfast game as read-only static strings, one field per
 * screen. Callers refer to a field instead of repeating the text of a scene name.
 */
namespace GalleNo.BreakfastManager
{
	public static class BMScenesList
	{
		public static readonly string EmptyScene = string.Empty;
		/// <summary>
		/// These are static readonly rather than const, so other code reads the value at run time
		/// and does not copy it in when compiled.
		/// </summary>
		public static readonly string Score = "br_score";
		public static readonly string Gameplay = "br_gameplay";
		public static readonly string MainMenu = "br_main_menu";
		public static readonly string MenuBar = "br_menu_bar";
		public static readonly string InfoPopup = "br_info_popup";
		public static readonly string Congratulations = "br_congratulations";
		public static readonly string FoodUpgrade = "br_food_upgrade";
		public static readonly string Decoration = "br_decoration";
		public static readonly string Loading = "br_loading";
		public static readonly string LevelSelect = "br_level_select";
		public static readonly string Console = "br_console";
		public static readonly string YesNo = "br_yesno";
		public static readonly string LevelInfo = "br_level_info";
		public static readonly string Init = "br_init";
	}
}
