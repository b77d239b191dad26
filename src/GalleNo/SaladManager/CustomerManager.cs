/*
 * Runs a level's customer flow as a scene-wide singleton. PlayLevel copies the current level's
 * customer descriptors into a queue: it shuffles them in normal play and reverses them in
 * tutorials. FixedUpdate then advances a spawn timer that seats the last queued descriptor at a
 * free seat, and customers hand their seat back through CustomerLeftPlace. ClientPlaces,
 * MoneyPlaces and the cached money sites are matched by index, so they must line up. Start caches
 * the money sites and PlayLevel creates the queue and seat array, so both must run before
 * FixedUpdate ticks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.SaladManager
{
	/// <summary>
	/// Manages the customers of the game.
	/// </summary>
	public class CustomerManager : MonoBehaviour
	{
		#region Inspector fields

		[Header("Prefabs")]
		public GameObject YoghurtOrderPrefab;
		public GameObject FruitSaladOrderPrefab;
		public GameObject VegetableSaladOrderPrefab;
		public GameObject OrderPlatePrefab;
		public GameObject TimerPrefab;
		public GameObject MoneyWithTipPrefab;
		public GameObject MoneyWithoutTipPrefab;
		/// <summary>
		/// One of these is picked at random for each seated customer, so the array needs at least
		/// one entry.
		/// </summary>
		public GameObject[] CustomerPrefabs;
		public GameObject GameplayCanvas;

		/// <summary>
		/// Incremented once per successful CallCustomer and never reset within this class.
		/// </summary>
		public int CustomersCalled;

		// Particle effect to play when a new item is added to the client
		public GameObject NewItemEffectParticle;

		/// <summary>
		/// Set by ForceCallCustomer. The next FixedUpdate tick that has queued customers and a free
		/// seat calls one regardless of the timer, then clears the flag.
		/// </summary>
		bool m_ForceCallCustomer;

		/// <summary>
		/// Customers still waiting to be called. CallNextCustomer takes from the end and removes an
		/// entry only after it has been seated.
		/// </summary>
		List<LevelCustomerDescriptor> m_CustomerDescriptors;

		/// <summary>
		/// Keeps track of the original customer descriptor
		/// </summary>
		LevelCustomerDescriptor[] m_OriginalCustomerDescriptors;

		LevelDescriptor m_LevelDescriptor;

		[Header("Places")]
		public GameObject[] ClientPlaces;
		public GameObject[] MoneyPlaces;
		/// <summary>
		/// In tutorials, element 1 of StartPlace and of EndPlace is always used, so each needs at
		/// least two entries then.
		/// </summary>
		public GameObject[] StartPlace;
		public GameObject[] EndPlace;

		/// <summary>
		/// One slot per seat, where null means the seat has no customer. It is sized to
		/// ClientPlaces in PlayLevel.
		/// </summary>
		Customer[] m_Customers;

		/// <summary>
		/// The MoneyPlaceConstructionSite of each MoneyPlaces entry, cached in Start at the same
		/// index.
		/// </summary>
		MoneyPlaceConstructionSite[] m_MoneyPlaces;

		/// <summary>
		/// Seconds between customer calls, taken from the level descriptor.
		/// </summary>
		float m_CreateDelay;
		/// <summary>
		/// Spawn timer in seconds, counting up toward m_CreateDelay.
		/// </summary>
		float m_CreateTime;

		[Header("Core")]
		public int SortingLayer;

		[Header("Audio Management")]
		public AudioSource[] MaleVoiceHappy;
		public AudioSource[] MaleVoiceAngry;
		public AudioSource[] FemaleVoiceHappy;
		public AudioSource[] FemaleVoiceAngry;

		#endregion

		/// <summary>
		/// Caps the random picks in PlayRandomVoice, so it gives up instead of looping when every
		/// clip is busy.
		/// </summary>
		const int MAX_NUM_TRIES = 10;

		#region Public methods

		/// <summary>
		/// Assigned in Awake, so the most recently awakened manager wins.
		/// </summary>
		public static CustomerManager Instance { get; private set; }

		/// <summary>
		/// Chooses the prefab by tip alone: any tip above zero gives the tip variant, and zero or
		/// less gives the plain one. The copy is created at the scene root.
		/// </summary>
		public GameObject CreateMoney(int money, int tip)
		{
			if(tip > 0)
			{
				return Instantiate(MoneyWithTipPrefab);
			}
			else
			{
				return Instantiate(MoneyWithoutTipPrefab);
			}
		}

		/// <summary>
		/// GetPrefab resolves the prefab first, then the matching order class builds from it. The
		/// descriptor's runtime type must match its OrderType, or the cast throws. Unknown types
		/// throw NotImplementedException.
		/// </summary>
		public GameObject CreateOrderPrototype(BaseOrderDescriptor descriptor)
		{
			GameObject prefab = GetPrefab(descriptor.OrderType);
			switch(descriptor.OrderType)
			{
				case OrderType.FruitSalad:
					return FruitSaladOrder.Create(prefab, SortingLayer, (FruitSaladOrderDescriptor) descriptor, true);

				case OrderType.VegetableSalad:
					return VegetableSaladOrder.Create(prefab, SortingLayer, (VegetableSaladOrderDescriptor) descriptor, true);

				case OrderType.Yoghurt:
					return YoghurtOrder.Create(prefab, SortingLayer, (YoghurtOrderDescriptor) descriptor, true);

				default:
					throw new System.NotImplementedException();
			}
		}

		GameObject GetPrefab(OrderType orderType)
		{
			switch(orderType)
			{
				case OrderType.FruitSalad:
					return FruitSaladOrderPrefab;

				case OrderType.VegetableSalad:
					return VegetableSaladOrderPrefab;

				case OrderType.Yoghurt:
					return YoghurtOrderPrefab;

				default:
					throw new System.NotImplementedException();
			}
		}

		/// <summary>
		/// The timer starts two seconds short of the delay, so the first customer arrives about two
		/// seconds after a seat is free. For example, a 10 s delay starts the timer at 8 s.
		/// </summary>
		public void PlayLevel()
		{
			LevelDescriptor descriptor = LevelManager.Instance.CurrentLevel;
			UserCareer.Instance.UpdateWaitingTime();
			UserCareer.Instance.UpdateTipAmount();

			m_LevelDescriptor = descriptor;

			InitializeCustomers(descriptor.Customers);

			m_CreateDelay = descriptor.CustomerDelay;
			m_CreateTime = m_CreateDelay - 2.0f;
			m_Customers = new Customer[ClientPlaces.Length];

			UserCareer.Instance.UpdateWaitingTime();
			UserCareer.Instance.UpdateTipAmount();

			// Initialize the gameplay manager's properties
			GameplayManager.Instance.InitializeCustomers(m_CustomerDescriptors.Count);
		}

		/// <summary>
		/// Keeps an unshuffled snapshot for IsOrderCompatible, then orders the queue. Because
		/// CallNextCustomer takes from the end, reversing the list in tutorials seats customers in
		/// their original array order.
		/// </summary>
		void InitializeCustomers(LevelCustomerDescriptor[] customers)
		{
			// Add the customers to the list and make a copy
			// of the customers' list
			m_CustomerDescriptors = new List<LevelCustomerDescriptor>(customers.Length);
			for(int i = 0; i < customers.Length; ++i)
			{
				LevelCustomerDescriptor current = customers[i];
				m_CustomerDescriptors.Add(current);
			}

			// Copy the original customer descriptors
			m_OriginalCustomerDescriptors = m_CustomerDescriptors.ToArray();

			// Randomize the customers order
			if (TutorialSystem.Instance.IsTutorialActive)
			{
				// During tutorials don't randomize the customers since there
				// are certain triggers that need to be respected.
				m_CustomerDescriptors.Reverse();
			}
			else
			{
                int customersCount = m_CustomerDescriptors.Count;
                // The do-while below ends only when it draws an index different from first, which
                // requires at least two customers.
                if (customersCount > 1)
                {
                    // Randomize the calling order
					const int RANDOMIZE_MULTIPLIER = 3;
                    // Makes three random swaps per customer, each between two distinct positions.
                    // For example, four customers get twelve swaps.
                    for (int i = 0; i < customersCount * RANDOMIZE_MULTIPLIER; ++i)
                    {
                        int first = UnityEngine.Random.Range(0, customersCount);
                        int second = first;
                        do
                        {
                            second = UnityEngine.Random.Range(0, customersCount);
                        } while (second == first);

                        LevelCustomerDescriptor temp = m_CustomerDescriptors[first];
                        m_CustomerDescriptors[first] = m_CustomerDescriptors[second];
                        m_CustomerDescriptors[second] = temp;
                    }
                }
			}
		}

		/// <summary>
		/// A seat counts as free only when nobody sits there and its money has been collected, so
		/// uncollected money blocks the next customer.
		/// </summary>
		bool IsCustomerPlaceFree(int index)
		{
			return m_Customers[index] == null && m_MoneyPlaces[index].IsEmpty;
		}

		/// <summary>
		/// Tutorials use only seat 2 and fail if it is taken. Otherwise the method gathers every
		/// free seat and picks one uniformly. On failure the outputs are -1 and null.
		/// </summary>
		bool FindFreeCustomerPlace(out GameObject customerPlace, out GameObject moneyPlace, out int index)
		{
			if (TutorialSystem.Instance.IsTutorialActive)
			{
				index = 2;
				if (IsCustomerPlaceFree(index))
				{
					customerPlace = ClientPlaces[index];
					moneyPlace = MoneyPlaces[index];
					return true;
				}
			}
			else
			{
				List<int> freeSlots = new List<int>(ClientPlaces.Length);

				// Scan the places
				for (int i = 0; i < ClientPlaces.Length; ++i)
				{
					if (IsCustomerPlaceFree(i))
					{
						freeSlots.Add(i);
					}
				}

				// If there are free customer slots
				if (freeSlots.Count > 0)
				{
					// Pick one randomly
					int slotIndex = UnityEngine.Random.Range(0, freeSlots.Count);
					index = freeSlots[slotIndex];
					customerPlace = ClientPlaces[index];
					moneyPlace = MoneyPlaces[index];
					return true;
				}
			}

			index = -1;
			customerPlace = null;
			moneyPlace = null;
			return false;
		}

		Customer CreateRandomCustomer()
		{
			// The chosen prefab must carry a Customer component, or the method returns null.
			GameObject prefab = CustomerPrefabs[UnityEngine.Random.Range(0, CustomerPrefabs.Length)];
			GameObject customerGameObject = Instantiate(prefab);
			Customer customer = customerGameObject.GetComponent<Customer>();
			return customer;
		}

		GameObject ChooseStartPlace()
		{
			if (TutorialSystem.Instance.IsTutorialActive)
			{
				// Tutorials always use the second start point, so the scripted paths repeat.
				return StartPlace[1];
			}
			else
			{
				return StartPlace[UnityEngine.Random.Range(0, StartPlace.Length)];
			}
		}

		GameObject ChooseEndPlace()
		{
			if (TutorialSystem.Instance.IsTutorialActive)
			{
				return EndPlace[1];
			}
			else
			{
				return EndPlace[UnityEngine.Random.Range(0, EndPlace.Length)];
			}
		}

		// Calls the specified customer if possible
		public bool CallCustomer(LevelCustomerDescriptor descriptor)
		{
			GameObject customerPlace;
			GameObject moneyPlace;
			int index;

			// Look for a free place
			if (FindFreeCustomerPlace(out customerPlace, out moneyPlace, out index))
			{
				// Pick a random start and end place
				GameObject startPlace = ChooseStartPlace();
				GameObject endPlace = ChooseEndPlace();

				// Create the new random customer
				Customer customer = CreateRandomCustomer();

				// Initialialize the customer
				customer.Initialize(startPlace, endPlace, moneyPlace, customerPlace, descriptor, index);
				// Recording the customer marks the seat taken until CustomerLeftPlace clears it.
				m_Customers[index] = customer;

				// Increment the number of customers called
				CustomersCalled++;

				// Return
				return true;
			}

			return false;
		}

		/// <summary>
		/// The descriptor leaves the queue only when it was seated, so a failed attempt keeps it
		/// queued for the next call. An empty queue does nothing.
		/// </summary>
		public void CallNextCustomer()
		{
			// If there are customers to be called
			if(m_CustomerDescriptors.Count > 0)
			{
				// Call the last one
				int index = m_CustomerDescriptors.Count - 1;
				LevelCustomerDescriptor descriptor = m_CustomerDescriptors[index];
				if (CallCustomer(descriptor))
				{
					m_CustomerDescriptors.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// True when any seat passes IsCustomerPlaceFree. It does not check whether any descriptors
		/// are still queued.
		/// </summary>
		public bool CanCallCustomer()
		{
			for (int i = 0; i < ClientPlaces.Length; ++i)
			{
				if (IsCustomerPlaceFree(i))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Calls TakeMoney on every money place. It looks each component up again rather than
		/// reading the m_MoneyPlaces cache.
		/// </summary>
		public void AcquireMoneyFromTable()
		{
			for(int i = 0; i < MoneyPlaces.Length; ++i)
			{
				GameObject moneyPlace = MoneyPlaces[i];
				MoneyPlaceConstructionSite cs = moneyPlace.GetComponent<MoneyPlaceConstructionSite>();
				cs.TakeMoney();
			}
		}

		/// <summary>
		/// Clears every slot holding this exact customer, compared by reference. A customer that is
		/// not seated changes nothing.
		/// </summary>
		public void CustomerLeftPlace(Customer customer)
		{
			for(int i = 0; i < m_Customers.Length; ++i)
			{
				if(m_Customers[i] == customer)
				{
					m_Customers[i] = null;
				}
			}
		}

		/// <summary>
		/// Takes effect only once FixedUpdate finds queued customers and a free seat.
		/// </summary>
		public void ForceCallCustomer()
		{
			m_ForceCallCustomer = true;
		}

		/// <summary>
		/// Sends away the seated customer in the lowest slot index. Does nothing when no one is
		/// seated.
		/// </summary>
		public void DEBUG_SpeedUpSingleCustomer()
		{
			for(int i = 0; i < m_Customers.Length; ++i)
			{
				Customer customer = m_Customers[i];
				if(customer != null)
				{
					customer.MoveAway();
					break;
				}
			}
		}

		#endregion

		#region MonoBehaviour

		public void Awake()
		{
			Instance = this;
		}

		// Use this for initialization
		void Start()
		{
			// Cached once, because IsCustomerPlaceFree reads these on every fixed tick.
			m_MoneyPlaces = new MoneyPlaceConstructionSite[MoneyPlaces.Length];
			// Cache the money places
			for (int i = 0; i < MoneyPlaces.Length; ++i)
			{
				GameObject moneyPlace = MoneyPlaces[i];
				m_MoneyPlaces[i] = moneyPlace.GetComponent<MoneyPlaceConstructionSite>();
			}
		}

		/// <summary>
		/// While every seat is full outside tutorials, the timer is raised to at least delay minus
		/// 3 s, so the next customer comes within about 3 s of a seat freeing up. For example, with
		/// delay 10 a timer of 2 becomes 7. The timer advances only while customers are queued and
		/// a seat is free.
		/// </summary>
		void FixedUpdate()
		{
			if (GameplayManager.Instance.IsPause)
				return;

			bool hasFreeSeats = CanCallCustomer();

			// While the table is full, keep the timer close to the delay so the next customer comes soon after a seat frees up
			if ((TutorialSystem.Instance.IsTutorialActive == false) && ((m_CreateTime + 3.0f) < m_CreateDelay) && (hasFreeSeats == false))
			{
				m_CreateTime = m_CreateDelay - 3.0f;
			}

			// Check if we still have customers
			if (m_CustomerDescriptors.Count > 0 && hasFreeSeats)
			{
				// Update the timer
				m_CreateTime += Time.fixedDeltaTime;

				// Are we allowed to call the customer
				if (m_CreateTime >= m_CreateDelay || m_ForceCallCustomer)
				{
					// After a call, the timer restarts at a random 0–20% of the delay, so with
					// delay 10 the next wait is 8–10 s. The reset happens even when the call below
					// is skipped.
					m_ForceCallCustomer = false;

					// Reset the timer
					m_CreateTime = UnityEngine.Random.Range(0, m_CreateDelay * 0.2f);

					// While this tutorial step runs, the tick resets the timer without calling
					// anyone.
					if (!TutorialsList.CallCustomerButtonTutorial.IsExecuting)
					{
						// Call the customer
						CallNextCustomer();
					}
				}
			}
		}

		#endregion

		#region Audio Management

		/// <summary>
		/// Tries up to MAX_NUM_TRIES random clips and plays the first one that is not already
		/// playing. If every pick is busy, nothing plays, so a source is never restarted mid-clip.
		/// Expects a non-empty array.
		/// </summary>
		void PlayRandomVoice(AudioSource[] voices)
		{
			for (int i = 0; i < MAX_NUM_TRIES; ++i)
			{
				int index = UnityEngine.Random.Range(0, voices.Length);
				AudioSource voice = voices[index];
				if (!voice.isPlaying)
				{
					voice.Play();
					break;
				}
			}
		}

		public void PlayFemaleVoiceHappy()
		{
			PlayRandomVoice(FemaleVoiceHappy);
		}

		public void PlayFemaleVoiceAngry()
		{
			PlayRandomVoice(FemaleVoiceAngry);
		}

		public void PlayMaleVoiceHappy()
		{
			PlayRandomVoice(MaleVoiceHappy);
		}

		public void PlayMaleVoiceAngry()
		{
			PlayRandomVoice(MaleVoiceAngry);
		}

		#endregion
		
		/// <summary>
		/// Checks the level's full original customer list, including customers already served. It
		/// answers whether any customer of this level could take the order.
		/// </summary>
		public bool IsOrderCompatible(BaseOrder order)
		{
			for(int i = 0; i < m_OriginalCustomerDescriptors.Length; ++i)
			{
				LevelCustomerDescriptor descriptor = m_OriginalCustomerDescriptors[i];
				if(descriptor.IsOrderCompatible(order))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The dump-to-trash tutorial runs only when it is allowed, no customer in the level
		/// accepts this order, and the dump call on this site succeeds.
		/// </summary>
		public void ApplyIncompatibleOrderTutorial(ConstructionSite constructionSite, BaseOrder order)
		{
			if (TutorialsList.DumpToTrash.CanExecute && !IsOrderCompatible(order))
			{

				if (TutorialsList.CallDumpTutorial(constructionSite))
				{
					// The current level has no customer compatible
					// with this order
					TutorialsList.DumpToTrash.Execute();
				}
			}
		}
	}
}
