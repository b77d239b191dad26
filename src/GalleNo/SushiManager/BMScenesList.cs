/*
 * Holds the string keys that name each scene or screen of the game, so callers use one shared
 * field instead of repeating the literal. Every named key uses the same prefix.
 */
namespace GalleNo.SushiManager
{
	public static class BMScenesList
    {
        /// <summary>
        /// A distinct value for when no scene is meant; it differs from every named key below.
        /// </summary>
        public static readonly string EmptyScene    = string.Empty;
        
        public static readonly string Score         = "sm_score";
        public static readonly string Gameplay      = "sm_gameplay";
        public static readonly string MainMenu      = "sm_main_menu";
        public static readonly string MenuBar       = "sm_menu_bar";
        public static readonly string InfoPopup     = "sm_info_popup";
        public static readonly string Congratulations = "sm_congratulations";
        public static readonly string FoodUpgrade   = "sm_food_upgrade";
        public static readonly string Encyklopedia  = "sm_encyklopedia";
        public static readonly string Loading       = "sm_loading";
        public static readonly string LevelSelect   = "sm_level_select";
        public static readonly string Console       = "sm_console";
        public static readonly string YesNo         = "sm_yesno";
        public static readonly string LevelInfo     = "sm_level_info";
        
        /// <summary>
        /// Set apart from the screen keys above, but its value follows the same prefix pattern.
        /// </summary>
        public static readonly string Init          = "sm_init";
    }
}
