/*
 * Click sets ParentScene to level select before loading the encyclopedia, so
 * EncyklopediaContentBuilder keeps its selected dish.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.SushiManager
{
    public class ScoreScreenGoToEncyklopedia : MonoBehaviour
    {
        public void Click()
        {
            UIScreen.ParentScene = BMScenesList.LevelSelect;
            SceneManager.LoadScene(BMScenesList.Encyklopedia, LoadSceneMode.Single);
        }
    }
}
