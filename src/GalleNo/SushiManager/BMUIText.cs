/*
 * Empty UIText subclass that requires a Text component on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo;
using GalleNo.Dispatcher;

namespace GalleNo.SushiManager
{
    [RequireComponent(typeof(UnityEngine.UI.Text))]
	public class BMUIText : UIText 
	{
	}
}
