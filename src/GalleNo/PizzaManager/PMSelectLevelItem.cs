/*
 * One level button: SetLevelID keeps the zero-based id and shows it one-based, and Play passes the
 * id to PMSelectLevelScreen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.PizzaManager
{
	public class PMSelectLevelItem : MonoBehaviour
	{
		public Text		levelNumber;
		public Image	background;
		public Image	stars;
		public Button   button;
		
		private int		id;
		
		public void SetLevelID (int levelID)
		{
			id = levelID;
			levelNumber.text = "" + (levelID+1);
		}
		
		public void Play ()
		{
			PMSelectLevelScreen.PlayLevelID(id);
		}
	}
}
