using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.Dispatcher
{
	// The object of the first scene: the games run together, and the player picks one.
	public class DispInit : MonoBehaviour
	{
		public static bool IsAmalgamation;

		void Start()
		{
			IsAmalgamation = true;
			SceneManager.LoadScene(DispLevels.SelectBar);
		}
	}
}
