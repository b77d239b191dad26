/*
 * Level select screen. Start sets up each level button from BMUserCareer.levelInfo, showing stars
 * and enabling only available levels. A button press is stored in a static field and handled in
 * this screen's next Update, which sets the current level and loads the level info scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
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
            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.MenuBar, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            UIScreen.ParentScene = BMScenesList.MainMenu;
        }
        public override void Start()
        {
            base.Start();
            UIScreen.CurrentScreen = this;
            titleText.text = BMLanguagePack.GetTranslatedString("TID_SELECT_LEVEL", "default");

            for (int i = 0; i < items.Length; ++i)
            {
                BMSelectLevelItem item = items[i];
                item.SetLevelID(i);
                // Buttons beyond the length of levelInfo keep their prefab look.
                if (i >= 0 && i < BMUserCareer.levelInfo.Length)
                {
                    if (BMUserCareer.levelInfo[i].available)
                    {
                        item.stars.gameObject.SetActive(true);
                        item.levelNumber.gameObject.SetActive(true);
                        item.background.sprite = availableLevelBG;
                        item.button.interactable = true;
                        // userStars, from 0 to 3, picks one of the four star sprites.
                        int velue = BMUserCareer.levelInfo[i].userStars;
                        item.stars.sprite = stars[velue];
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
            // playLevelID holds the index plus one, so 0 means no request; level 0 is stored as 1
            // and still passes this test. BMUserCareer.currentLevel receives that one-based value.
            if (playLevelID > 0)
            {
                BMUserCareer.currentLevel = playLevelID;
                // The active scene is recorded as the parent scene before level info loads.
                UIScreen.ParentScene = SceneManager.GetActiveScene().name;
                SceneManager.LoadScene(BMScenesList.LevelInfo);

                playLevelID = 0;
            }
        }
        static int playLevelID = 0;
        public static void PlayLevelID(int id)
        {
            BMSoundManager.PlaySound("menu1");
            playLevelID = id + 1;
        }
    }
}
