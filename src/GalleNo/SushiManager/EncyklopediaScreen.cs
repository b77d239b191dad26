/*
 * Screen that only marks itself current on Start, without calling base.Start.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
	public class EncyklopediaScreen : UIScreen 
	{		
		public override void Start()
		{
			UIScreen.CurrentScreen = this;
        }
	}
}
