// Stands in for the in-app store component (IApiManager) that the games' scenes hold and
// DisableAds finds: it answers unpaid and no purchase succeeds. Only a test's own call marks
// the no-ads product bought (noAdsBought), as a purchase made in the store would;
// an engine reset makes it unpaid again.
using UnityEngine;

public class IApiManager : MonoBehaviour
{
	public static bool noAdsBought;

	static IApiManager()
	{
		UnityHost.ResetHook += () => noAdsBought = false;
	}

	public bool CheckIfNoAdsBought()
	{
		return noAdsBought;
	}

	public void BuyNonConsumable()
	{
		Debug.Log("BuyNonConsumable: purchase failed, the store is not available");
	}
}
