/*
 * Builds the level select grid. On load it adds the menu bar and sets MainMenu as ParentScene. In
 * Start it gives each item its index and shows it as playable or locked according to LevelManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GalleNo;

namespace GalleNo.SaladManager
{
    public class BMSelectLevelScreen : UIScreen
    {
        public Text titleText;

        public Sprite availableLevelBG;
        public Sprite unavailableLevelBG;

        public BMSelectLevelItem[] items;

        public Sprite[] stars = new Sprite[4];

		private void Awake()
		{
			SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
			ParentScene = BMScenesList.MainMenu;
		}

		public override void Start()
        {
            base.Start();

            CurrentScreen = this;

            titleText.text = BMLanguagePack.GetTranslatedString("TID_SELECT_LEVEL");

            // The item's position in the array is its level index, so item 0 is level 1.
            for (int i = 0; i < items.Length; i++)
            {
                BMSelectLevelItem item = items[i];

                item.SetLevelID(i);

                bool canPlayLevel = LevelManager.Instance.CanPlayLevel(i);
                item.stars.gameObject.SetActive(canPlayLevel);
                item.levelNumber.gameObject.SetActive(canPlayLevel);
                // Locked levels hide their number and stars and cannot be pressed.
                item.button.interactable = canPlayLevel;

                if (canPlayLevel)
                {
                    item.background.sprite = availableLevelBG;

                    int starsCount = LevelManager.Instance.GetLevelDescriptor(i).PlayerStarsCount;

                    // The sprite array is indexed by the number of stars earned, so it needs
                    // entries for counts 0 to 3.
                    item.stars.sprite = stars[starsCount];
                }
                else
                {
                    item.background.sprite = unavailableLevelBG;
                }
            }
        }
    }

}
