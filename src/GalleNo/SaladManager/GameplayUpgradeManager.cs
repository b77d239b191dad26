using UnityEngine;

namespace GalleNo.SaladManager
{
    /// <summary>
    /// Gameplay upgrade manager
    /// </summary>
    public class GameplayUpgradeManager : MonoBehaviour
    {
        /// <summary>
        /// Unity still calls this once before the first Update.
        /// </summary>
        private void Start()
        {

        }
    }
}
