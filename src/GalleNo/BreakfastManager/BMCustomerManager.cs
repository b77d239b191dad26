/*
 * Spawns and tracks customers for one level. Start loads the level's orders and spawn delay from
 * BMUserCareer. FixedUpdate then counts fixed time until a place is free, and CreateCustomer puts
 * a random customer prefab there and hands it the next order. Places are shared through the static
 * emptyPlace array and the per-place customersList, and a place is refilled only when both show it
 * free. Start allocates those arrays before calling Reset, which walks them, and fills
 * randOrderList after Reset empties it. Static helpers instantiate the money, order background and
 * timer prefabs that Start stored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalleNo.BreakfastManager
{
	/// <summary>
	/// BM customer manager.
	/// </summary>
	public class BMCustomerManager : MonoBehaviour
	{
		/// <summary>
		/// One flag per place, true while the place is free; static, so the last manager to run
		/// Start owns it.
		/// </summary>
		public static bool[] emptyPlace;
		public BMMenuCard menuCard;
		private static GameObject[] cashObj;
		private static GameObject orderBG;
		public static GameObject canvas;
		private static GameObject timerPrefab;
		public bool differentCustomers = true;
		/// <summary>
		/// Seconds between spawns, taken from the level's customerDelay.
		/// </summary>
		private float createDelay;
		public BMPlaceStore[] moneyPlace;
		public Vector2[] waitPosition;
		public Vector2[] startPosition;
		public Vector2[] endPosition;
		public GameObject[] customers;
		public GameObject[] moneyPrefab;
		public GameObject orderBackground;
		public GameObject gameplayCanvas;
		public GameObject customerTimerPrefab;
		public AudioSource[] maleVoiceAngry;
		public AudioSource[] maleVoiceHappy;
		public AudioSource[] femaleVoiceAngry;
		public AudioSource[] femaleVoiceHappy;
		/// <summary>
		/// Seconds accumulated toward the next spawn; it only grows while a place is free and
		/// orders remain.
		/// </summary>
		private float createTime;
		/// <summary>
		/// Dishes the menu card currently offers, in menu order; availableOrdersFC holds the
		/// matching BMFoodContainer at the same index.
		/// </summary>
		private GameObject[] availableOrders;
		private BMFoodContainer[] availableOrdersFC;
		/// <summary>
		/// The customer standing at each place, indexed like moneyPlace and waitPosition.
		/// </summary>
		private BMCustomer[] customersList;
		/// <summary>
		/// One order per customer of the level, consumed in sequence by customersCounter.
		/// </summary>
		private CustomerOrder[] randOrderList;
		/// <summary>
		/// Number of customers spawned so far, which is also the index of the next order to hand
		/// out.
		/// </summary>
		private int customersCounter;
		/// <summary>
		/// Set by CallNextCustomer to skip the rest of the current wait.
		/// </summary>
		private bool forceCallCustomer;

		// Use this for initialization
		void Start()
		{
			forceCallCustomer = false;
			// A mismatch is only logged; the arrays are still sized from moneyPlace, so
			// waitPosition needs at least as many entries.
			if (moneyPlace.Length != waitPosition.Length)
			{
				Debug.Log("CustomerManager Error!");
			}
		
			// Both arrays must exist before Reset, which loops over them.
			emptyPlace = new bool[moneyPlace.Length];
			customersList = new BMCustomer[moneyPlace.Length];

			// Index 0 holds the plain money prefab and index 1 the tipped one, as
			// GetObjectForMoney expects.
			cashObj = new GameObject[moneyPrefab.Length];
			for (int i = 0; i < cashObj.Length; i++)
			{
				cashObj[i] = moneyPrefab[i];
			}

			// Reset leaves randOrderList null, so the level's orders are loaded after it.
			Reset();

			int level = BMUserCareer.GetCurrentLevelID();

			BMUserCareer.UpdateWaitingTime();
			BMUserCareer.UpdateTipAmount();

			BMLevelInfo info = BMUserCareer.levelInfo[level];

			// Each level entry becomes one customer. Only order IDs above zero are kept, so an
			// entry such as {4, 0, 7} gives a two-dish order {4, 7}.
			int size = info.orderList.Count;
			BMGameplayManager.SetCustomers(size);
			randOrderList = new CustomerOrder[size];
			for(int i=0;i<size;i++)
            {
				randOrderList[i] = new CustomerOrder();
				int orderID = 0;
				// Reads exactly three slots, so each level order entry must have at least three
				// elements.
				for(int j=0;j<3;j++)
                {
					orderID = info.orderList[i].order[j];
					if (orderID>0)
                    {
						randOrderList[i].orderList.Add(orderID);
                    }
                }
            }


			menuCard.UpdateFoodCurrentPrice();

			createDelay = BMUserCareer.levelInfo[level].customerDelay;
			// Starting two seconds short of the delay makes the first customer appear about two
			// seconds into play.
			createTime = createDelay - 2;
			// Copying the inspector references into statics lets the static factory methods below
			// work without an instance.
			orderBG = orderBackground;
			canvas = gameplayCanvas;
			timerPrefab = customerTimerPrefab;
		}

		/// <summary>
		/// The flag is only read when a place is free and orders remain, so a call made while all
		/// places are busy takes effect when one frees up.
		/// </summary>
		public void CallNextCustomer()
        {
			forceCallCustomer = true;
        }

		void FixedUpdate()
		{

			if (BMGameplayManager.pause)
			{
				return;
			}

			// In the tutorial, customers appear at fixed places as soon as those places are free,
			// and the timed logic below is skipped.
			if (BMTutorial.isTutorial)
			{

				// Stop customer creation in game tutorial
				if (BMTutorial.tutorialID == BMTutorial.tutorialWelcome)
				{
					return;
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorialTakeCake || BMTutorial.tutorialID == BMTutorial.tutorialCreatePizza || 
					BMTutorial.tutorialID == BMTutorial.tutorial_Toaster_1 || BMTutorial.tutorialID == BMTutorial.tutorial_FryingPan_1)
				{
					// Place 1 is filled for the cake, pizza, toaster and pan steps. The serving
					// and payment steps below use place 0.
					if (emptyPlace[1])
					{
                        
						CreateCustomer(1);
					}
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorialGivePizza || BMTutorial.tutorialID == BMTutorial.tutorialTakeMoney || BMTutorial.tutorialID == BMTutorial.tutorialGiveJuice)
				{
					if (emptyPlace[0])
					{
						CreateCustomer(0);
					}
				}

				return;
			}



			bool needNewCustomer = false;

			// When the counter is more than three seconds from the delay and no customer is
			// present at all, it jumps to three seconds before the delay. With a delay of 10 and a
			// counter of 1, the next customer comes 3 s later instead of 9.
			if (createTime + 3.0f < createDelay)
            {
				bool allEmpty = true;
				for (int i = 0; i < emptyPlace.Length; i++)
				{
					if (customersList[i] != null)
					{
						allEmpty = false;
						break;
					}
				}

                if (allEmpty)
                {
					createTime = createDelay-3.0f;
                }

			}


			// Once every order has been handed out, needNewCustomer stays false and spawning stops
			// for the level.
			if (customersCounter < randOrderList.Length)
			{
				for (int i = 0; i < emptyPlace.Length; i++)
				{
					if (emptyPlace[i] && customersList[i] == null)
					{
						needNewCustomer = true;
						break;
					}
				}
			}
		

			if (needNewCustomer)
			{
				// Time for create a new customer
				createTime += Time.fixedDeltaTime;
				// Each fixed step adds Time.fixedDeltaTime, so the delay is measured in physics
				// time.
				if (createTime >= createDelay || forceCallCustomer)
				{
					forceCallCustomer = false;
					// Restarting at a random point in the first fifth of the delay varies the gap.
					// A delay of 10 gives the next spawn 8 to 10 seconds later.
					createTime = Random.Range(0.0f, createDelay * 0.2f);

					int freeCount = 0;
					for (int i = 0; i < emptyPlace.Length; i++)
					{
						if (emptyPlace[i] && customersList[i] == null)
						{
							freeCount++;
						}
					}

					// Random.Range on ints excludes the upper bound, so freeIndex picks one of the
					// free places uniformly. With places 0 and 2 free and freeIndex 1, the walk
					// below skips place 0 and fills place 2.
					int freeIndex = Random.Range(0, freeCount);
					int tmpIndex = 0;
					for (int i = 0; i < emptyPlace.Length; i++)
					{
						if (emptyPlace[i] && customersList[i] == null)
						{
							if (tmpIndex == freeIndex)
							{
								CreateCustomer(i);
								break;
							}
							else
							{
								tmpIndex++;
							}
						}
					}
				}
			}
	
		}

		/// <summary>
		/// Builds randomized orders whose total price lands in [dishesPrice, dishesPrice +
		/// avgPrice). Order entries here are indices into availableOrders, not menu IDs.
		/// </summary>
		private void CreateOrders(int dishesPrice, float dishesPerCustomer)
        {
			float allPrice = 0.0f;

			BMFoodContainer fc = null;

            for (int i = 0; i < availableOrders.Length; i++)
            {
				allPrice += availableOrdersFC[i].price;
            }

			float avgPrice = allPrice / availableOrders.Length;

			float dpc = Mathf.Clamp(dishesPerCustomer, 1.0f, 3.0f);

			// The customer count comes from the budget divided by the cost of an average order. A
			// budget of 100, an average price of 5 and 2 dishes per customer give floor(100 / 10)
			// = 10 customers.
			int customerSize = (int)Mathf.Floor( dishesPrice/(avgPrice*dpc) );
			BMGameplayManager.SetCustomers(customerSize);

			Debug.Log("Customers Info: " + customerSize+"  "+ dishesPrice+" dishes avg: "+ avgPrice + "  DishesPerCustomer: " +dpc );

			// Empties and drops any previous orders before the array is replaced.
			if (randOrderList != null)
			{
				for (int i = 0; i < randOrderList.Length; i++)
				{
					randOrderList[i].orderList.Clear();
					randOrderList[i].Clear();
					randOrderList[i].orderList = null;
					randOrderList[i] = null;
				}
			}

			randOrderList = null;
			randOrderList = new CustomerOrder[customerSize];
			for (int i = 0; i < customerSize; i++)
            {
				randOrderList[i] = new CustomerOrder();
            }

			bool done = false;
			float orderSum = 0.0f;

			// Every customer starts with exactly one random dish, so no order begins empty.
			for (int i = 0; i < customerSize; i++)
            {
				int randomIngredient = Random.Range(0, availableOrders.Length);
				orderSum += availableOrdersFC[randomIngredient].price;
				randOrderList[i].orderList.Add(randomIngredient);
			}

			int protection = 0;

            // Each pass moves the sum one step toward the target window; the else branch ends the
            // loop once the sum is inside it.
            while (!done)
            {
				protection++;

				// Caps the loop at about 1000 passes; this pass still runs, so the sum may end
				// outside the window.
				if (protection > 1000)
                {
					done = true;
                }

				if (orderSum < dishesPrice)
				{
					int minOrders = GetMinCustomerOrders();
					// When even the smallest order already has three dishes, the cheapest dish
					// across all customers is removed. The next pass, now below three, adds a
					// random dish, which amounts to a swap.
					if (minOrders >= 3)
					{
						float minPrice = 0.0f;
						int customerIndex = 0;
						int orderIndex = 0;

						for (int i = 0; i < customerSize; i++)
						{
							int size = randOrderList[i].orderList.Count;
							for (int j = 0; j < size; j++)
							{
								fc = availableOrdersFC[randOrderList[i].orderList[j]];

								if ((i == 0 && j == 0) || minPrice > fc.price)
								{
									minPrice = fc.price;
									customerIndex = i;
									orderIndex = j;
								}

							}
						}
						orderSum -= availableOrdersFC[randOrderList[customerIndex].orderList[orderIndex]].price;
						randOrderList[customerIndex].orderList.RemoveAt(orderIndex);
					}
					else
					{
						// Adds a random dish to a random customer whose order is among the
						// smallest and lacks that dish. If no customer qualifies, the pass changes
						// nothing and the next pass tries another dish.
						int randomOrderID = Random.Range(0, availableOrders.Length);
						List<int> nList = GetOrderListWithParams(minOrders, randomOrderID);

						if (nList.Count > 0)
						{
							int randomOrder = Random.Range(0, nList.Count);

							orderSum += availableOrdersFC[randomOrderID].price;
							randOrderList[nList[randomOrder]].orderList.Add(randomOrderID);
						}
					}
				}
				else if (orderSum >= dishesPrice + avgPrice)
				{
					// When over budget and every order has one dish, nothing can be removed
					// without emptying an order, so the priciest dish is swapped for a cheaper
					// one.
					int indexOrderSize = GetMaxCustomerOrders();
					if (indexOrderSize <= 1)
					{
						float maxPrice = 0.0f;
						int customerIndex = 0;
						int orderIndex = 0;
						for (int i = 0; i < customerSize; i++)
						{
							int size = randOrderList[i].orderList.Count;
							for (int j = 0; j < size; j++)
							{
								fc = availableOrdersFC[randOrderList[i].orderList[j]];

								if ((i == 0 && j == 0) || maxPrice < fc.price)
								{
									maxPrice = fc.price;
									customerIndex = i;
									orderIndex = j;
								}

							}
						}
						// Takes the first cheaper dish in menu order, not the cheapest. It returns
						// -1 when the priciest ordered dish is already the cheapest on the menu,
						// and then nothing changes.
						int cheaperDish = SearchCheaperDish(maxPrice);
						if (cheaperDish >= 0)
						{
							orderSum -= availableOrdersFC[randOrderList[customerIndex].orderList[orderIndex]].price;

							randOrderList[customerIndex].orderList.RemoveAt(orderIndex);

							orderSum += availableOrdersFC[cheaperDish].price;
							randOrderList[customerIndex].orderList.Add(cheaperDish);
						}
					}
					else
					{
						// Otherwise one of the largest orders loses its most expensive dish, which
						// lowers the sum by the most that one removal can.
						List<int> nList = GetOrderListWithMinOrderSize(indexOrderSize);

						if (nList.Count > 0)
						{

							int randomCustomer = Random.Range(0, nList.Count);
							int customerIndex = nList[randomCustomer];

							int size = randOrderList[customerIndex].orderList.Count;
							float maxPrice = 0.0f;
							int orderIndex = 0;
							for (int i = 0; i < size; i++)
							{
								fc = availableOrdersFC[randOrderList[customerIndex].orderList[i]];

								if (i==0 || maxPrice < fc.price)
								{
									maxPrice = fc.price;
									orderIndex = i;
								}
							}

							orderSum -= maxPrice;

							randOrderList[customerIndex].orderList.RemoveAt(orderIndex);
						}
					}
				}
				else
				{
					done = true;
				}
			}
			Debug.Log("OrderSum: "+orderSum);
        }


		public BMCustomer[] GetCustomerList()
        {
			return customersList;
        }

		/// <summary>
		/// Smallest order size among all customers; 0 when there are no orders.
		/// </summary>
		private int GetMinCustomerOrders()
        {
			int size = 0;

			for (int i = 0; i < randOrderList.Length; i++)
			{
				if (i == 0 || randOrderList[i].orderList.Count < size)
				{
					size = randOrderList[i].orderList.Count;
				}
			}
			return size;
        }

		private int GetMaxCustomerOrders()
        {
			int size = 0;

			for (int i = 0; i < randOrderList.Length; i++)
			{
				if (i == 0 || randOrderList[i].orderList.Count > size)
				{
					size = randOrderList[i].orderList.Count;
				}
			}
			return size;
		}

		/// <summary>
		/// Passing the current minimum as maxOrderSize limits the result to the smallest orders.
		/// Skipping customers who already have the dish keeps each dish at most once per order.
		/// </summary>
		private List<int> GetOrderListWithParams(int maxOrderSize, int notContainsOrderID)
        {
			List<int> nList = new List<int>();

			for (int i = 0; i < randOrderList.Length; i++)
			{
				if (randOrderList[i].orderList.Count <= maxOrderSize && !FindOrderID(randOrderList[i].orderList, notContainsOrderID))
				{
					nList.Add(i);
				}
			}

			return nList;
		}

		private List<int> GetOrderListWithMinOrderSize(int minOrderSize)
        {
			List<int> nList = new List<int>();

			for (int i = 0; i < randOrderList.Length; i++)
			{
				if (randOrderList[i].orderList.Count >= minOrderSize)
				{
					nList.Add(i);
				}
			}

			return nList;
		}

		private bool FindOrderID(List<int> list, int orderID)
        {
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == orderID)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Linear scan of the menu in order; the first dish strictly cheaper than price wins.
		/// </summary>
		private int SearchCheaperDish(float price)
        {
			for (int i = 0; i < availableOrdersFC.Length; i++)
			{
				if (price > availableOrdersFC[i].price)
				{
					return i;
				}
			}
			return -1;
        }

		/// <summary>
		/// Counts ingredient occurrences across the dishes in list, which are availableOrders
		/// indices. A dish that lists the ingredient twice adds 2.
		/// </summary>
		private int CountIngredients(List<int> list, BMIngredient ingredient)
        {
			int counter = 0;

            int size = list.Count;
            for (int i = 0; i< size ; i++)
            {
				BMFoodContainer fc = availableOrders[list[i]].GetComponent<BMFoodContainer>();
                for (int j = 0; j < fc.ingredients.Length; j++)
                {
                    if(fc.ingredients[j] == ingredient)
                    {
						counter++;
                    }
                }
            }
			return counter;
        }

		/// <summary>
		/// Reads randOrderList[customersCounter], so callers must keep customersCounter below its
		/// length; the timed path checks this before spawning.
		/// </summary>
		public void CreateCustomer(int id)
		{
			emptyPlace[id] = false;
			int startPos = Random.Range(0, startPosition.Length);
			int endPos = Random.Range(0, endPosition.Length);

			// Every listed tutorial step uses start point 1 and end point 0, so startPosition
			// needs at least two entries here.
			if (BMTutorial.isTutorial)
			{
				if (BMTutorial.tutorialID == BMTutorial.tutorialTakeCake || BMTutorial.tutorialID == BMTutorial.tutorialCreatePizza)
				{
					startPos = 1;
					endPos = 0;
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorialGivePizza || BMTutorial.tutorialID == BMTutorial.tutorialTakeMoney || BMTutorial.tutorialID == BMTutorial.tutorialGiveJuice)
				{
					startPos = 1;
					endPos = 0;
				}
			}


			int customerID = 0;
			bool checkCustomer = false;
			// With differentCustomers set, prefabs are redrawn until one shares neither body nor
			// head sprite with any customer present.
			while(!checkCustomer)
            {
				customerID = Random.Range(0, customers.Length);
				if (differentCustomers)
				{
					Sprite s1 = customers[customerID].GetComponent<BMCustomer>().bodySprite.sprite;
					Sprite s2 = customers[customerID].GetComponent<BMCustomer>().headSprite.sprite;
					for (int i = 0; i < customersList.Length; i++)
					{
						if (customersList[i] != null)
						{
							// this customer can't be created
							if (customersList[i].bodySprite.sprite == s1 || customersList[i].headSprite.sprite == s2)
                            {
								break;
                            }
						}

						// This line is reached for the last slot only when no earlier slot broke
						// out on a shared sprite, so reaching it means the prefab is accepted.
						if (i == customersList.Length - 1)
						{
							checkCustomer = true;
						}
					}
				}
				else
				{
					checkCustomer = true;
				}
			}

			Vector3 v = new Vector3(startPosition[startPos].x, startPosition[startPos].y, 0);

			GameObject newCustomer = Instantiate(customers[customerID], v, Quaternion.identity);
			BMCustomer customerComponent = newCustomer.GetComponent<BMCustomer>();
			customersList[id] = customerComponent;
			customerComponent.SetManager(this);
			customerComponent.SetPlaceID(id);
			customerComponent.SetStartPosition(startPosition[startPos]);
			customerComponent.SetEndPosition(endPosition[endPos]);
			customerComponent.SetWaitPosition(waitPosition[id]);
			customerComponent.SetMoneyPlace(moneyPlace[id]);


			// The order entries are handed to menuCard.GetDish to get the dish objects this
			// customer asks for.
			int size = randOrderList[customersCounter].orderList.Count;
			customerComponent.placeStore.orders = new GameObject[size];

			for (int i = 0; i < size; i++)
			{
				customerComponent.placeStore.orders[i] = menuCard.GetDish(randOrderList[customersCounter].orderList[i], true);
			}

			float waitingTime = BMUserCareer.GetWaitingTime();

			// Each dish beyond the first adds GetAdditionalTime to the patience. A base of 20 s
			// with 5 s extra makes a three-dish order wait 30 s.
			if (size > 1)
			{
				waitingTime+=((size - 1) * BMUserCareer.GetAdditionalTime());
			}
			
			customerComponent.SetWaitingTime(waitingTime);
			// Sorting happens after the orders are set and before the counter advances to the next
			// customer's order.
			SortOrders(customerComponent);
			customersCounter++;
		}

		//Sorting the order list to be created orders
		private void SortOrders(BMCustomer customer)
		{
			// The dishes are copied into tmpDishes first so placeStore.orders can be rewritten in
			// place.
			int size = customer.placeStore.orders.Length;
			bool[] usedPosition = new bool[size];
			int[] priority = new int[size];
			GameObject[] tmpDishes = new GameObject[size];

			for (int i=0; i < size; i++)
			{
				usedPosition[i] = false;
				tmpDishes[i] = customer.placeStore.orders[i];
				BMFoodContainer tmpDishFC = tmpDishes[i].GetComponent<BMFoodContainer>();
				for (int j=0; j < tmpDishFC.ingredients.Length; j++)
				{
				}
			}

			for (int i = 0; i < size; i++)
			{
				// A selection pass: each slot takes the unused dish with the lowest priority.
				// Because the comparison is strict, ties keep the lowest index, so equal
				// priorities keep the original order.
				int minPriority = 1000;
				int minID = 0;
				for (int j = 0; j < size; j++)
				{
					if (!usedPosition[j] && priority[j] < minPriority)
					{
						minPriority = priority[j];
						minID = j;
					}
				}

				usedPosition[minID] = true;
				customer.placeStore.orders[i] = tmpDishes[minID];
			}
		}


        public void PlayMaleHappy()
        {
            PlayVoice(maleVoiceHappy);
        }
        public void PlayMaleAngry()
        {
            PlayVoice(maleVoiceAngry);
        }

        public void PlayFemaleHappy()
        {
            PlayVoice(femaleVoiceHappy);
        }
        public void PlayFemaleAngry()
        {
            PlayVoice(femaleVoiceAngry);
        }


        /// <summary>
        /// Tries up to ten random sources and plays the first one that is idle; if all ten picks
        /// are busy, no sound plays.
        /// </summary>
        private void PlayVoice(AudioSource[] voice)
        {
            for(int i=0;i<10;i++)
            {
                int index = Random.Range(0, voice.Length);
                if(voice[index].isPlaying)
                {

                }
                else
                {
                    voice[index].Play();
					break;
                }
            }
        }

        /// <summary>
        /// Clears the spawn counters and rebuilds the available dish list from the menu card.
        /// </summary>
        public void Reset()
		{
			createTime = 0.0f;
			customersCounter = 0;

			menuCard.UpdateAvailableDishes();

			//Spawn AvailableOrders List
			availableOrders = new GameObject[menuCard.GetAvailableSize()];
			// The arrays are sized by GetAvailableSize, so it must equal the number of dishes for
			// which IsAvailable returns true.
			availableOrdersFC = new BMFoodContainer[availableOrders.Length];
			int currentIndex = 0;
			for (int i = 0; i < menuCard.dishes.Length; i++)
			{
                if (menuCard.IsAvailable(i))
                {
					availableOrders[currentIndex] = menuCard.dishes[i];
					availableOrdersFC[currentIndex] = availableOrders[currentIndex].GetComponent<BMFoodContainer>();
					currentIndex++;
                }
			}

			// Frees every place and resets its money spot, giving each spot its own index as ID.
			for (int i = 0; i < emptyPlace.Length; i++)
			{
				emptyPlace[i] = true;
				moneyPlace[i].Reset();
				moneyPlace[i].SetMoneyID(i);
			}

            // Existing customers are destroyed through their own Destroy method; customersList
            // still holds the references afterwards.
            for (int i = 0; i < customersList.Length; i++)
            {
				if (customersList[i] != null)
				{
					customersList[i].Destroy();
				}
			}

			if (randOrderList != null)
			{
				for (int i = 0; i < randOrderList.Length; i++)
				{
					randOrderList[i].orderList.Clear();
					randOrderList[i].Clear();
					randOrderList[i].orderList = null;
					randOrderList[i] = null;
				}
			}

			// randOrderList is left null; Start rebuilds it right after calling Reset.
			randOrderList = null;
		}

		public static GameObject GetOrderBackground()
		{
			return Instantiate(orderBG);
		}

		/// <summary>
		/// Only the tip decides the prefab: a tip above zero gives cashObj[1], anything else
		/// cashObj[0]. The money amount is not used.
		/// </summary>
		public static GameObject GetObjectForMoney(int money, int tip)
		{
            if (tip > 0)
            {
				return Instantiate(cashObj[1]);
            }
            else
            {
				return Instantiate(cashObj[0]);
			}
			
		}

		/// <summary>
		/// Needs Start to have stored timerPrefab and canvas.
		/// </summary>
		public static GameObject GetCustomerTimer()
		{
			GameObject go = Instantiate(timerPrefab);
			// SetParent keeps the world position by default, so the timer keeps the prefab's world
			// placement under the canvas. It is then activated.
			go.transform.SetParent(canvas.transform);
			go.SetActive(true);
			return go;
		}

		

		/// <summary>
		/// One customer's order as a list of dish entries. Start adds up to three level entries,
		/// skipping zeros.
		/// </summary>
		public class CustomerOrder
		{
			public List<int> orderList; // Customer order count can be from 1 to 3

			public CustomerOrder()
			{
				orderList = new List<int>();
			}

			public void Clear()
            {
				orderList.Clear();
            }
		}

	}
}
