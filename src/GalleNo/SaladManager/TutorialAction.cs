/*
 * The player actions a tutorial stage can wait for; HandleGameplayAction advances only on an exact
 * match.
 */
namespace GalleNo.SaladManager
{
	public enum TutorialAction
	{
		Click,
		DragAndDrop,
		GiveCustomer,
		Cooloff,
	}
}
