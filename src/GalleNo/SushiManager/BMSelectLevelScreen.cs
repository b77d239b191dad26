/*
 * Level select grid: each item is a button tagged with a level index, and the screen styles items
 * from BMUserCareer.levelInfo, showing the number and a star sprite for unlocked levels and a
 * locked, non-interactive look for the rest. A tap goes through the static PlayLevelID, which only
 * stores the choice; the screen's next Update writes it into BMUserCareer.currentLevel, records
 * this scene as the parent and opens the level info scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
	public class BMSelectLevelItem : MonoBehaviour
	{
		public Text levelNumber;
		public Image background;
		public Image stars;
		public Button button;

		private int id;

		public void SetLevelID(int levelID)
		{
			id = levelID;
			// The number shown is one-based, so ID 0 shows "1".
			levelNumber.text = ""+(levelID+1);
		}

		public void Play()
		{
			BMSelectLevelScreen.PlayLevelID(id);
		}
	}

	public class BMSelectLevelScreen : UIScreen
	{ 
        public Text titleText;

		public Sprite[] stars = new Sprite[4];

		public Sprite availableLevelBG;
		public Sprite unavailableLevelBG;

		public BMSelectLevelItem[] items;

		private static int playLevelID = 0; 

        private void Awake()
        {
			SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);

			UIScreen.ParentScene = BMScenesList.MainMenu;
		}

		public override void Start()
		{
			base.Start();
			UIScreen.CurrentScreen = this;

			titleText.text = BMLanguagePack.GetTranslatedString("TID_SELECT_LEVEL");

			BMSelectLevelItem item;
			for(int i=0; i<items.Length; i++)
			{
				item = items[i];
				item.SetLevelID(i);
				// Items beyond levelInfo keep their ID and label but are left unstyled.
				if(i >= 0 && i < BMUserCareer.levelInfo.Length)
				{
					if(BMUserCareer.levelInfo[i].available == true)
					{
						item.stars.gameObject.SetActive(true);
						item.levelNumber.gameObject.SetActive(true);
						item.background.sprite = availableLevelBG;
						item.button.interactable = true;

						int starCount = BMUserCareer.levelInfo[i].userStars;
						// userStars indexes the four sprites, covering 0 to 3 stars.
						item.stars.sprite = stars[starCount];
					}
					else
					{
						item.stars.gameObject.SetActive(false);
						item.levelNumber.gameObject.SetActive(false);
						item.background.sprite = unavailableLevelBG;
						item.button.interactable = false;
					}
				}
			}
		}

		void Update()
		{
			if(playLevelID > 0)
			{
				// The stored value is one-based, so tapping item 0 sets currentLevel to 1.
				BMUserCareer.currentLevel = playLevelID;
				UIScreen.ParentScene = SceneManager.GetActiveScene().name;
				SceneManager.LoadScene(BMScenesList.LevelInfo, LoadSceneMode.Single);
				playLevelID = 0;
			}
		}

		public static void PlayLevelID(int id)
		{
			BMSoundManager.PlaySound("menu1");
			// Stored plus one so that 0 means no pending choice; Update resets it after use.
			playLevelID = id+1;
		}
	
	}
}
