/*
 * Drives a Burger level through the same input a player gives, while waiting on the game's own
 * clock. The level is set before the loading scene opens. Pointer presses, moves and releases are
 * aimed at named kitchen objects, and each is given its own frame. Time-limited waits cover the
 * arrival of a customer and the readiness of cooked food. These drags chain into whole orders, and
 * a customer is paired with its money place by list position so a test can tap it.
 */
using System.Linq;
using Example;
using GalleNo.BurgerManager;
using UnityEngine;
using Xunit;

// A level of bm_gameplay played the way a player does: drags between the kitchen's places, taps on the cash.
public abstract class BurgerPlayTest : BurgerTest
{
	protected static void SkipTutorials()
	{
		// Clears every tutorial flag before a level starts.
		for (int i = 0; i < BMTutorial.available.Length; i++)
		{
			BMTutorial.available[i] = false;
		}
	}

	protected static void PlayLevel(int level)
	{
		// The level number must be in place before Loading opens. Gameplay then has up to 5
		// seconds to become the active scene.
		BMUserCareer.currentLevel = level;
		Open(BMScenesList.Loading);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Gameplay, 5f));
		Wait();
	}

	protected static void Drag(string from, Vector3 to)
	{
		// Each pointer event is followed by its own Step, so the press, the move and the release
		// reach the game in separate frames.
		UnityHost.PointerDown(Player.Find(from).transform.position);
		UnityHost.Step();
		UnityHost.PointerMove(to);
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Step();
	}

	protected static void Drag(string from, string to)
	{
		Drag(from, Player.Find(to).transform.position);
	}

	protected static void TapAt(Vector3 position)
	{
		UnityHost.PointerDown(position);
		UnityHost.Step();
		UnityHost.PointerUp();
		UnityHost.Step();
	}

	protected static BMCustomer WaitingCustomer()
	{
		// A customer counts as waiting only while its BoxCollider2D is enabled. When no customer
		// has one enabled, null comes back.
		return Object.FindObjectsOfType<BMCustomer>().FirstOrDefault(c => c.GetComponent<BoxCollider2D>().enabled);
	}

	protected static BMCustomer NextCustomer()
	{
		// Polls for up to 30 seconds, then looks the customer up again.
		Assert.True(UnityHost.RunUntil(() => WaitingCustomer() != null, 30f));
		return WaitingCustomer();
	}

	protected static GameObject Held(string place)
	{
		// Null when the place holds nothing.
		return Player.Find(place).GetComponent<BMPlaceStore>().GetContainer();
	}

	// Roll on the plate, beef fried in the pan and put on the roll.
	protected static void MakeBurger()
	{
		Drag("Roll", "BurgerPlate1");
		Drag("Beef", "FryingPan1");
		// The beef leaves the pan only once its food reaches state 1, which must happen within 10
		// seconds.
		Assert.True(UnityHost.RunUntil(() => Held("FryingPan1") != null && Held("FryingPan1").GetComponent<BMFoodContainer>().state == 1, 10f));
		Drag("FryingPan1", "BurgerPlate1");
	}

	protected static void Serve(BMCustomer customer)
	{
		// ToArray fixes the non-null orders before any drag runs. orderID 1 is made as a burger,
		// and any other id is taken as juice that must be ready within 5 seconds.
		foreach (GameObject order in customer.placeStore.orders.Where(o => o != null).ToArray())
		{
			if (order.GetComponent<BMFoodContainer>().orderID == 1)
			{
				MakeBurger();
				Drag("BurgerPlate1", customer.transform.position);
			}
			else
			{
				Assert.True(UnityHost.RunUntil(() => Held("Juice") != null && Held("Juice").GetComponent<BMFoodContainer>().state == 1, 5f));
				Drag("Juice", customer.transform.position);
			}
		}
	}

	protected static BMPlaceStore CashOf(BMCustomer customer)
	{
		BMCustomerManager manager = Find<BMCustomerManager>();
		// The money place shares the customer's index in the manager's list. A customer missing
		// from that list gives index -1, and the lookup fails.
		return manager.moneyPlace[System.Array.IndexOf(manager.GetCustomerList(), customer)];
	}
}
