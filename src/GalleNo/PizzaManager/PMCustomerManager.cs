/*
 * Spawns customers into a fixed set of counter places during a level, gives each the next order
 * from a prepared list, and hands out shared prefabs through static accessors. Start sizes the
 * per-place arrays, calls Reset, copies the level's orders into randOrderList, and then fills the
 * static prefab fields. From then on, FixedUpdate advances a spawn timer while some place is free,
 * then picks a random free place for CreateCustomer. CreateCustomer configures the new customer
 * and advances customersCounter through randOrderList. CreateOrders is a separate generator that
 * builds orders to meet a price target by adding, removing or swapping dishes. The static getters
 * rely on fields that Start assigns, so Start has to run first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalleNo.PizzaManager
{
	public class PMCustomerManager : MonoBehaviour {
		/// <summary>
		/// One flag per place, sized from moneyPlace in Start and shared by every instance;
		/// FixedUpdate treats a place as free only when this flag is true and its customersList
		/// slot is null.
		/// </summary>
		public static bool[] emptyPlace;
		public PMMenuCard menuCard;
		/// <summary>
		/// Static copies of inspector references, assigned in Start so the static factory methods
		/// at the end of the class can use them.
		/// </summary>
		private static GameObject[] cashObj;
		private static GameObject orderBG;
		private static GameObject canvas;
		private static GameObject timerPrefab;

		/// <summary>
		/// Seconds between spawns, taken from the level's customerDelay.
		/// </summary>
		private float createDelay=0f;
		public PMPlaceStore[] moneyPlace;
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
		public bool differentCustomers = true;

		/// <summary>
		/// Spawn timer in seconds; it only counts up while a place is free.
		/// </summary>
		private float createTime;
		/// <summary>
		/// availableOrdersFC[i] is the PMFoodContainer of availableOrders[i]; CreateOrders stores
		/// indexes into these arrays as dish ids.
		/// </summary>
		GameObject[] availableOrders;
		PMFoodContainer[] availableOrdersFC;
		private PMCustomer[] customersList;
		/// <summary>
		/// One entry per customer of the level, consumed in sequence by customersCounter.
		/// </summary>
		private PMCustomerManager.CustomerOrder[] randOrderList;
		private int customersCounter = 0;

		/// <summary>
		/// Set by CallNextCustomer; it makes the next FixedUpdate that finds a free place spawn at
		/// once, without waiting out the timer.
		/// </summary>
		private bool forceCallCustomer;

		// Use this for initialization
		void Start () {
			forceCallCustomer = false;
			// The mismatch is only logged; moneyPlace sets the array sizes, while waitPosition is
			// indexed by the same place id in CreateCustomer.
			if(moneyPlace.Length!=waitPosition.Length)
			{
				Debug.Log("CustomerManager Error!");
			}
			emptyPlace = new bool[moneyPlace.Length];
			customersList = new PMCustomer[moneyPlace.Length];
		
			// GetObjectForMoney reads indexes 0 and 1, so tipped payments need at least two
			// prefabs here.
			cashObj = new GameObject[moneyPrefab.Length];
			for(int i=0; i<cashObj.Length; i++)
			{
				cashObj[i] = moneyPrefab[i];
			}

			// Reset loops over emptyPlace and customersList, so both must already exist; it also
			// leaves randOrderList null, which is why the list is rebuilt below.
			Reset();
			int curLevelID = PMUserCareer.GetCurrentLevelID();
			PMUserCareer.UpdateWaitingTime();
			PMUserCareer.UpdateTipAmount();
			PMLevelInfo levelInfo = PMUserCareer.levelInfo[curLevelID];
			int customersNum = levelInfo.orderList.Count;
			PMGameplayManager.SetCustomers(customersNum);
			randOrderList = new PMCustomerManager.CustomerOrder[customersNum];
			for(int i=0; i<customersNum; i++)
			{
				randOrderList[i] = new PMCustomerManager.CustomerOrder();
				int orderID=0;
				// Each level order has three slots, and ids of zero or below mark an empty slot;
				// {4, 0, 2} becomes the list [4, 2]. These ids later go to menuCard.GetDish.
				for(int j=0; j<3; j++)
				{
					orderID = levelInfo.orderList[i].order[j];
					if(orderID>0)
					{
						randOrderList[i].orderList.Add(orderID);
					}
				}
			}

			menuCard.UpdateFoodCurrentPrice();
			createDelay = PMUserCareer.levelInfo[curLevelID].customerDelay;
			// Starting two seconds short of the delay lets the first customer arrive about two
			// seconds after a place becomes free.
			createTime = createDelay - 2f;
			orderBG = orderBackground;
			canvas = gameplayCanvas;
			timerPrefab = customerTimerPrefab;
		}

		public void CallNextCustomer()
		{
			forceCallCustomer = true;
		}

		void FixedUpdate () {
			if(PMGameplayManager.pause)
				return;
			if(PMTutorial.isTutorial)
			{
				if(PMTutorial.tutorialID == PMTutorial.tutorialWelcome)
				{
					//do nothing
					return;
				}
				else if(PMTutorial.tutorialID == PMTutorial.tutorialTakeCake || PMTutorial.tutorialID == PMTutorial.tutorialCreatePizza)
				{
					// In the tutorial each step spawns into one fixed place, and only the
					// emptyPlace flag is checked.
					if(emptyPlace[1])
					{
						CreateCustomer(1);
					}
				}
				else if(PMTutorial.tutorialID == PMTutorial.tutorialGivePizza || PMTutorial.tutorialID == PMTutorial.tutorialTakeMoney || PMTutorial.tutorialID == PMTutorial.tutorialGiveJuice)
				{
					if(emptyPlace[0])
					{
						CreateCustomer(0);
					}
				}
				// Tutorial steps never reach the timer logic below.
				return;
			}

			bool canCreate = false;
			// With more than three seconds left and nobody at any place, the timer jumps ahead so
			// the next customer arrives within three seconds; for example, delay 10 and timer 2
			// becomes timer 7.
			if(createTime+3f<createDelay)
			{
				bool emptyPlaces=true;
				for(int i=0; i<emptyPlace.Length;i++)
				{
					if(customersList[i] != null)
					{
						emptyPlaces=false;
						break;
					}
				}
				if(emptyPlaces)
				{
					createTime = createDelay - 3f;
				}
			}
	
			// Once customersCounter reaches the number of level orders, no more customers are
			// spawned.
			if(customersCounter<randOrderList.Length)
			{
				for(int i=0; i<emptyPlace.Length;i++)
				{
					if(emptyPlace[i] && customersList[i]==null)
					{
						canCreate = true;
						break;
					}
				}
			}
			if(canCreate)
			{
				createTime += Time.fixedDeltaTime;
				if(createTime>=createDelay || forceCallCustomer)
				{
					forceCallCustomer = false;
					// The timer restarts with a random head start of up to 20% of the delay, so
					// the next gap is between 80% and 100% of createDelay; with a delay of 10,
					// that is 8 to 10 seconds.
					createTime = Random.Range(0f, createDelay*0.2f);
					int num = 0;
					for(int i=0; i<emptyPlace.Length;i++)
					{
						if(emptyPlace[i] && customersList[i]==null)
						{
							num++;
						}
					}
					// Picks uniformly among the free places by counting them, drawing an index,
					// then walking to that free place; with places 0 and 2 free and curPlace 1,
					// place 2 is chosen.
					int curPlace = Random.Range(0, num);
					int emptyPlaceId = 0;
					for(int i=0; i<emptyPlace.Length;i++)
					{
						if(emptyPlace[i] && customersList[i]==null)
						{
							if(curPlace==emptyPlaceId)
							{
								CreateCustomer(i);
								break;
							}
							else
							{
								emptyPlaceId++;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The customer count comes from the price target: dishesPrice / (average price × dishes
		/// per customer clamped to 1..3). Target 100, average 5 and 2 per customer gives 10
		/// customers. Each customer starts with one random dish, and then the loop adjusts until
		/// the total lies in [dishesPrice, dishesPrice + avgDishPrice).
		/// </summary>
		private void CreateOrders(int dishesPrice, float dishesPerCustomer)
		{
			float avgDishPrice = 0f;
			for(int i=0; i<availableOrders.Length; i++)
			{
				avgDishPrice += availableOrdersFC[i].price;
			}
			avgDishPrice /= availableOrders.Length;
			float avgDishesPerCustomer = Mathf.Clamp(dishesPerCustomer, 1f, 3f);
			int customersNum = (int)Mathf.Floor(dishesPrice/(avgDishPrice*avgDishesPerCustomer));
			PMGameplayManager.SetCustomers(customersNum);
			Debug.Log("Customers Info: "+customersNum+"  "+dishesPrice+" dishes avg: "+avgDishPrice+"  DishesPerCustomer: "+avgDishesPerCustomer);

			//Clear order list
			if(randOrderList!=null)
			{
				for(int i=0; i<randOrderList.Length; i++)
				{
					randOrderList[i].orderList.Clear();
					randOrderList[i].Clear();
					randOrderList[i].orderList = null;
					randOrderList[i] = null;
				}
			}
				
			randOrderList = null;
			randOrderList = new PMCustomerManager.CustomerOrder[customersNum];
			for(int i=0; i<customersNum; i++)
			{
				randOrderList[i] = new PMCustomerManager.CustomerOrder();
			}

			bool fixConditions = false;
			float orderPrice = 0f;

			for(int i=0; i<customersNum; i++)
			{
				int randOrderID = Random.Range(0, availableOrders.Length);
				orderPrice += availableOrdersFC[randOrderID].price;
				randOrderList[i].orderList.Add(randOrderID);
			}
			int iteration = 0;
			while(!fixConditions)
			{
				iteration++;
				// After 1000 iterations the flag is set, but the rest of this pass still runs once
				// before the loop exits.
				if(iteration>1000)
				{
					fixConditions=true;
				}
				if(orderPrice<dishesPrice)
				{
					// When the total is too low and some order has fewer than three dishes, the
					// code adds a random dish to a random order that is no larger than the
					// smallest one and lacks that dish. If no order qualifies, this pass changes
					// nothing.
					int minCustomerOrders = GetMinCustomerOrders();

					if(minCustomerOrders<3)
					{
						int randomOrderID = Random.Range(0, availableOrders.Length);
						// This local list shadows the field; the field is reached through
						// this.randOrderList.
						List<int> randOrderList = GetOrderListWithParams(minCustomerOrders, randomOrderID);
						//Add dish to order
						if(randOrderList.Count>0)
						{
							int listID = Random.Range(0, randOrderList.Count);
							orderPrice += availableOrdersFC[randomOrderID].price;
							this.randOrderList[randOrderList[listID]].orderList.Add(randomOrderID);
						}
					}
					else
					{
						// Every order already holds three dishes, so the single cheapest dish
						// across all orders is removed; this makes that order short enough for the
						// branch above on a later pass.
						float minOrderPrice=0f;
						int minCustomerListId=0;
						int minOrderListId=0;
						PMFoodContainer tempContainer = null;
						for(int i=0; i<customersNum; i++)
						{
							for(int j=0, count=this.randOrderList[i].orderList.Count; j<count; j++)
							{
								tempContainer = availableOrdersFC[this.randOrderList[i].orderList[j]];
								if((i==0 && j==0) || minOrderPrice>tempContainer.price)
								{
									minOrderPrice = tempContainer.price;
									minCustomerListId=i;
									minOrderListId = j;
								}
							}
						}
						orderPrice -= availableOrdersFC[this.randOrderList[minCustomerListId].orderList[minOrderListId]].price;
						this.randOrderList[minCustomerListId].orderList.RemoveAt(minOrderListId);
					}
				}
				else if(orderPrice>=dishesPrice+avgDishPrice)
				{
					// When the total is too high and no order has more than one dish, the most
					// expensive dish is swapped for the first cheaper dish that SearchCheaperDish
					// finds. Otherwise the most expensive dish is removed from a random order of
					// the largest size.
					int maxCustomerOrders = GetMaxCustomerOrders();
					if(maxCustomerOrders<=1)
					{
						//Replace dish with EXPENSIVE on its analog, if it exist
						float maxOrderPrice=0f;
						int maxCustomerListId=0;
						int maxOrderListId=0;
						PMFoodContainer tempContainer = null;
						for(int i=0; i<customersNum; i++)
						{
							for(int j=0, count=this.randOrderList[i].orderList.Count; j<count; j++)
							{
								tempContainer = availableOrdersFC[this.randOrderList[i].orderList[j]];
								if((i==0 && j==0) || maxOrderPrice<tempContainer.price)
								{
									maxOrderPrice = tempContainer.price;
									maxCustomerListId=i;
									maxOrderListId = j;
								}
							}
						}
						int cheaperDishID = SearchCheaperDish(maxOrderPrice);
						if(cheaperDishID>=0)
						{
							orderPrice -= availableOrdersFC[this.randOrderList[maxCustomerListId].orderList[maxOrderListId]].price;
							this.randOrderList[maxCustomerListId].orderList.RemoveAt(maxOrderListId);
							
							orderPrice += availableOrdersFC[cheaperDishID].price;
							this.randOrderList[maxCustomerListId].orderList.Add(cheaperDishID);
						}
					}
					else
					{
						// Because maxCustomerOrders is the largest size, the >= test selects
						// exactly the orders of that size.
						List<int> randOrderList = GetOrderListWithMinOrderSize(maxCustomerOrders);
						if(randOrderList.Count>0)
						{
							int listID = Random.Range(0, randOrderList.Count);
							int curOrder = randOrderList[listID];
							int orderListCount = this.randOrderList[curOrder].orderList.Count;

							float maxOrderPrice=0f;
							int maxOrderListId=0;
							PMFoodContainer tempContainer = null;
							for(int j=0; j<orderListCount; j++)
							{
								tempContainer = availableOrdersFC[this.randOrderList[curOrder].orderList[j]];
								if(j==0 || maxOrderPrice<tempContainer.price)
								{
									maxOrderPrice = tempContainer.price;
									maxOrderListId = j;
								}
							}
							orderPrice -= maxOrderPrice;
							this.randOrderList[curOrder].orderList.RemoveAt(maxOrderListId);
						}
					}
				}
				else
				{
					//Nice!
					fixConditions=true;
				}
			}
			Debug.Log("OrderSum: "+orderPrice);
		}

		public PMCustomer[] GetCustomerList()
		{
			return customersList;
		}

		/// <summary>
		/// Returns 0 when randOrderList is empty.
		/// </summary>
		private int GetMinCustomerOrders()
		{
			int val = 0;
			for(int i=0; i<randOrderList.Length; i++)
			{
				if(i==0 || randOrderList[i].orderList.Count<val)
				{
					val = randOrderList[i].orderList.Count;
				}
			}
			return val;
		}

		private int GetMaxCustomerOrders()
		{
			int val = 0;
			for(int i=0; i<randOrderList.Length; i++)
			{
				if(i==0 || randOrderList[i].orderList.Count>val)
				{
					val = randOrderList[i].orderList.Count;
				}
			}
			return val;
		}

		/// <summary>
		/// Returns the indexes of orders with at most maxOrderSize dishes that do not already
		/// contain notContainsOrderID.
		/// </summary>
		private List<int> GetOrderListWithParams(int maxOrderSize, int notContainsOrderID)
		{
			List<int> list = new List<int>();
			for(int i=0; i<randOrderList.Length; i++)
			{
				if(randOrderList[i].orderList.Count<=maxOrderSize && !FindOrderID(randOrderList[i].orderList, notContainsOrderID))
				{
					list.Add(i);
				}
			}
			return list;
		}

		private List<int> GetOrderListWithMinOrderSize(int minOrderSize)
		{
			List<int> list = new List<int>();
			for(int i=0; i<randOrderList.Length; i++)
			{
				if(randOrderList[i].orderList.Count>=minOrderSize)
				{
					list.Add(i);
				}
			}
			return list;
		}

		private bool FindOrderID(List<int> list, int orderID)
		{
			for(int i=0; i<list.Count; i++)
			{
				if(list[i]==orderID)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the first dish in array order that is priced below price, not the cheapest one,
		/// or -1 if there is none.
		/// </summary>
		private int SearchCheaperDish(float price)
		{
			for(int i=0; i<availableOrdersFC.Length;i++)
			{
				if(price>availableOrdersFC[i].price)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Counts every occurrence of the ingredient across the listed dishes, so the same dish
		/// listed twice is counted twice.
		/// </summary>
		private int CountIngredients(List<int> list, PMIngredient ingredient)
		{
			int num = 0;
			foreach(int orderID in list)
			{
				PMFoodContainer container = availableOrders[orderID].GetComponent<PMFoodContainer>();
				for(int i=0; i<container.ingredients.Length; i++)
				{
					if(container.ingredients[i]==ingredient)
					{
						num++;
					}
				}
			}
			return num;
		}

		public void CreateCustomer(int id)
		{
			// Marking the place taken first stops the tutorial branch of FixedUpdate from spawning
			// into it again.
			emptyPlace[id]=false;
			int newStartID = Random.Range(0, startPosition.Length);
			int newEndID = Random.Range(0, endPosition.Length);
			int newCustomerID = 0;

			if(PMTutorial.isTutorial)
			{
				// Every tutorial step forces start point 1 and end point 0.
				if(PMTutorial.tutorialID == PMTutorial.tutorialTakeCake)
				{
					newStartID = 1;
					newEndID = 0;
				}
				else if(PMTutorial.tutorialID == PMTutorial.tutorialCreatePizza)
				{
					newStartID = 1;
					newEndID = 0;
				}
				else if(PMTutorial.tutorialID == PMTutorial.tutorialGivePizza)
				{
					newStartID = 1;
					newEndID = 0;
				}
				else if(PMTutorial.tutorialID == PMTutorial.tutorialTakeMoney)
				{
					newStartID = 1;
					newEndID = 0;
				}
				else if(PMTutorial.tutorialID == PMTutorial.tutorialGiveJuice)
				{
					newStartID = 1;
					newEndID = 0;
				}
			}

			bool foundDifferentCustomers = false;
			// With differentCustomers set, the code redraws until no current customer shares
			// either the body or the head sprite with the candidate.
			while(!foundDifferentCustomers)
			{
				newCustomerID = Random.Range(0, customers.Length);
				if(differentCustomers)
				{
					Sprite body = customers[newCustomerID].GetComponent<PMCustomer>().bodySprite.sprite;
					Sprite head = customers[newCustomerID].GetComponent<PMCustomer>().headSprite.sprite;
					for(int i=0; i<customersList.Length; i++)
					{
						if(customersList[i]!=null)
						{
							if(customersList[i].bodySprite.sprite==body || customersList[i].headSprite.sprite==head)
							{
								//Find same customer
								break;
							}
						}
						// Reaching the last slot without a break means no current customer
						// clashed.
						if(i==customersList.Length-1)
						{
							//Unique customer
							foundDifferentCustomers = true;
						}
					}
				}
				else
				{
					foundDifferentCustomers = true;
				}
			}

			Vector3 pos = new Vector3(startPosition[newStartID].x, startPosition[newStartID].y, 0f);
			GameObject prefab = Instantiate(customers[newCustomerID], pos, Quaternion.identity);
			PMCustomer customer = prefab.GetComponent<PMCustomer>();
			// Filling this slot marks the place as occupied for the free-place checks in
			// FixedUpdate.
			customersList[id]=customer;
			customer.SetManager(this);
			customer.SetPlaceID(id);
			customer.SetStartPosition(startPosition[newStartID]);
			customer.SetEndPosition(endPosition[newEndID]);
			customer.SetWaitPosition(waitPosition[id]);
			customer.SetMoneyPlace(moneyPlace[id]);

			// Takes the next unused order from randOrderList.
			int orderSize = randOrderList[customersCounter].orderList.Count;
			customer.placeStore.orders = new GameObject[orderSize];
			for(int i=0; i<orderSize; i++)
			{
				customer.placeStore.orders[i] = menuCard.GetDish(randOrderList[customersCounter].orderList[i]);
			}
			// Waiting time is the base time plus extra time for each dish beyond the first; a base
			// of 30, extra of 10 and three dishes gives 50.
			float maxTime = PMUserCareer.GetWaitingTime();
			if(orderSize>1)
			{
				maxTime += (orderSize-1)*PMUserCareer.GetAdditionalTime();
			}
			customer.SetWaitingTime(maxTime);
			SortOrders(customer);
			customersCounter++;
		}

		/// <summary>
		/// Orders dishes by category key: Pastry 0, CakeSquare 1, Juice 2. The key comes from the
		/// first of these found in a dish's ingredients, and a dish with none keeps key 0. The
		/// strict &lt; keeps ties in their original order, so [juice, pastry, cake] becomes
		/// [pastry, cake, juice].
		/// </summary>
		private void SortOrders(PMCustomer customer)
		{
			int ordersNum = customer.placeStore.orders.Length;
			bool[] whiteList = new bool[ordersNum];
			int[] keyList = new int[ordersNum];
			GameObject[] tempOrders = new GameObject[ordersNum];
			PMFoodContainer tempContainer = null;
			for(int i=0; i<ordersNum; i++)
			{
				whiteList[i] = false;
				tempOrders[i] = customer.placeStore.orders[i];
				tempContainer = tempOrders[i].GetComponent<PMFoodContainer>();
				for(int j=0; j<tempContainer.ingredients.Length; j++)
				{
					if(tempContainer.ingredients[j]==PMIngredient.Pastry)
					{
						keyList[i]=0;
						break;
					}
					else if(tempContainer.ingredients[j]==PMIngredient.CakeSquare)
					{
						keyList[i]=1;
						break;
					}
					else if(tempContainer.ingredients[j]==PMIngredient.Juice)
					{
						keyList[i]=2;
						break;
					}
				}
			}
			for(int i=0; i<ordersNum; i++)
			{
				int minSort = 1000;
				int minOrder = 0;
				for(int j=0; j<ordersNum; j++)
				{
					if(!whiteList[j])
					{
						if(keyList[j]<minSort)
						{
							minSort = keyList[j];
							minOrder = j;
						}
					}
				}
				whiteList[minOrder] = true;
				customer.placeStore.orders[i] = tempOrders[minOrder];
			}
		}

		/// <summary>
		/// Rebuilds the available dishes in menu order, frees every place, resets each money place
		/// with its id, destroys the live customers and drops randOrderList. An order list must
		/// then be rebuilt before any customer is created.
		/// </summary>
		public void Reset()
		{
			createTime = 0f;
			customersCounter = 0;
			menuCard.UpdateAvailableDishes();
			availableOrders = new GameObject[menuCard.GetAvailableSize()];
			availableOrdersFC = new PMFoodContainer[availableOrders.Length];

			int counter = 0;
			for(int i=0; i<menuCard.dishes.Length; i++)
			{
				if(menuCard.IsAvailable(i))
				{
					availableOrders[counter] = menuCard.dishes[i];
					availableOrdersFC[counter] = availableOrders[counter].GetComponent<PMFoodContainer>();
					counter++;
				}
			}

			for(int i=0; i<emptyPlace.Length;i++)
			{
				emptyPlace[i]=true;
				moneyPlace[i].Reset();
				moneyPlace[i].SetMoneyID(i);
			}
	
			for(int i=0; i<customersList.Length; i++)
			{
				if(customersList[i]!=null)
				{
					customersList[i].Destroy();
				}
			}

			if(randOrderList!=null)
			{
				for(int i=0; i<randOrderList.Length; i++)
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
		/// Makes up to ten random picks for a clip that is not already playing; if every pick is
		/// busy, no sound plays.
		/// </summary>
		private void PlayVoice(AudioSource[] voice)
		{
			//Try to find peoples non speaking
			for(int i=0; i<10; i++)
			{
				int curVoice = Random.Range(0, voice.Length);
				if(!voice[curVoice].isPlaying)
				{
					voice[curVoice].Play();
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

		public static GameObject GetOrderBackground()
		{
			GameObject orderPrefab = Instantiate(orderBG);
			return orderPrefab;
		}

		public static GameObject GetObjectForMoney(int money, int tip)
		{
			// The prefab depends only on whether there is a tip: index 1 with a tip, index 0
			// without.
			if(tip>0)
			{
				GameObject moneyPrefab = Instantiate(cashObj[1]);
				return moneyPrefab;
			}
			else
			{
				GameObject moneyPrefab = Instantiate(cashObj[0]);
				return moneyPrefab;
			}
		}

		public static GameObject GetCustomerTimer()
		{
			GameObject timer = Instantiate(timerPrefab);
			// Parents the timer to the gameplay canvas stored in Start.
			timer.transform.parent = canvas.transform;
			return timer;
		}

		/// <summary>
		/// Holds the dish ids of one customer's order.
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
		}
	}
}
