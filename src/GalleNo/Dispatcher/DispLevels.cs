using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.Dispatcher
{
	// The chooser: each game's button loads that game's init scene.
	public class DispLevels : MonoBehaviour
	{
		public static string SelectBar = "SelectBar";

		public void LoadGame(string initScene)
		{
			SceneManager.LoadScene(initScene);
		}
	}
}
