/*
 * A Text-bound UIText variant with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
	[RequireComponent(typeof(Text))]
	public class BMUIText : UIText
	{
	}
}
