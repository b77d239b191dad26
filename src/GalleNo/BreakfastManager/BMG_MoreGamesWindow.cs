using UnityEngine;

namespace GalleNo.BreakfastManager
{
    // The more games window: BMG_OpenMoreGames shows it and sets BMMenuBar.isMoreGamesWindowActive,
    // so the menu bar leaves Escape alone while it is open; closing it gives Escape back.
    public class BMG_MoreGamesWindow : MonoBehaviour
    {
        public void Close()
        {
            BMG_Sounds.Instance.PlaySingle(BMG_Sounds.Instance.exit);
            gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            BMMenuBar.isMoreGamesWindowActive = false;
        }
    }
}
