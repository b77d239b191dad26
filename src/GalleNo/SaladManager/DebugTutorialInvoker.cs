using UnityEngine;

namespace GalleNo.SaladManager
{
	/// <summary>
	/// Provides a public call to invoke tutorials from the level menu
	/// </summary>
	public class DebugTutorialInvoker : MonoBehaviour
	{
		/// <summary>
		/// The id is passed unchanged to the tutorial system, so it must match a registered
		/// tutorial id.
		/// </summary>
		public void StartTutorial(string id)
		{
			TutorialSystem.Instance.InvokeTutorial(id);
		}
	}
}
