/*
 * Level selection screen. Awake loads the menu bar and sets the main menu as the parent scene.
 * Start marks each item either as available, with a star sprite for its earned stars, or as locked
 * and non-interactive. Item clicks only store a pending id, which the next Update acts on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
	public class PMSelectLevelScreen : UIScreen
	{
		/// <summary>
		/// Holds id + 1, so 0 means nothing is pending. For example, the first item stores 1, which
		/// Update writes to PMUserCareer.currentLevel.
		/// </summary>
		private static int 			playLevelID;
		
		public Text					titleText;
		public PMSelectLevelItem[]	items;
		public Sprite				availableLevelBG;
		public Sprite				unavailableLevelBG;
		public Sprite[]				stars = new Sprite[4];

        private void Awake()
        {
            SceneManager.LoadScene(PMScenesList.MenuBar, LoadSceneMode.Additive);
            UIScreen.ParentScene = PMScenesList.MainMenu;
        }

        override public void Start()
		{
			base.Start();

			UIScreen.CurrentScreen = this;
			
			titleText.text = PMLanguagePack.GetTranslatedString ("TID_SELECT_LEVEL");

			for (int i = 0; i < items.Length; i++)
			{
				PMSelectLevelItem item = items[i];
				item.SetLevelID(i);
				
				// Items beyond levelInfo keep their editor state.
				if (i >= 0 && i < PMUserCareer.levelInfo.Length)
				{
					if (PMUserCareer.levelInfo[i].available)
					{
						item.stars.gameObject.SetActive(true);
						item.levelNumber.gameObject.SetActive(true);
						item.background.sprite = availableLevelBG;
                        item.button.interactable = true;
						
						// userStars, from 0 to 3, picks one of the four sprites.
						int sprInd = PMUserCareer.levelInfo[i].userStars;
						item.stars.sprite = stars[sprInd];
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
		
		private void Update()
		{
			if (playLevelID > 0)
			{
                PMUserCareer.currentLevel = playLevelID;

                UIScreen.ParentScene = SceneManager.GetActiveScene().name;

                SceneManager.LoadScene(PMScenesList.LevelInfo, LoadSceneMode.Single);

				playLevelID = 0;
			}
		}
		
		public static void PlayLevelID (int id)
		{
			PMSoundManager.PlaySound("menu1");
			playLevelID = id+1;
		}
	}
}
