/*
 * Picks which seat the next customer takes, when they arrive, and what they order, then spawns and
 * sets them up. Start reads the level's order lists and spawn delay, and also calls Reset, which
 * rebuilds the list of available dishes and clears the seats. From then on FixedUpdate counts
 * fixed time and calls CreateCustomer for a random free seat, using the next order list.
 * CreateOrders is a separate price-driven way to fill the order lists. The static fields hold
 * prefab references copied in Start, so other objects can build order bubbles, cash and timers
 * through the static getters without a reference to the manager.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalleNo.SushiManager
{
	public class BMCustomerManager : MonoBehaviour {

		/// <summary>
		/// One flag per seat, true while that seat is free. It is sized from moneyPlace in Start
		/// and set back to all true by Reset.
		/// </summary>
		public static bool[] emptyPlace;
		/// <summary>
		/// Copies of the moneyPrefab references. Index 0 is the cash shown without a tip and index
		/// 1 the cash shown with one.
		/// </summary>
		private static GameObject[] cashObj;
        /// <summary>
        /// Filled at the end of Start from the inspector fields below. Because the field is static,
        /// the manager that ran Start last decides what the static getters build.
        /// </summary>
        private static GameObject orderBG;
        private static GameObject canvas;
        private static GameObject timerPrefab;

        public BMMenuCard menuCard;
		/// <summary>
		/// Seconds between customers, taken from the level's customerDelay.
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
		/// Fixed-time seconds counted toward the next customer. It is set back after each spawn.
		/// </summary>
		private float createTime = 0.0f;
		private GameObject[] availableOrders;
		private BMFoodContainer[] availableOrdersFC;
		/// <summary>
		/// Set by CallNextCustomer and cleared by the next spawn. It only takes effect while a seat
		/// is free, so a request made with the counter full waits until a seat frees up.
		/// </summary>
		private bool forceCallCustomer;

		/// <summary>
		/// One entry per seat, indexed like emptyPlace. An entry that is not null is the customer
		/// sitting there.
		/// </summary>
		public BMCustomer[] customersList;
		/// <summary>
		/// When true, a new customer never shares a body or head sprite with anyone already seated.
		/// </summary>
		public bool differentCustomers = true;

		/// <summary>
		/// One order list per customer of the level, used in spawn order.
		/// </summary>
		private CustomerOrder[] randOrderList;
		/// <summary>
		/// Counts the customers created since Reset. It is also the index of the next order list.
		/// </summary>
		private int customersCounter = 0 ;

        /// <summary>
        /// The dish IDs one customer will order.
        /// </summary>
        public class CustomerOrder
        {
            public List<int> orderList = new List<int>();

            public CustomerOrder()
            {
            }
            public void Clear()
            {
                orderList.Clear();
            }
        };

        /// <summary>
        /// Seats, money places and wait positions are all matched by index, so the three arrays
        /// must be the same length. Otherwise only a log line warns about it.
        /// </summary>
        private void Start () 
		{
			forceCallCustomer = false;

			if(moneyPlace.Length != waitPosition.Length)
			{
				Debug.Log ("CustomerManager Error!");
			}

			// emptyPlace must exist before Reset runs, because Reset loops over it.
			emptyPlace = new bool[moneyPlace.Length];
			customersList = new BMCustomer[moneyPlace.Length];
			cashObj = new GameObject[moneyPrefab.Length];

			for(int i = 0; i < cashObj.Length; ++i)
			{
				cashObj[i] = moneyPrefab[i];
			}

			// Must come before randOrderList is built, since Reset sets randOrderList to null.
			Reset();

            int currentLevelID = BMUserCareer.GetCurrentLevelID();
            BMUserCareer.UpdateWaitingTime();
            BMUserCareer.UpdateTipAmount();

            BMLevelInfo levelInfo = BMUserCareer.levelInfo[currentLevelID];
            int customerAmount = levelInfo.orderList.Count;
            BMGameplayManager.SetCustomers(customerAmount);
			
			randOrderList = new CustomerOrder[customerAmount];

			// Reads exactly the first three slots of each level order and drops any ID of zero or
			// below. For example, an order of {4, 0, 7} becomes the list [4, 7].
			for(int i = 0; i < customerAmount; ++i)
			{
				randOrderList[i] = new CustomerOrder();
                int orderID = 0;
                for(int j = 0; j < 3; ++j)
				{
                    orderID = levelInfo.orderList[i].order[j];

                    if (orderID > 0)
                    {
                        randOrderList[i].orderList.Add(orderID);
                    }
				}
			}
			
			menuCard.UpdateFoodCurrentPrice();

            createDelay = BMUserCareer.levelInfo[currentLevelID].customerDelay;
            // Starts two seconds short of the delay, so the first customer shows up about two
            // seconds into play.
            createTime = createDelay - 2.0f;

            orderBG = orderBackground;
            canvas = gameplayCanvas;
            timerPrefab = customerTimerPrefab;
        }

        /// <summary>
        /// Makes the next customer arrive as soon as a seat is free, instead of waiting for the
        /// timer.
        /// </summary>
        public void CallNextCustomer()
        {
            forceCallCustomer = true;
        }
        
		/// <summary>
		/// Spawning is driven by fixed time, and nothing happens while the game is paused.
		/// </summary>
		private void FixedUpdate () 
		{
			if(BMGameplayManager.pause) return;

			// Tutorial steps skip the timer and the counter limit. The welcome step spawns no one,
			// and the other listed steps refill seat 1 or seat 0 as soon as it is empty.
			if(BMTutorial.isTutorial)
			{
				if(BMTutorial.tutorialID == BMTutorial.tutorialWelcome)
				{
					return;
				}
				else if(BMTutorial.tutorialID == BMTutorial.tutorialTakeCake || BMTutorial.tutorialID == BMTutorial.tutorialCreatePizza)
				{
					if(emptyPlace[1])
						CreateCustomer(1);
				} 
				else if(BMTutorial.tutorialID == BMTutorial.tutorialPourTea || BMTutorial.tutorialID == BMTutorial.tutorialGiveJuice)
				{
					if(emptyPlace[0])
						CreateCustomer(0);
				}
			} 
			else 
			{
				bool callCustomer = false;

				// Applies only when more than three seconds remain and no seat has anyone in it.
				// The timer then jumps to three seconds before the delay. For example, with a
				// delay of 10 and createTime at 1, it becomes 7, so the next customer comes three
				// seconds later instead of nine.
				if(createTime + 3.0f < createDelay)
				{
					bool customersEmpty = true;

					for(int i = 0; i < emptyPlace.Length; ++i)
					{
						if(customersList[i] != null)
						{
							customersEmpty = false;
							break;
						}
					}
					
					if(customersEmpty)
					{
						createTime = createDelay - 3.0f;
					}
				}

				// Customers stop coming once every order list has been used.
				if(customersCounter < randOrderList.Length)
				{
					for(int i = 0; i < emptyPlace.Length; ++i)
					{
						if(emptyPlace[i] && customersList[i] == null) 
						{
							callCustomer = true;
							break;
						}
					}
				}

				if(callCustomer)
				{
					// The timer runs only while a seat is free and customers are left to send.
					createTime += Time.fixedDeltaTime;

					if(createTime >= createDelay || forceCallCustomer)
					{
						forceCallCustomer = false;

						// The next wait starts from a random offset between 0 and a fifth of the
						// delay, so arrivals do not come at a fixed rhythm.
						createTime = Random.Range(0.0f, createDelay * 0.2f);
                        int emptyPlaceCount = 0;
                        for (int i = 0; i < emptyPlace.Length; ++i)
                        {
                            if (emptyPlace[i] && customersList[i] == null)
                            {
                                emptyPlaceCount++;
                            }
                        }
                        // Picks the emptyID-th free seat, counting in index order. For example, if
                        // seats 0 and 2 are free, the count is 2, and emptyID 1 chooses seat 2.
                        int emptyID = Random.Range(0, emptyPlaceCount);
                        int indexer = 0;

                        for (int i = 0; i < emptyPlace.Length; ++i)
                        {
                            if (emptyPlace[i] && customersList[i] == null)
                            {
                                if (indexer == emptyID)
                                {
                                    CreateCustomer(i);
                                    break;
                                }
                                indexer++;
                            }
                        }
                    }
				}
			}
		}

		/// <summary>
		/// Makes a number of customers from a price budget and fills their lists with indices into
		/// availableOrders. The number of customers is floor(dishesPrice / (average price × dishes
		/// per customer clamped to 1..3)). For example, a budget of 100, an average of 10 and 2
		/// dishes per customer give 5 customers. Each customer first gets one random dish. Dishes
		/// are then added, removed or swapped until the total lies in [dishesPrice, dishesPrice +
		/// avg).
		/// </summary>
		private void CreateOrders(int dishesPrice, float dishesPerCustomer)
		{
			float avg = 0.0f;
			BMFoodContainer foodContainer = null;
			for(int i = 0; i < availableOrders.Length; ++i)
			{
				avg += availableOrdersFC[i].price;
			}
			avg = avg/availableOrders.Length;

			float ordersPerCustomer = Mathf.Clamp(dishesPerCustomer, 1.0f, 3.0f);
			int customers = (int)Mathf.Floor(dishesPrice / (avg * ordersPerCustomer));
            BMGameplayManager.SetCustomers(customers);
            Debug.Log("Customers Info: " + customers + "  " + dishesPrice + " dishes avg: " + avg + "  DishesPerCustomer: " + ordersPerCustomer);

            if (randOrderList != null)
            {
                for (int i = 0; i < randOrderList.Length; ++i)
                {
                    randOrderList[i].orderList.Clear();
                    randOrderList[i].Clear();
                    randOrderList[i].orderList = null;
                    randOrderList[i] = null;
                }
            }
            randOrderList = null;
            randOrderList = new CustomerOrder[customers];
			for(int i = 0; i < customers; ++i)
			{
				randOrderList[i] = new CustomerOrder();
			}

			bool quit = false;
			float sum = 0;
			for(int i = 0; i < customers; ++i)
			{
				int randID = Random.Range(0, availableOrders.Length);
				sum += availableOrdersFC[randID].price;
				randOrderList[i].orderList.Add(randID);
			}

			int infCnt = 0;
			// Stops once the total is in range. On the pass where infCnt passes 1000, quit is set
			// but that pass still finishes, so the loop runs at most 1001 times.
			while(!quit)
			{
				++infCnt;
				if(infCnt > 1000)
				{
					quit = true;
				}

				if(sum < dishesPrice)
				{
					// When every customer already has three or more dishes, nothing more is added,
					// and the cheapest dish overall is taken out instead.
					int minCO = GetMinCustomerOrders();
					
					// Remove the cheapest dish
					if(minCO >= 3)
					{
						float lowestPrice = 0.0f;
						int cID = 0;
						int oID = 0;

                        int customerOrderSize = 0;
						for(int i = 0; i < customers; ++i)
						{
                            customerOrderSize = randOrderList[i].orderList.Count;
                            for (int j = 0; j < customerOrderSize; ++j)
							{
								foodContainer = availableOrdersFC[randOrderList[i].orderList[j]];

								// The first dish seeds the search. The strict comparison means
								// that among equal prices, the earliest customer and dish win.
								if((i == 0 && j == 0) || lowestPrice > foodContainer.price)
								{
									lowestPrice = foodContainer.price;
									cID = i;
									oID = j;
								}
							}
						}
						
						sum -= availableOrdersFC[randOrderList[cID].orderList[oID]].price;
						randOrderList[cID].orderList.RemoveAt(oID);
					} 
					else // Add dish
					{
						int randID = Random.Range(0, availableOrders.Length); // Get random dish id
						// Get list of customers with no more than the minimum orders count and without the random dish
						List<int> singleArrayList = GetOrderListWithParams(minCO, randID);
						// If no customer qualifies for this random dish, this pass changes
						// nothing, and a later pass tries a different random dish.
						if(singleArrayList.Count > 0)
						{
							int id = Random.Range(0, singleArrayList.Count);
							sum += availableOrdersFC[randID].price;
							randOrderList[singleArrayList[id]].orderList.Add(randID); // Add dish with random dish id to a random customer from the list
						}
					}
				}
				else if(sum >= dishesPrice + avg)
				{
					// When each customer has at most one dish, nothing can be removed without
					// leaving someone empty-handed. The priciest dish is therefore swapped for a
					// cheaper one.
					int maxCO = GetMaxCustomerOrders();
					
					// Change dish to less expenive
					if(maxCO <= 1)
					{
						float hightestPrice = 0.0f;
						int cID = 0;
						int oID = 0;

                        int customerOrderSize = 0;
						for(int i = 0; i < customers; ++i)
						{
                            customerOrderSize = randOrderList[i].orderList.Count;
                            for (int j = 0; j < customerOrderSize; ++j)
							{
								foodContainer = availableOrdersFC[randOrderList[i].orderList[j]];

								if((i == 0 && j == 0) || hightestPrice < foodContainer.price)
								{
									hightestPrice = foodContainer.price;
									cID = i;
									oID = j;
								}
							}
						}
						// Takes the first cheaper dish in availableOrders order, not the cheapest
						// one. If none is cheaper, the total stays the same on this pass.
						int newOrderID = SearchCheaperDish(hightestPrice);
						if(newOrderID >= 0)
						{
							sum -= availableOrdersFC[randOrderList[cID].orderList[oID]].price;
							randOrderList[cID].orderList.RemoveAt(oID);
							sum += availableOrdersFC[newOrderID].price;
							randOrderList[cID].orderList.Add(newOrderID);
						}
					}
					else // Remove dish
					{
						// Get list of customers with at least the maximum orders count
						List<int> singleArrayList = GetOrderListWithMinOrderSize(maxCO);
						// Chooses a random customer among those holding the largest order, then
						// removes that customer's most expensive dish.
						if(singleArrayList.Count > 0)
						{
							int id = Random.Range(0, singleArrayList.Count);
							int cID = singleArrayList[id];
							int cSize = randOrderList[cID].orderList.Count;
							
							float hightestPrice = 0.0f;
							int fID = 0;
							// Search dish with maximum price
							for(int j = 0; j < cSize; ++j)
							{
								foodContainer = availableOrdersFC[randOrderList[cID].orderList[j]];

                                if (j == 0 || hightestPrice < foodContainer.price)
                                {
									hightestPrice = foodContainer.price;
									fID = j;
								}
							}
							
							sum -= hightestPrice;
							randOrderList[cID].orderList.RemoveAt(fID);
						}
					}
				}
				else
				{
					// The total is inside [dishesPrice, dishesPrice + avg), so the orders are
					// accepted.
					quit = true;
				}
			}
			Debug.Log("OrderSum: " + sum);
		}
		
		public BMCustomer[] GetCustomerList()
		{
			return customersList;
		}

		// Return minimum orders count
		private int GetMinCustomerOrders()
		{
			// Returns 0 when there are no order lists.
			int minSize = 0;

			// Search minimum value
			for(int i = 0; i < randOrderList.Length; ++i)
			{
				if(i == 0 || randOrderList[i].orderList.Count < minSize)
					minSize = randOrderList[i].orderList.Count;
			}

			return minSize;
		}

		// Return maximum orders count
		private int GetMaxCustomerOrders()
		{
			int maxSize = 0;
			
			// Search maximum value
			for(int i = 0; i < randOrderList.Length; ++i)
			{
				if(i == 0 || randOrderList[i].orderList.Count > maxSize)
					maxSize = randOrderList[i].orderList.Count;
			}
			
			return maxSize;
		}

		// Return crustomers list with restricted orders count and not contains orders with restricted id
		private List<int> GetOrderListWithParams(int maxOrderSize, int notContainsOrderID)
		{
			List<int> list = new List<int>();
			
			// Search crustomers list
			for(int i = 0; i < randOrderList.Length; ++i)
			{
				// Only customers at or under the limit are taken, and only if they do not already
				// hold that dish. This keeps a customer from ordering the same dish twice through
				// this path.
				if(randOrderList[i].orderList.Count <= maxOrderSize && !FindOrderID(randOrderList[i].orderList, notContainsOrderID))
					list.Add(i);
			}

			return list;
		}
		
		// Return crustomers list with orders count greater than or equal to restricted value 
		private List<int> GetOrderListWithMinOrderSize(int minOrderSize)
		{
			List<int> list = new List<int>();
			
			// Search crustomers list
			for(int i = 0; i < randOrderList.Length; ++i)
			{
				if(randOrderList[i].orderList.Count >= minOrderSize)
					list.Add(i);
			}
			
			return list;
		}
		
		// Search id in list
		private bool FindOrderID(List<int> list, int orderID)
		{
			for(int i = 0; i < list.Count; ++i)
			{
				if(list[i] == orderID)
				{
					return true;
				}
			}
			return false;
		}

		// Search dish cheaper than restricted price
		private int SearchCheaperDish(float price)
		{
			// Scans in order and returns the index of the first dish priced below the given price,
			// or -1 if there is none.
			for(int i = 0; i < availableOrdersFC.Length; ++i)
			{
				if(price > availableOrdersFC[i].price)
				{
					return i;
				}
			}
			return -1;
		}
		
		// Count restricted ingredient in dishes
		private int CountIngredients(List<int> list, BMIngredient ingredient)
		{
			// Counts every occurrence of the ingredient across the dishes. The list holds indices
			// into availableOrders, and a dish that contains the ingredient twice counts twice.
			int sum = 0;
			int listSize = list.Count;
			BMFoodContainer food;
			for(int j = 0; j < listSize; ++j)
			{
				food = availableOrders[list[j]].GetComponent<BMFoodContainer>();
				for(int i = 0; i < food.ingredients.Length; ++i)
				{
					if(food.ingredients[i] == ingredient)
						sum ++;
				}
			}
			return sum;
		}

		public void CreateCustomer(int id)
		{  
			// The seat is marked as taken before anything else, so a later FixedUpdate on the same
			// step will not pick it again.
			emptyPlace[id] = false;
			
			int randStartPosition = Random.Range(0, startPosition.Length);
			int randEndPosition = Random.Range(0, endPosition.Length);
			int randCustomer = 0;
			
			// These tutorial steps always use start position 1 and end position 0.
			if(BMTutorial.isTutorial)
			{
				if(BMTutorial.tutorialID == BMTutorial.tutorialTakeCake || BMTutorial.tutorialID == BMTutorial.tutorialCreatePizza)
				{
					randStartPosition = 1;
					randEndPosition = 0;
				}
				else if(BMTutorial.tutorialID == BMTutorial.tutorialGivePizza || BMTutorial.tutorialID == BMTutorial.tutorialTakeMoney || BMTutorial.tutorialID == BMTutorial.tutorialGiveJuice)
				{
					randStartPosition = 1;
					randEndPosition = 0;
				}
			}

			bool createCustomer = false;
			
			// Draws a customer prefab again and again until one is accepted. A prefab is accepted
			// only when the scan reaches the last seat without finding a matching body or head
			// sprite. Sprites are compared by reference.
			while(!createCustomer)
			{
				randCustomer = Random.Range(0, customers.Length);
				
				if(differentCustomers)
				{
					Sprite randBodySprite = customers[randCustomer].GetComponent<BMCustomer>().bodySprite.sprite;
					Sprite randHeadSprite = customers[randCustomer].GetComponent<BMCustomer>().headSprite.sprite;

					for (int i = 0; i < customersList.Length; ++i) 
					{
						if(customersList[i] != null)
						{
							if(customersList[i].bodySprite.sprite == randBodySprite || customersList[i].headSprite.sprite == randHeadSprite)
							{
								break;
							}
						}

						if(i == customersList.Length - 1)
						{
							createCustomer = true;
						}
					}
				}
				else 
				{
					createCustomer = true;
				}
			}
			
			Vector3 startPos = new Vector3(startPosition[randStartPosition].x, startPosition[randStartPosition].y, 0);
			GameObject person =	Instantiate(customers[randCustomer], startPos, Quaternion.identity);
			
			BMCustomer customer = person.GetComponent<BMCustomer>();
			
			// The new customer is given this manager, its seat, its path points and its seat's
			// money place, all by the seat index.
			customersList[id] = customer;
			customer.SetManager(this);
			customer.SetPlaceID(id);
			customer.SetStartPosition(startPosition[randStartPosition]);
			customer.SetEndPosition(endPosition[randEndPosition]);
			customer.SetWaitPosition(waitPosition[id]);
			customer.SetMoneyPlace(moneyPlace[id]);
			
			// Uses the order list at customersCounter. Outside the tutorial, FixedUpdate keeps
			// this index below randOrderList.Length.
			int orderSize = randOrderList[customersCounter].orderList.Count;
			customer.placeStore.orders = new GameObject [orderSize];
			
			for(int i = 0; i < orderSize; ++i)
			{
                customer.placeStore.orders[i] = menuCard.GetDish(randOrderList[customersCounter].orderList[i]);
            }

			float waitingTime = BMUserCareer.GetWaitingTime();
			
			// Each dish after the first adds the extra time. For example, a base of 30 with 10
			// extra per dish and 3 dishes gives 30 + 2 × 10 = 50.
			if(orderSize > 1)
			{
				waitingTime += (orderSize - 1) * BMUserCareer.GetAdditionalTime();
			}
			
			customer.SetWaitingTime(waitingTime);
			
			SortOrders(customer);
			
			customersCounter++;
		}

		// Sort order for customer
		// 1. Rice dishes and other dishes
		// 2. Tea dishes
		// 3. Candies dishes
		private void SortOrders(BMCustomer customer)
		{	
			// Runs after the orders are assigned and rearranges them in place.
			int orderSize = customer.placeStore.orders.Length;
			bool [] sortCheck = new bool[orderSize];
			int [] sortArray = new int[orderSize];
			GameObject[] oldOrders = new GameObject[orderSize];
			
			BMFoodContainer order;
			for(int i = 0; i < orderSize; ++i)
			{
				sortCheck[i] = false;
				oldOrders[i] = customer.placeStore.orders[i];
				order = oldOrders[i].GetComponent<BMFoodContainer>();
                // Each dish gets the priority of the first matching ingredient in its list. A dish
                // with none of these ingredients keeps the default of 0 and sorts together with
                // rice.
                for (int j = 0; j < order.ingredients.Length; ++j)
				{
					if(order.ingredients[j] == BMIngredient.Rice)
					{
						sortArray[i] = 0;
						break;
					}
					else if(order.ingredients[j] == BMIngredient.GreenTea || order.ingredients[j] == BMIngredient.WhiteTea)
					{
						sortArray[i] = 1;
						break;
					}
					else if(order.ingredients[j] == BMIngredient.Candies)
					{
						sortArray[i] = 2;
						break;
					}
				}
			}

			// A selection pass: each step takes the unused dish with the lowest priority. The
			// strict comparison keeps equal priorities in their original order. For example,
			// priorities [2, 0, 1] give the order of dishes 1, 2, 0.
			for(int i = 0; i < orderSize; ++i)
			{
				int minPriority = 1000;
				int arrayID = 0;
				
				for(int j = 0; j < orderSize; ++j)
				{
					if(!sortCheck[j] && sortArray[j] < minPriority)
					{
						minPriority = sortArray[j];
						arrayID = j;
					}
				}

				sortCheck[arrayID] = true;
				customer.placeStore.orders[i] = oldOrders[arrayID];
			}
		}
		
		/// <summary>
		/// Can be called during a level as well as from Start. It leaves randOrderList null, so the
		/// order lists have to be rebuilt afterwards, as Start does.
		/// </summary>
		public void Reset()
		{
			createTime = 0.0f;
			customersCounter = 0;
			
			menuCard.UpdateAvailableDishes();
			
			// Assumes GetAvailableSize equals the number of dishes for which IsAvailable is true,
			// because the loop below fills the array in compacted order.
			availableOrders = new GameObject[menuCard.GetAvailableSize()];
			availableOrdersFC = new BMFoodContainer[availableOrders.Length];
			
			int availableID = 0;
            for (int i = 0; i < menuCard.dishes.Length; ++i)
            {
                if (menuCard.IsAvailable(i))
                {
					availableOrders[availableID] = menuCard.dishes[i];
					availableOrdersFC[availableID] = availableOrders[availableID].GetComponent<BMFoodContainer>();
					availableID++;
				}
			}
			
			// Frees every seat and resets its money place with its own index.
			for(int i = 0; i < emptyPlace.Length; ++i)
			{
				emptyPlace[i] = true;
				moneyPlace[i].Reset();
				moneyPlace[i].SetMoneyID(i);
			}
			
			// Destroys every seated customer through BMCustomer.Destroy.
			for(int i = 0; i < customersList.Length; ++i)
			{
				if(customersList[i] != null)
				{
					customersList[i].Destroy();
				}
			}

            if (randOrderList != null)
            {
                for (int i = 0; i < randOrderList.Length; ++i)
                {
                    randOrderList[i].orderList.Clear();
                    randOrderList[i].Clear();
                    randOrderList[i].orderList = null;
                    randOrderList[i] = null;
                }
            }
            randOrderList = null;
        }	

		/// <summary>
		/// Makes up to 10 random picks for a source that is not already playing. If all 10 picks
		/// land on busy sources, no sound plays.
		/// </summary>
		private void PlayVoice(AudioSource[] voice)
		{
			for(int cnt = 0; cnt < 10; ++cnt)
			{
				int voiceID = Random.Range(0, voice.Length);
				if(!voice[voiceID].isPlaying)
				{
					voice[voiceID].Play();
					break;
				}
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
		/// Returns a new copy of the order background prefab saved in Start.
		/// </summary>
		public static GameObject GetOrderBackground()
		{
			return Instantiate(orderBG);
        }

        /// <summary>
        /// Only the tip decides the prefab: a tip above 0 uses the second cash prefab, otherwise
        /// the first.
        /// </summary>
        public static GameObject GetObjectForMoney(int money , int tip)
		{
			if(tip > 0)
			{
				return Instantiate(cashObj[1]);
            }

            return Instantiate(cashObj[0]);
        }

        /// <summary>
        /// The new timer is parented to the gameplay canvas saved in Start.
        /// </summary>
        public static GameObject GetCustomerTimer()
        {
            GameObject obj = Instantiate(timerPrefab);
            obj.transform.parent = canvas.transform;
            return obj;
        }
    }
}
