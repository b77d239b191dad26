/*
 * Runs the customer queue for a level: Start loads order lists and the spawn delay from
 * BMUserCareer. FixedUpdate then waits for a free place and calls CreateCustomer, which
 * instantiates a customer prefab and gives it the next order. Free places are shared through the
 * static emptyPlace array and the customersList array, and a place is reused only when both mark
 * it free. Reset must follow the array allocation in Start and leaves randOrderList null until
 * Start reloads it. Static helpers instantiate money, order background and timer objects from
 * prefabs captured in Start.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalleNo.BurgerManager {
	public class BMCustomerManager : MonoBehaviour {
	
		/// <summary>
		/// True per place while that place is free; static and so shared by every manager instance.
		/// </summary>
		public static bool[] emptyPlace;
		public BMMenuCard menuCard;
		public bool differentCustomers = true;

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
		/// Money prefabs: index 0 without tip, index 1 with tip.
		/// </summary>
		private static GameObject[] cashObj;
        private float createDelay;
		/// <summary>
		/// Time gathered toward the next spawn, only while a place is free and orders remain.
		/// </summary>
		private float createTime;
		private GameObject[] availableOrders;
		private BMFoodContainer[] availableOrdersFC;
		private BMCustomer[] customersList;
        /// <summary>
        /// Orders for the level, handed out in sequence through customersCounter.
        /// </summary>
        private CustomerOrder[] randOrderList;
		/// <summary>
		/// Customers spawned so far and the index of the next order.
		/// </summary>
		private int customersCounter = 0;
		private static GameObject orderBG;
		private static GameObject canvas;
		private static GameObject timerPrefab;

		/// <summary>
		/// When set, the next eligible fixed step spawns immediately.
		/// </summary>
		private bool forceCallCustomer = false;

		void Start () {
			forceCallCustomer = false;
			if (moneyPlace.Length != waitPosition.Length) {
				Debug.Log ("CustomerManager Error!");
			}
			// Allocated before Reset because Reset iterates both arrays.
			emptyPlace = new bool[moneyPlace.Length];
			customersList = new BMCustomer[moneyPlace.Length];
			cashObj = new GameObject[moneyPrefab.Length];
			for (int i=0; i<cashObj.Length; i++) {
				cashObj [i] = moneyPrefab [i];
			}
			// Reset empties randOrderList, so the level's orders are read after it.
			Reset ();
            int levelID = BMUserCareer.GetCurrentLevelID();
            BMUserCareer.UpdateWaitingTime();
            BMUserCareer.UpdateTipAmount();
            BMLevelInfo level = BMUserCareer.levelInfo[levelID];
			int orderListCount = level.orderList.Count;
            BMGameplayManager.SetCustomers (orderListCount);
			randOrderList = new CustomerOrder[orderListCount];
			for (int i=0; i < orderListCount; i++) {
				randOrderList [i] = new CustomerOrder ();
				int order = 0;
				// Takes the first three slots of each level entry and drops zeros, so {2, 0, 5}
				// becomes a two-dish order.
				for (int j=0; j<3; j++) {
					order = level.orderList[i].order[j];
					if (order > 0) {
						randOrderList [i].orderList.Add (order);
					}
				}
			}

			menuCard.UpdateFoodCurrentPrice ();
            createDelay = BMUserCareer.levelInfo[levelID].customerDelay;

            // The first customer arrives roughly two seconds after the level starts.
            createTime = createDelay - 2f;

            orderBG = orderBackground;
			canvas = gameplayCanvas;
			timerPrefab = customerTimerPrefab;
		}

		/// <summary>
		/// The flag is only checked when a place is free and orders are left, so it waits until
		/// then.
		/// </summary>
		public void CallNextCustomer(){
			forceCallCustomer = true;
		}

		void FixedUpdate () {
			if (BMGameplayManager.pause) {
				return;
			}
			if (BMTutorial.isTutorial) {
				if (BMTutorial.tutorialID == BMTutorial.tutorialWelcome) {
					return;
				}
				// The tutorial fills place 1 for the cake, pizza and deep fryer steps and place 0
				// for serving and payment, then skips the timed spawning.
				if (BMTutorial.tutorialID == BMTutorial.tutorialTakeCake || 
					BMTutorial.tutorialID == BMTutorial.tutorialCreatePizza ||
					BMTutorial.tutorialID == BMTutorial.tutorial_UsingDeepFryier_MoveRawFriesToDeepFryier) {
					if (emptyPlace[1]) {
						CreateCustomer(1);
					}
				} else if (BMTutorial.tutorialID == BMTutorial.tutorialGivePizza ||
					BMTutorial.tutorialID == BMTutorial.tutorialTakeMoney ||
					BMTutorial.tutorialID == BMTutorial.tutorialGiveJuice) {
					if (emptyPlace[0]) {
						CreateCustomer(0);
					}
				}
				return;
			}
			bool checkCreateTime = false;
            // With an empty shop and a counter more than three seconds behind, it jumps to three
            // seconds before the delay. A delay of 12 and a counter of 2 leave 3 s instead of 10.
            if (createTime + 3 < createDelay)
            {
                bool noCustomer = true;
                for(int i=0; i<emptyPlace.Length; i++)
                {
                    if(customersList[i] != null)
                    {
                        noCustomer = false;
                        break;
                    }
                }
                if(noCustomer)
                {
                    createTime = createDelay - 3f;
                }
            }
			// Nothing is spawned once customersCounter reaches the number of orders.
			if (customersCounter < randOrderList.Length) {
				for (int i=0; i<emptyPlace.Length; i++) {
					if (emptyPlace [i] && customersList [i] == null) {
						checkCreateTime = true;
						break;
					}
				}
			} 
			if (checkCreateTime) {
				createTime += Time.fixedDeltaTime;
				// Either the counter reached the delay or CallNextCustomer forced the spawn.
				if (createTime >= createDelay || forceCallCustomer) {
					forceCallCustomer = false;
					// The next wait becomes 80–100% of the delay; with 10 s the counter restarts
					// between 0 and 2.
					createTime = Random.Range (0, createDelay * 0.2f);
					int freeCount = 0;
					for (int i = 0; i < emptyPlace.Length; i++) {
						if (emptyPlace [i] && customersList[i] == null) {
							freeCount++;
						}
					}
					// The integer Random.Range excludes its upper bound, so placeID is the
					// position of one free place among all free ones, counted in the loop below.
					int placeID = Random.Range (0, freeCount);
					int counter = 0;
					for (int i = 0; i < emptyPlace.Length; i++) {
						if (emptyPlace [i] && customersList[i] == null) {
							if (counter == placeID) {
								CreateCustomer (i);
								break;
							} else {
								counter++;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Generates random orders whose total price ends in [dishesPrice, dishesPrice +
		/// averageDishPrice). Entries are indices into availableOrders.
		/// </summary>
		private void CreateOrders(int dishesPrice, float dishesPerCustomer){
			
			float averageDishPrice = 0;
			BMFoodContainer foodContainer = null;
			for (int i = 0; i < availableOrders.Length; i++) {
				averageDishPrice += availableOrdersFC [i].price;
			}
			averageDishPrice = averageDishPrice/availableOrders.Length;
			float dishPerCustomer = Mathf.Clamp (dishesPerCustomer, 1, 3);
			// Customer count is the budget over the price of an average order: 90 / (6 × 1.5) = 10
			// customers.
			int customerCount = (int) Mathf.Floor (dishesPrice / (averageDishPrice * dishPerCustomer));
			BMGameplayManager.SetCustomers (customerCount);
			Debug.Log ("Customers Info: " + customerCount + "  " + dishesPrice + " dishes avg: " + averageDishPrice + "  DishesPerCustomer: " + dishPerCustomer);
			
			if (randOrderList != null) {
				for (int i = 0; i < randOrderList.Length; i++) {
					randOrderList [i].orderList.Clear ();
					randOrderList [i].Clear ();
					randOrderList [i].orderList = null;
					randOrderList [i] = null;
				}
			}
			randOrderList = null;

			randOrderList = new CustomerOrder[customerCount];
			for (int i = 0; i < customerCount; i++) {
				randOrderList [i] = new CustomerOrder ();
			}
			bool iteration = false;
			float orderPriceSum = 0;
			// Each customer begins with one random dish, so every order starts non-empty.
			for (int i = 0; i < customerCount; i++) {
				int orderSize = Random.Range (0, availableOrders.Length);
				orderPriceSum += availableOrdersFC [orderSize].price;
				randOrderList [i].orderList.Add (orderSize);
			}

			int iter = 0;
			// Each pass adjusts the sum by one dish until it falls inside the window, or for about
			// 1000 passes.
			while (!iteration) {
				iter++;
				if (iter > 1000) {
					iteration = true;
				}
				if (orderPriceSum < dishesPrice) {
					int minOrderCount = GetMinCustomerOrders ();
					// If every order already has three dishes, the cheapest dish overall is
					// dropped so that a random one can be added on a later pass.
					if (minOrderCount >= 3) {
						float minPrice = 0;
						int customerMinPrice = 0;
						int minPriceDishID = 0;
						for (int custID = 0; custID < customerCount; custID++) {
							for (int i = 0, orderSize = randOrderList [custID].orderList.Count; i < orderSize; i++) {
								foodContainer = availableOrdersFC [randOrderList [custID].orderList [i]];
								if ((custID == 0 && i == 0) ||
								   minPrice > foodContainer.price) {
									minPrice = foodContainer.price;
									customerMinPrice = custID;
									minPriceDishID = i;
								}
							}
						}
						orderPriceSum -= availableOrdersFC [randOrderList [customerMinPrice].orderList [minPriceDishID]].price;
						randOrderList [customerMinPrice].orderList.RemoveAt (minPriceDishID);
					} else {
						// A random dish goes to one of the smallest orders that lacks it; if none
						// qualifies, this pass does nothing.
						int randDishID = Random.Range (0, availableOrders.Length);
						List<int> customersList = GetOrderListWithParams (minOrderCount, randDishID);
						if (customersList.Count > 0) {
							int randCustomer = Random.Range (0, customersList.Count);
							orderPriceSum += availableOrdersFC [randDishID].price;
							randOrderList [customersList [randCustomer]].orderList.Add (randDishID);
						}
					}
				} else if (orderPriceSum >= dishesPrice + averageDishPrice) {
					int maxOrderCount = GetMaxCustomerOrders ();
					// With every order at one dish, the priciest dish is replaced instead of
					// removed so no order becomes empty.
					if (maxOrderCount <= 1) {
						float maxPrice = 0;
						int customerMaxPrice = 0;
						int maxPriceDishID = 0;
						for (int custID = 0; custID < customerCount; custID++) {
							for (int i = 0, orderSize = randOrderList [custID].orderList.Count; i < orderSize; i++) {
								foodContainer = availableOrdersFC [randOrderList [custID].orderList [i]];
								if ((custID == 0 && i == 0) ||
								    maxPrice < foodContainer.price) {
									maxPrice = foodContainer.price;
									customerMaxPrice = custID;
									maxPriceDishID = i;
								}
							}
						}
						// First dish in menu order that is strictly cheaper; -1 leaves the orders
						// unchanged.
						int cheaperDish = SearchCheaperDish (maxPrice);
						if (cheaperDish >= 0) {
							orderPriceSum -= availableOrdersFC [randOrderList [customerMaxPrice].orderList [maxPriceDishID]].price;
							randOrderList [customerMaxPrice].orderList.RemoveAt (maxPriceDishID);
							orderPriceSum += availableOrdersFC [cheaperDish].price;
							randOrderList [customerMaxPrice].orderList.Add (cheaperDish);
						}
					} else {
						// A random customer among those with the largest order loses a dish.
						List<int> customerMiorOrder = GetOrderListWithMinOrderSize (maxOrderCount);
						if (customerMiorOrder.Count > 0) {
							int randCustomerID = Random.Range (0, customerMiorOrder.Count);
							int custID = customerMiorOrder [randCustomerID];
							int custOrderSize = randOrderList [custID].orderList.Count;
							float minPrice = 0;
							int minPriceDishID = 0;
							for (int i = 0; i < custOrderSize; i++) {
								foodContainer = availableOrdersFC [randOrderList [custID].orderList [i]];
								// Despite the variable names, this loop keeps the highest price,
								// so the most expensive dish of that customer is removed.
								if ((i == 0) ||
									minPrice < foodContainer.price) {
									minPrice = foodContainer.price;
									minPriceDishID = i;
								}
							}
							orderPriceSum -= minPrice;
							randOrderList [custID].orderList.RemoveAt (minPriceDishID);
						}
					}
				} else {
					iteration = true;
				}
			}
			Debug.Log("OrderSum: " + orderPriceSum);

		}

		public BMCustomer[] GetCustomerList(){
			return this.customersList;
		}

		/// <summary>
		/// Minimum order size, or 0 for an empty order list.
		/// </summary>
		private int GetMinCustomerOrders(){
			int minOrder = 0;
			for (int i = 0; i < randOrderList.Length; i++) {
				if (i == 0 || randOrderList [i].orderList.Count < minOrder) {
					minOrder = randOrderList [i].orderList.Count;
				}
			}
			return minOrder;
		}

		private int GetMaxCustomerOrders(){
			int maxOrder = 0;
			for (int i = 0; i < randOrderList.Length; i++) {
				if (i == 0 || randOrderList [i].orderList.Count > maxOrder) {
					maxOrder = randOrderList [i].orderList.Count;
				}
			}
			return maxOrder;
		}

		/// <summary>
		/// Called with the smallest order size, so only the smallest orders that do not yet contain
		/// the dish are returned.
		/// </summary>
		private List<int> GetOrderListWithParams(int maxOrderSize, int notContainsOrderID){
			List<int> result = new List<int> ();
			for (int i = 0; i < randOrderList.Length; i++) {
				if (randOrderList [i].orderList.Count <= maxOrderSize &&
				   !FindOrderID (randOrderList[i].orderList, notContainsOrderID)) {
					result.Add (i);
				}
			}
			return result;
		}

		private List<int> GetOrderListWithMinOrderSize(int minOrderSize){
			List<int> result = new List<int> ();
			for (int i = 0; i < randOrderList.Length; i++) {
				if (randOrderList [i].orderList.Count >= minOrderSize) {
					result.Add (i);
				}
			}
			return result;
		}

		private bool FindOrderID(List<int> list, int orderID){
			for (int i = 0; i < list.Count; i++) {
				if (list [i] == orderID) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first cheaper dish by menu index, which need not be the cheapest.
		/// </summary>
		private int SearchCheaperDish(float price){
			for (int i = 0; i < availableOrdersFC.Length; i++) {
				if (price > availableOrdersFC [i].price) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Total count of one ingredient across the listed availableOrders dishes, counting repeats
		/// within a dish.
		/// </summary>
		private int CountIngredients(List<int> list, BMIngredient ingredient){
			int result = 0;
			for (int i= 0, orderSize = list.Count; i < orderSize; i++) {
				BMFoodContainer foodContainer = availableOrders [list [i]].GetComponent<BMFoodContainer> ();
				for (int k = 0; k < foodContainer.ingredients.Length; k++) {
					if (foodContainer.ingredients [k] == ingredient) {
						result++;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Uses randOrderList[customersCounter]; the timed path guarantees this index is in range
		/// before calling.
		/// </summary>
		public void CreateCustomer(int id){
			emptyPlace [id] = false;
			int startID = Random.Range (0, this.startPosition.Length);
			int endID = Random.Range (0, endPosition.Length);
			int customerID = 0;
			// These tutorial steps force start point 1 and end point 0, so at least two start
			// positions are required.
			if (BMTutorial.isTutorial) {
				if (BMTutorial.tutorialID == BMTutorial.tutorialTakeCake || 
					BMTutorial.tutorialID == BMTutorial.tutorialCreatePizza) {
					startID = 1;
					endID = 0;
				} else if (BMTutorial.tutorialID == BMTutorial.tutorialGivePizza ||
					BMTutorial.tutorialID == BMTutorial.tutorialTakeMoney ||
					BMTutorial.tutorialID == BMTutorial.tutorialGiveJuice) {
					startID = 1;
					endID = 0;
				}
			}
			bool iteration = false;
			// Redraws a prefab until its body and head sprites both differ from those of every
			// customer present.
			while (!iteration) {
				customerID = Random.Range (0, customers.Length);
				if (differentCustomers) {
					Sprite body = customers [customerID].GetComponent<BMCustomer> ().bodySprite.sprite;
					Sprite head = customers [customerID].GetComponent<BMCustomer> ().headSprite.sprite;
					for (int i = 0; i < customersList.Length; i++) {
						if (customersList [i] != null) {
							if (customersList [i].bodySprite.sprite == body || customersList [i].headSprite.sprite == head) {
								break;
							}
						}
						// Only reached at the last slot when no conflict broke the loop, which
						// accepts the prefab.
						if (i == customersList.Length - 1) {
							iteration = true;
						}
					}
				} else {
					iteration = true;
				}
			}
			Vector3 startPosition = new Vector3 (this.startPosition [startID].x, this.startPosition [startID].y, 0);
			GameObject newCustomer = Instantiate<GameObject> (customers [customerID], startPosition, Quaternion.identity);
			BMCustomer customer = newCustomer.GetComponent<BMCustomer> ();
			customersList [id] = customer;

			customer.SetManager (this);
			customer.SetPlaceID (id);
			customer.SetStartPosition (this.startPosition [startID]);
			customer.SetEndPosition (endPosition [endID]);
			customer.SetWaitPosition (waitPosition [id]);
			customer.SetMoneyPlace (moneyPlace [id]);

			// Each order entry is turned into a dish object by menuCard.GetDish.
			int orderCount = randOrderList [customersCounter].orderList.Count;
			customer.placeStore.orders = new GameObject[orderCount];
			for (int i = 0; i < orderCount; i++) {
				customer.placeStore.orders [i] = menuCard.GetDish (randOrderList [customersCounter].orderList [i]);
			}
            float waitingTime = BMUserCareer.GetWaitingTime() ;
            // Patience grows by GetAdditionalTime for each dish after the first; 20 s base with 4
            // s extra gives 28 s for three dishes.
            if (orderCount > 1) {
                waitingTime +=( orderCount - 1) * BMUserCareer.GetAdditionalTime();
            }
            customer.SetWaitingTime (waitingTime);
			SortOrders (customer);

			customersCounter++;
		}

		/// <summary>
		/// Orders the customer's dishes by a weight taken from their ingredients.
		/// </summary>
		private void SortOrders(BMCustomer customer){
			int orderSize = customer.placeStore.orders.Length;
			bool[] newOrderFlag = new bool[orderSize];
			int[] orderWeight = new int[orderSize];
			GameObject[] orderList = new GameObject[orderSize];

			for (int i = 0; i < orderSize; i++) {
				newOrderFlag [i] = false;
				orderList [i] = customer.placeStore.orders [i];
				BMFoodContainer order = orderList [i].GetComponent<BMFoodContainer> ();
				// The first of the three ingredients found sets the weight: round cake 0, square
				// cake 1, juice 2. A dish with none of them keeps weight 0.
				for (int j = 0; j < order.ingredients.Length; j++) {
					if (order.ingredients [j] == BMIngredient.CakeRound) {
						orderWeight [i] = 0;
						break;
					} else if (order.ingredients [j] == BMIngredient.CakeSquare) {
						orderWeight [i] = 1;
						break;
					} else if (order.ingredients [j] == BMIngredient.Juice) {
						orderWeight [i] = 2;
						break;
					}
				}
			}
			// Selection by lowest unused weight, ties to the lower index. Dishes with juice, round
			// cake and square cake come out as round cake, square cake, juice.
			for (int i = 0; i < orderSize; i++) {
				int maxWeight = 1000;
				int curOrderID = 0;
				for (int j = 0; j < orderSize; j++) {
					if (!newOrderFlag [j] && orderWeight [j] < maxWeight) {
						maxWeight = orderWeight [j];
						curOrderID = j;
					}
				}
				newOrderFlag [curOrderID] = true;
				customer.placeStore.orders [i] = orderList [curOrderID];
			}
		}

		/// <summary>
		/// Clears counters, rebuilds the available dishes in menu order, frees all places and
		/// destroys customers present.
		/// </summary>
		public void Reset(){
			createTime = 0;
			customersCounter = 0;
			menuCard.UpdateAvailableDishes ();
			availableOrders = new GameObject[menuCard.GetAvailableSize()];
            availableOrdersFC = new BMFoodContainer[availableOrders.Length];
			int counter = 0;

			for (int i = 0; i < menuCard.dishes.Length; i++) {
				if (menuCard.IsAvailable(i)) {
					availableOrders [counter] = menuCard.dishes [i];
					availableOrdersFC [counter] = availableOrders [counter].GetComponent<BMFoodContainer> ();
					counter++;
				}
			}
			for (int i = 0; i < emptyPlace.Length; i++) {
				emptyPlace [i] = true;
				moneyPlace [i].Reset ();
				moneyPlace [i].SetMoneyID (i);
			}
			for (int i = 0; i < customersList.Length; i++) {
				if (customersList [i] != null) {
					customersList [i].Destroy ();
				}
			}
			// Empties and drops the previous orders; randOrderList stays null until Start refills
			// it.
			if (randOrderList != null) {
				for (int i = 0; i < randOrderList.Length; i++) {
					randOrderList [i].orderList.Clear ();
					randOrderList [i].Clear ();
					randOrderList [i].orderList = null;
					randOrderList [i] = null;
				}
			}
			randOrderList = null;
		}

		/// <summary>
		/// Up to ten random picks; the first idle source plays, otherwise no voice is heard.
		/// </summary>
		private void PlayVoice(AudioSource[] voice){
			for (int i = 0; i < 10; i++) {
				int randomID = Random.Range (0, voice.Length);
				if (!voice [randomID].isPlaying) {
					voice [randomID].Play ();
					break;
				}
			}
		}

		public void PlayMaleHappy(){
			PlayVoice (maleVoiceHappy);
		}

		public void PlayMaleAngry(){
			PlayVoice (maleVoiceAngry);
		}

		public void PlayFemaleHappy(){
			PlayVoice (femaleVoiceHappy);
		}

		public void PlayFemaleAngry(){
			PlayVoice (femaleVoiceAngry);
		}

		public static GameObject GetOrderBackground(){
			return Instantiate<GameObject> (orderBG);
		}
	
		/// <summary>
		/// The prefab depends only on whether a tip was given; the amount is ignored.
		/// </summary>
		public static GameObject GetObjectForMoney(int money, int tip){
			if (tip <= 0) {
				return Instantiate<GameObject> (cashObj [0]);
			} else {
				return Instantiate<GameObject> (cashObj [1]);
			}
		}

		/// <summary>
		/// Assigning transform.parent keeps the world position. Unlike the breakfast manager, the
		/// timer is not activated here.
		/// </summary>
		public static GameObject GetCustomerTimer(){
			GameObject timer = Instantiate<GameObject> (timerPrefab);
			timer.transform.parent = canvas.transform;
			return timer;
		}

		/// <summary>
		/// A customer's dish entries; Start fills at most three per level entry.
		/// </summary>
		public class CustomerOrder{
			public List<int> orderList = new List<int>();

			public CustomerOrder(){
			}

			public void Clear(){
				orderList.Clear ();
			}
		}

	}
}
