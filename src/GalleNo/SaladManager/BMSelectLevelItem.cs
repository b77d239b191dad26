/*
 * Drives one button in the level grid. It stores a zero-based level index and shows it one-based.
 * On press it selects that level, stores the active scene as ParentScene and loads the level info
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GalleNo;

namespace GalleNo.SaladManager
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

            levelNumber.text = string.Empty + (levelID + 1);
        }

        public void Play()
        {
            LevelManager.Instance.PlayLevel(id);
            UIScreen.ParentScene = SceneManager.GetActiveScene().name;

            SceneManager.LoadScene(BMScenesList.LevelInfo, LoadSceneMode.Single);
        }
    }

}
