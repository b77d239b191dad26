/*
 * Holds the player's saved progress and the game's tuning values as static state, and moves that
 * state between PlayerPrefs and XML parameter files. Initialize fills the level, equipment and
 * decoration arrays with objects and must run before Load, Save or Reset touch them. When the
 * stored first-init flag is still 1, Load calls Reset and then Save. Reset reads the XML files
 * through LoadXMLFile and then runs Init to apply the starting unlocks and progress totals. Save
 * writes every key that Load reads, under the same names, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml;

namespace GalleNo.SushiManager
{
	/// <summary>
	/// Every member is static, so the class acts as one shared store. Its arrays are sized by
	/// maxLevel and by the eMax constants of the param types.
	/// </summary>
	public class BMUserCareer
	{
		/// <summary>
		/// Equipment and decoration slots are filled only when null, so a second call keeps their
		/// state. Every levelInfo slot is replaced with a new object on each call, which drops any
		/// loaded level data.
		/// </summary>
		public static void Initialize()
		{
	        UserCareer.Instance.Initialize();
            
			for (int i = 0; i < equipment.Length; i++)
			{
				if (equipment[i] == null)
				{
					equipment[i] = new BMEquipmentParam();
				}
			}
			
			for (int i = 0; i < decorationUpgrade.Length; i++)
			{
				if (decorationUpgrade[i] == null)
				{
					decorationUpgrade[i] = new BMDecorationParam();
				}
			}
			
			for (int i = 0; i < levelInfo.Length; i++)
			{
				levelInfo[i] = new BMLevelInfo();
			}

            // init tutorial
            BMTutorial.Initialize();
		}
		
		/// <summary>
		/// Reads saved values into the static fields, and a missing key takes the default given in
		/// each call. It calls methods on the array elements, so Initialize must have run first.
		/// </summary>
		public static void Load()
		{
			// A stored 1 means on and any other stored value means off; a missing key counts as
			// on.
			music = (PlayerPrefs.GetInt("SM_Music", 1) == 1) ? true : false;
			sound = (PlayerPrefs.GetInt("SM_Sound", 1) == 1) ? true : false;
		
			UserCareer.Instance.Load();

			currentLevel = PlayerPrefs.GetInt("SM_CurrentLevel", 1);
			candyCurrNum = PlayerPrefs.GetInt("SM_CandyCurrentNumber", 0);
			for (int i = 0; i < levelInfo.Length; i++)
			{
				// Level keys use 1-based numbers, so levelInfo[0] is stored under
				// SM_AvailableLevel_1. The decoration and equipment keys below use the raw 0-based
				// index instead.
				levelInfo[i].available = (PlayerPrefs.GetInt("SM_AvailableLevel_" + (i+1).ToString(), 0) > 0) ? true : false;
				levelInfo[i].userStars = PlayerPrefs.GetInt("SM_Level_" + (i+1).ToString() + "_stars", 0);
				levelInfo[i].userMoney = PlayerPrefs.GetInt("SM_Level_" + (i+1).ToString() + "_money", 0);
				levelInfo[i].userTip = PlayerPrefs.GetInt("SM_Level_" + (i+1).ToString() + "_tip", 0);
			}
			
			for (int i = 0; i < decorationUpgrade.Length; i++)
			{
				// If nothing is stored, -1 is passed here; for equipment, CheckUnlockEquipment
				// treats a current level below zero as not yet owned.
				decorationUpgrade[i].SetCurrentLevel(PlayerPrefs.GetInt("SM_DecorationCurrentLevel_" + i, -1));
				// Only flags saved as positive are unlocked here, and nothing is locked, so
				// unlocks already set on the object stay.
				for (int j = 0; j < decorationUpgrade[i].Count(); j++)
				{
					if (PlayerPrefs.GetInt("SM_DecorationAvailable_" + i + "_" + j, 0) > 0)
					{
						decorationUpgrade[i].Unlock(j);
					}
				}
			}
			for (int i = 0; i < equipment.Length; i++)
			{
				equipment[i].SetCurrentLevel(PlayerPrefs.GetInt("SM_EquipmentCurrentLevel_" + i, -1));
				for (int j = 0; j < equipment[i].Count(); j++)
				{
					if (PlayerPrefs.GetInt("SM_EquipmentAvailable_" + i + "_" + j, 0) > 0)
					{
						equipment[i].Unlock(j);
					}
				}
			}
			
			// The list is rebuilt from a stored count plus 1-based keys, and a missing entry reads
			// as -1.
			int newEqSize = PlayerPrefs.GetInt("SM_NewEquipmentSize", 0);
			newUnlockList.Clear();
			for (int i = 0; i < newEqSize; i++)
			{
				newUnlockList.Add(PlayerPrefs.GetInt("SM_NewEquipment_" + (i+1).ToString(), -1));
			}
			
			// The flag defaults to 1, so on a device with no saved data the block at the end runs.
			// Save then stores 0, so later loads skip that block.
			firstInit = PlayerPrefs.GetInt("SM_FirstInit", 1);
			tutorialOvenBuy = (PlayerPrefs.GetInt("SM_TutorialOvenBuy", 1) == 1) ? true : false;
			tutorialPlateBuy = (PlayerPrefs.GetInt("SM_TutorialPlateBuy", 1) == 1) ? true : false;
			tutorialIngredientBeefBuy = (PlayerPrefs.GetInt("SM_TutorialIngredientBeefBuy", 1) == 1) ? true : false;
			tutorialIngredientRollBuy = (PlayerPrefs.GetInt("SM_TutorialIngredientRollBuy", 1) == 1) ? true : false;
			tutorialIngredientCheeseBuy = (PlayerPrefs.GetInt("SM_TutorialIngredientCheeseBuy", 1) == 1) ? true : false;
			tutorialDecorationBuy = (PlayerPrefs.GetInt("SM_TutorialDecorationBuy", 1) == 1) ? true : false;
			
			congratulationScreen = (PlayerPrefs.GetInt("SM_CongratulationScreen", 1) == 1) ? true : false;
			
			totalGameplayTime = PlayerPrefs.GetFloat("SM_TotalGameplayTime", 0f);

            BMTutorial.Load();

            // Reset replaces every value read above with starting values and loads the XML tuning
            // data. Save then persists the result.
            if (firstInit == 1)
            {
                Debug.Log("SM_FirstInit");
                firstInit = 0;
                Reset();
                Save();
            }

            // Runs last so that dish locks match the stars that were just loaded or reset.
            UpdateDishesLock();
		}

        /// <summary>
        /// Returns the index one past the last entry that has stars. Only entries 0 to Length - 2
        /// are checked, so the result stays between 0 and Length - 1. Example: stars only at index
        /// 5 give 6, and no stars at all give 0.
        /// </summary>
        public static int GetHighestLevelID()
        {
            int HighestLevel = 0;
            for (int i = 1; i < levelInfo.Length; i++)
            {
                if (levelInfo[i - 1].userStars > 0)
                    HighestLevel = i;
            }
            return HighestLevel;
        }

        /// <summary>
        /// Each level's unlockDish is matched to a food container by orderID, and an unlockDish of
        /// 0 means the level has no dish. First throws if no container has that orderID.
        /// </summary>
        public static void UpdateDishesLock()
        {
            int HighestLevel = GetHighestLevelID();
            BMFoodContainer[] foodPrefab = BMFoodPrefabs.GetFood().containers;
            // Example: with HighestLevel 2, the dishes of levels at index 2 and above are locked,
            // and those at indices 0 and 1 are unlocked.
            for (int i = HighestLevel; i < levelInfo.Length; i++)
            {
                if (levelInfo[i].unlockDish != 0)
                {
                    BMFoodContainer fd = foodPrefab.Where(x => x.orderID == levelInfo[i].unlockDish).First();
                    fd.isUnlocked = false;
                }
            }

            for (int i = 0; i < HighestLevel; i++)
            {
                if (i < levelInfo.Length && levelInfo[i].unlockDish != 0)
                {
                    BMFoodContainer fd = foodPrefab.Where(x => x.orderID == levelInfo[i].unlockDish).First();
                    fd.isUnlocked = true;
                }
            }
        }

		/// <summary>
		/// Writes SM_FirstInit as 0 on every call, so after the first save the reset path in Load
		/// no longer runs.
		/// </summary>
		public static void Save()
		{
            PlayerPrefs.SetInt("SM_FirstInit", 0);
			PlayerPrefs.SetInt("SM_Music", (music) ? 1 : 0);
			PlayerPrefs.SetInt("SM_Sound", (sound) ? 1 : 0);

			UserCareer.Instance.Save();
			
			PlayerPrefs.SetInt("SM_CurrentLevel", currentLevel);
			PlayerPrefs.SetInt("SM_CandyCurrentNumber", candyCurrNum);
			for (int i = 0; i < levelInfo.Length; i++)
			{
				// PlayerPrefs has no boolean type, so flags are stored as 1 or 0. Load reads them
				// back by comparing with 1 or by testing for a value above 0.
				PlayerPrefs.SetInt("SM_AvailableLevel_" + (i+1).ToString(), (levelInfo[i].available) ? 1 : 0);
				PlayerPrefs.SetInt("SM_Level_" + (i+1).ToString() + "_stars", levelInfo[i].userStars);
				PlayerPrefs.SetInt("SM_Level_" + (i+1).ToString() + "_money", levelInfo[i].userMoney);
				PlayerPrefs.SetInt("SM_Level_" + (i+1).ToString() + "_tip", levelInfo[i].userTip);
			}
			
			for (int i = 0; i < decorationUpgrade.Length; i++)
			{
				PlayerPrefs.SetInt("SM_DecorationCurrentLevel_" + i, decorationUpgrade[i].GetCurrentLevel());
				for (int j = 0; j < decorationUpgrade[i].Count(); j++)
				{
					// Writes one key per upgrade step of each decoration, using the 0-based i and
					// j, which mirrors the loop in Load.
					PlayerPrefs.SetInt("SM_DecorationAvailable_" + i + "_" + j, (decorationUpgrade[i].IsAvailable(j)) ? 1 : 0);
				}
			}
			for (int i = 0; i < equipment.Length; i++)
			{
				PlayerPrefs.SetInt("SM_EquipmentCurrentLevel_" + i, equipment[i].GetCurrentLevel());
				for (int j = 0; j < equipment[i].Count(); j++)
				{
					PlayerPrefs.SetInt("SM_EquipmentAvailable_" + i + "_" + j, (equipment[i].IsAvailable(j)) ? 1 : 0);
				}
			}
			
			// new unlocked equipment
			PlayerPrefs.SetInt("SM_NewEquipmentSize", newUnlockList.Count);
			// Entries are written under keys 1 up to the count stored just above. Keys left over
			// from a longer earlier list remain, but Load never reads past the stored count.
			for (int i = 0, l = newUnlockList.Count; i < l; i++)
			{
				PlayerPrefs.SetInt("SM_NewEquipment_" + (i+1).ToString(), newUnlockList[i]);
			}
			
			PlayerPrefs.SetInt("SM_TutorialOvenBuy", (tutorialOvenBuy) ? 1 : 0);
			PlayerPrefs.SetInt("SM_TutorialPlateBuy", (tutorialPlateBuy) ? 1 : 0);
			PlayerPrefs.SetInt("SM_TutorialIngredientBeefBuy", (tutorialIngredientBeefBuy) ? 1 : 0);
			PlayerPrefs.SetInt("SM_TutorialIngredientRollBuy", (tutorialIngredientRollBuy) ? 1 : 0);
			PlayerPrefs.SetInt("SM_TutorialIngredientCheeseBuy", (tutorialIngredientCheeseBuy) ? 1 : 0);
            PlayerPrefs.SetInt("SM_TutorialDecorationBuy", (tutorialDecorationBuy) ? 1 : 0);
			
			PlayerPrefs.SetInt("SM_CongratulationScreen", (congratulationScreen) ? 1 : 0);

			PlayerPrefs.SetFloat("SM_TotalGameplayTime", totalGameplayTime);
            
            BMTutorial.Save();
		}
		
		/// <summary>
		/// Returns career state to a new game: level 1 is current, no candy is held, play time is
		/// zero, and the tutorials and congratulation screen are pending. It then reloads the XML
		/// data and runs Init, so the arrays must already hold objects.
		/// </summary>
		public static void Reset()
		{
			UserCareer.Instance.Reset();

			currentLevel = 1;

            tutorialOvenBuy = true;
		    tutorialPlateBuy = true;
		    tutorialIngredientBeefBuy = true;
		    tutorialIngredientRollBuy = true;
		    tutorialIngredientCheeseBuy = true;
		    tutorialDecorationBuy = true;

		    congratulationScreen = true;
		
		    candyCurrNum = 0;
			
			for (int i = 0; i < levelInfo.Length; i++)
			{
				levelInfo[i].Reset();
			}
			// Set after the per-level reset loop, so the first level ends up available whatever
			// that reset does.
			levelInfo[0].available = true;

			for (int i = 0; i < equipment.Length; i++)
			{
				equipment[i].Reset();
			}

			for (int i = 0; i < decorationUpgrade.Length; i++)
			{
				decorationUpgrade[i].Reset();
			}
			
			totalGameplayTime = 0f;

			BMIngredients.Reset();
            
            BMTutorial.Reset();

			// The XML load must come before Init, because CheckUnlockEquipment compares against
			// the unlock levels that LoadEquipmentParams sets.
			LoadXMLFile();
			Init();
		}
		
		/// <summary>
		/// Unlocks the equipment whose unlock level has been reached and sets up the ingredients.
		/// It gives the three decorations their first step, then recounts both upgrade totals.
		/// </summary>
		public static void Init()
		{
			CheckUnlockEquipment();
			
			BMIngredients.Init();

			// Step 0 of each of these decorations is unlocked and made current, so they start at
			// their base version.
			decorationUpgrade[BMDecorationParam.eBonsaiTree].Unlock(0);
			decorationUpgrade[BMDecorationParam.eBonsaiTree].SetCurrentLevel(0);
			decorationUpgrade[BMDecorationParam.eLamps].Unlock(0);
			decorationUpgrade[BMDecorationParam.eLamps].SetCurrentLevel(0);
			decorationUpgrade[BMDecorationParam.eBoat].Unlock(0);
			decorationUpgrade[BMDecorationParam.eBoat].SetCurrentLevel(0);

			UpdateEquipmentUpgrade();
			UpdateInteriorUpgrade();
		}
		
		/// <summary>
		/// currentLevel is 1-based while levelInfo is 0-based, so level 1 maps to index 0.
		/// </summary>
		public static int GetCurrentLevelID()
		{
			return (currentLevel - 1);
		}
		
		/// <summary>
		/// Finds the highest available level index and turns it into a 1-based number. It then
		/// unlocks step 0 of each equipment item whose unlock level is at or below that number.
		/// Example: if indices 0 to 4 are available, levelID becomes 5, and items with unlock level
		/// 5 or less open. With no level available, levelID is 1.
		/// </summary>
		public static void CheckUnlockEquipment()
		{
			int levelID = 0;
			for (int i = 0; i < levelInfo.Length; i++)
			{
				if (levelInfo[i].available)
				{
					levelID = i;
				}
			}
			
			levelID++;
			
			for (int i = 0; i < equipment.Length; i++)
			{
				if (levelID >= equipment[i].GetUnlockLevel())
				{
					// Only an item with a current level below zero is unlocked, so existing
					// progress is never pushed back to step 0.
					if (equipment[i].GetCurrentLevel() < 0)
					{
						equipment[i].Unlock(0);
					}
				}
			}
		}
		
		/// <summary>
		/// Replaces newUnlockList with the indices of equipment whose unlock level exactly equals
		/// levelID + 1. It unlocks nothing. Example: a levelID of 3 lists the items with unlock
		/// level 4.
		/// </summary>
		public static void FindNewUnlockForLevel(int levelID)
		{
			ResetNewUnlockList();
			
			levelID++;
			for (int i = 0; i < equipment.Length; i++)
			{
				if (levelID == equipment[i].GetUnlockLevel())
				{
					newUnlockList.Add(i);
				}
			}
		}
		
		/// <summary>
		/// Empties the list so that FindNewUnlockForLevel starts from nothing.
		/// </summary>
		public static void ResetNewUnlockList()
		{
			newUnlockList.Clear();
			for (int i = 0; i < newUnlockList.Count; i++)
			{
				newUnlockList.RemoveAt(0);
			}
		}

        /// <summary>
        /// The upper bound on the Upgrade1 to UpgradeN child nodes read for each decoration or
        /// equipment entry. Nodes numbered above it are ignored.
        /// </summary>
        internal static int MAX_UPGRADE_NUM = 5;
		/// <summary>
		/// LoadLevelOrder runs last for two reasons: its star scores use the difficulty set by
		/// LoadLevelParams, and its log prints maxTipAmount from LoadDecorationParams.
		/// </summary>
		public static void LoadXMLFile()
		{
			LoadParams("sm_params");
			LoadDecorationParams("sm_decoration_params");
			LoadEquipmentParams("sm_equipment_params");
			LoadLevelParams("sm_level_params");
			LoadLevelOrder("sm_level_orders");
		}

        /// <summary>
        /// Reads waitingTime, tipAmount and upgradePrice from Upgrade1 to Upgrade5 into steps 0 to
        /// 4. Missing nodes are skipped and missing attributes read as 0. The totals at the end are
        /// computed even when the document fails to load.
        /// </summary>
        private static void LoadDecorationParams(string filename)
        {
            XmlDocument xmldoc = GetDocument(filename);

            if (xmldoc != null)
            {
                XmlNode paramsNode = xmldoc.SelectSingleNode("params");

                XmlNode decorationNode;
                for (int i = 0; i < decorationUpgrade.Length; i++)
                {
                    // Entries past the end of nameXML have no node name and keep the values they
                    // already had.
                    if (i < BMDecorationParam.nameXML.Length)
                    {
                        decorationNode = GetNodeByName(paramsNode, BMDecorationParam.nameXML[i]);
                        if (decorationNode != null)
                        {
                            XmlNode levelNode;
                            for (int j = 0; j < MAX_UPGRADE_NUM; j++)
                            {
                                levelNode = GetNodeByName(decorationNode, "Upgrade" + (j + 1));
                                if (levelNode != null)
                                {
                                    float val1 = GetAttributeValue(levelNode, "waitingTime");
                                    float val2 = GetAttributeValue(levelNode, "tipAmount");
                                    float val3 = GetAttributeValue(levelNode, "upgradePrice");
                                    decorationUpgrade[i].Init(j, val1, val2);
                                    decorationUpgrade[i].SetUpgradePrice(j, val3);
                                }
                            }
                        }
                    }
                }
            }


            // These sums cover every step of the three decorations and become the ceilings that
            // GetMaxWaitingTime and GetMaxTipAmount return.
            maxWaitingTime = 0f;
            maxWaitingTime += decorationUpgrade[BMDecorationParam.eBonsaiTree].GetAllWaitingTime();
            maxWaitingTime += decorationUpgrade[BMDecorationParam.eLamps].GetAllWaitingTime();
            maxWaitingTime += decorationUpgrade[BMDecorationParam.eBoat].GetAllWaitingTime();
            
            maxTipAmount = 0f;
            maxTipAmount += decorationUpgrade[BMDecorationParam.eBonsaiTree].GetAllTipAmount();
            maxTipAmount += decorationUpgrade[BMDecorationParam.eLamps].GetAllTipAmount();
            maxTipAmount += decorationUpgrade[BMDecorationParam.eBoat].GetAllTipAmount();
        }

        /// <summary>
        /// maxUnlockLevel ends as the highest Upgrade number found, even if a lower-numbered node
        /// is missing. Example: Upgrade1 and Upgrade3 give 3.
        /// </summary>
        private static void LoadEquipmentParams(string filename)
        {
            XmlDocument xmldoc = GetDocument(filename);
            if (xmldoc != null)
            {
                XmlNode paramsNode = xmldoc.SelectSingleNode("params");

                XmlNode equipmentNode;
                for (int i = 0; i < equipment.Length; i++)
                {
                    if (i < BMEquipmentParam.nameXML.Length)
                    {
                        equipmentNode = GetNodeByName(paramsNode, BMEquipmentParam.nameXML[i]);
                        if (equipmentNode != null)
                        {
                            // The cast truncates. A missing attribute gives unlock level 0, which
                            // CheckUnlockEquipment always reaches because its levelID is at least
                            // 1.
                            int val = (int)GetAttributeValue(equipmentNode, "unlockLevel");
                            equipment[i].SetUnlockLevel(val);
                            XmlNode levelNode;
                            for (int j = 0; j < MAX_UPGRADE_NUM; j++)
                            {
                                levelNode = GetNodeByName(equipmentNode, "Upgrade" + (j + 1));
                                if (levelNode != null)
                                {
                                    equipment[i].maxUnlockLevel = j + 1;
                                    float valf = GetAttributeValue(levelNode, "upgradePrice");
                                    equipment[i].SetUpgradePrice(j, valf);
                                    valf = GetAttributeValue(levelNode, "price");
                                    equipment[i].SetPrice(j, valf);
                                    valf = GetAttributeValue(levelNode, "portions");
                                    equipment[i].SetPortions(j, valf);
                                }
                            }
                        }
                    }
                }
            }
            else Debug.Log("ERROR XML: " + filename);
        }

        /// <summary>
        /// Levels that have no matching Level_n node keep their previous values.
        /// </summary>
        private static void LoadLevelParams(string filename)
        {
            XmlDocument xmldoc = GetDocument(filename);
            if (xmldoc != null)
            {
                XmlNode paramsNode = xmldoc.SelectSingleNode("params");

                XmlNode levelNode;
                for (int i = 0; i < levelInfo.Length; i++)
                {
                    levelNode = GetNodeByName(paramsNode, "Level_" + (i + 1));
                    if (levelNode != null)
                    {
                        levelInfo[i].difficulty = GetAttributeValue(levelNode, "difficulty");
                        levelInfo[i].time       = GetAttributeValue(levelNode, "levelTime");
                        levelInfo[i].dishesPerCustomer = GetAttributeValue(levelNode, "dishesPerCustomer");
                        levelInfo[i].customerDelay = GetAttributeValue(levelNode, "customerDelay");
                        // Clamped to the range 0 to 1, so 1.5 is stored as 1 and -0.2 as 0.
                        levelInfo[i].tipValue = Mathf.Clamp(GetAttributeValue(levelNode, "tipValue"), 0f, 1f);
                        // 0 means the level unlocks no dish, and UpdateDishesLock skips such
                        // levels.
                        levelInfo[i].unlockDish = (int)GetAttributeValue(levelNode, "unlockDish");
                    }
                }
            }
            else Debug.Log("ERROR XML: " + filename);
        }
        
        /// <summary>
        /// Each group of values is read only when its node exists; otherwise those fields keep
        /// their current values.
        /// </summary>
        private static void LoadParams(string filename)
		{
			XmlDocument xmldoc = GetDocument(filename);
			if (xmldoc != null)
			{
				XmlNode paramsNode = xmldoc.SelectSingleNode("params");
				
				// Customer
				XmlNode customerNode = GetNodeByName(paramsNode, "Customer");
				if (customerNode != null)
				{
					// The attribute name is matched exactly as spelled here, so the XML must use
					// the same spelling.
					defaultWaitingTime = GetAttributeValue(customerNode, "deafaultWaitingTime");
					additionalTime = GetAttributeValue(customerNode, "additionalTime");
					fulfillOrderTime = GetAttributeValue(customerNode, "fulfillOrderTime");
				}
				
				// Machine
				XmlNode machineNode = GetNodeByName(paramsNode, "Tea");
				if (machineNode != null)
				{
					teaPrepareTime1 = GetAttributeValue(machineNode, "prepareTime1");
					teaPrepareTime2 = GetAttributeValue(machineNode, "prepareTime2");
					teaPrepareTime3 = GetAttributeValue(machineNode, "prepareTime3");
				}
				
				machineNode = GetNodeByName(paramsNode, "SushiRoller");
				if (machineNode != null)
				{
					sushiPrepareTime1 = GetAttributeValue(machineNode, "prepareTime1");
					sushiPrepareTime2 = GetAttributeValue(machineNode, "prepareTime2");
					sushiPrepareTime3 = GetAttributeValue(machineNode, "prepareTime3");
				}
				
				// Candy
				XmlNode candyNode = GetNodeByName(paramsNode, "Candy");
				if (candyNode != null)
				{
					candyBonusTime = GetAttributeValue(candyNode, "bonusTime");
					candyCost      = GetAttributeValue(candyNode, "cost");
				}
			}
			else Debug.Log("ERROR XML: " + filename);
		}

        /// <summary>
        /// Appends each level's customer orders to that level. It sets the first-star score to the
        /// summed base price of all ordered dishes times the level's difficulty. The remaining work
        /// logs balancing figures and then updates the current food prices.
        /// </summary>
        private static void LoadLevelOrder(string filename)
        {
            BMFoodPrefabs.GetFood().UpdateFoodPrice(0);

            XmlDocument xmldoc = GetDocument(filename);
            if (xmldoc != null)
            {
                XmlNode paramsNode = xmldoc.SelectSingleNode("params");

                // LEVEL
                XmlNode levelNode = null;
                BMFoodPrefabs food = BMFoodPrefabs.GetFood();
                BMFoodContainer[] foodPrefab = food.containers;

                Debug.Log("\n");
                Debug.Log("\n");
                Debug.Log("\n");
                Debug.Log("LevelInfo:   T - czas   C - klienci   D - dania   I - skladniki   M - ruchy   P - cena bazowa   P1 - cena 1   P2 - cena 2   P3 - cena 3   P4 - cena 4");
                for (int i = 0; i < levelInfo.Length; i++)
                {
                    levelNode = GetNodeByName(paramsNode, "Level_" + (i + 1));
                    if (levelNode != null)
                    {
                        // CUSTOMER
                        XmlNode customerNode;
                        bool stopEnum = false;
                        int k = 0;
                        // Customers are read from Customer_1 up to the first missing number.
                        // Example: Customer_1, Customer_2 and Customer_4 add only two orders.
                        while (!stopEnum)
                        {
                            customerNode = GetNodeByName(levelNode, "Customer_" + (k + 1));
                            if (customerNode != null)
                            {
                                float val1 = GetAttributeValue(customerNode, "order_1");
                                float val2 = GetAttributeValue(customerNode, "order_2");
                                float val3 = GetAttributeValue(customerNode, "order_3");
                                // Each customer has three order slots, and a missing attribute
                                // gives 0.
                                levelInfo[i].AddCustomerOrder((int)val1, (int)val2, (int)val3);
                            }
                            else
                                stopEnum = true;
                            k++;
                        }

                        float scoreBase = 0f;
                        float mulP1 = 0f, mulP2 = 0f, mulP3 = 0f, mulP4 = 0f;
                        for (int m = 0; m < levelInfo[i].orderList.Count; m++)
                        {
                            for (int j = 0; j < levelInfo[i].orderList[m].order.Length; j++)
                            {
                                float price = food.GetPrice(levelInfo[i].orderList[m].order[j]);
                                scoreBase += price;
                                mulP1 += food.ComputePrice(levelInfo[i].orderList[m].order[j], 1);
                                mulP2 += food.ComputePrice(levelInfo[i].orderList[m].order[j], 2);
                                mulP3 += food.ComputePrice(levelInfo[i].orderList[m].order[j], 3);
                                mulP4 += food.ComputePrice(levelInfo[i].orderList[m].order[j], 4);
                            }
                        }
                        // Example: base prices summing to 200 with difficulty 1.5 give a
                        // first-star score of 300. The cast drops any fraction.
                        levelInfo[i].SetScoreForFirstStar((int)(scoreBase * levelInfo[i].difficulty));

                        // *** TEST Info ***
                        int orderCount = levelInfo[i].orderList.Count;
                        // From here to the end of the level block, the values are only written to
                        // the log.
                        int foodCount = 0;
                        int ingredients = 0;
                        int movesAmount = 0;
                        for (int j = 0; j < orderCount; j++)
                        {
                            for (int m = 0; m < 3; m++)
                            {
                                int ingredNum = BMFoodPrefabs.GetFood().GetIngredientsNum(levelInfo[i].orderList[j].order[m]);
                                ingredients += ingredNum;
                                // A dish with more than one ingredient costs its ingredients plus
                                // 2 moves, so a 3-ingredient dish adds 5 moves.
                                if (ingredNum > 1)
                                    movesAmount += ingredNum + 2;
                                else
                                    movesAmount += ingredNum;
                                // Order id 0 is not counted as a dish, though its ingredients were
                                // already added above.
                                if (levelInfo[i].orderList[j].order[m] == 0)
                                    continue;
                                foodCount++;
                            }
                        }

                        // *** TEST Scores ***
                        int allScore1 = 0, allScore2 = 0;
                        for (int j = 0; j < i; j++)
                        {
                            allScore1 += levelInfo[j].starsScore[0];
                            allScore2 += levelInfo[j].starsScore[2];
                        }
                        Debug.Log("LevelInfo: " + (i + 1) + "    Total previous levels for 1 star: " + allScore1 + " | for 3 star: " + allScore2);
                        Debug.Log("LevelInfo: " + (i + 1) + "   T: " + (int)levelInfo[i].time + "   C: " + orderCount + "   D: " + foodCount + "   I: " + ingredients + "   M: " + movesAmount + "   P: " + scoreBase + "   P1: " + mulP1 + "   P2: " + mulP2 + "   P3: " + mulP3 + "   P4: " + mulP4);
                        // Shows where the second-star score sits: 0% at the midpoint of the first
                        // and third scores, 100% at the third. Example: scores of 100, 160 and 200
                        // give a middle of 150, a div of 50 and 20%.
                        float middle = ((float)levelInfo[i].starsScore[0] + (float)levelInfo[i].starsScore[2]) / 2f;
                        float div = levelInfo[i].starsScore[2] - middle;
                        float user = levelInfo[i].starsScore[1];
                        int userPct = (int)((user - middle) * 100f / div);
                        Debug.Log("LevelInfo: " + (i + 1) + " Stars: " + levelInfo[i].starsScore[0] + " " + levelInfo[i].starsScore[1] + " " + levelInfo[i].starsScore[2] + "  Dif:" + levelInfo[i].difficulty + " MiddleStarPerfect: " + middle + " MiddleStarPctDiff: " + userPct + "%");
                    }
                }

                Debug.Log("LevelInfo:   FoodPrefab Prices: I - indeks   O: - order id   N - nazwa   C - ilosc skladnikow   P - cena bazowa");
                for (int i = 0; i < foodPrefab.Length; i++ )
                {
                    BMFoodContainer fd = foodPrefab[i];
                    Debug.Log(string.Format("LevelInfo:   I: {0}   O: {1}   N: {2}   C: {3}   P: {4}", i, fd.orderID, fd.name, fd.ingredients.Length, fd.price));
                }
                Debug.Log("\n");
                Debug.Log("\n");
                Debug.Log("\n");
                Debug.Log("\n");
                Debug.Log("LevelInfo:   Max Tip Amount: " + maxTipAmount);
                Debug.Log("\n");
                // Runs only when the level order document has loaded.
                BMFoodPrefabs.GetFood().UpdateFoodCurrentPrice();
            }
            else Debug.Log("ERROR XML: " + filename);
            Debug.Log("\n");
            Debug.Log("\n");
            Debug.Log("\n");
        }
		
		/// <summary>
		/// Fills the cached bonus that GetWaitingTime adds to defaultWaitingTime. Nothing else in
		/// this class sets that bonus, so callers must run this after decorations change.
		/// </summary>
		public static void UpdateWaitingTime()
		{
			upgradeWaitingTime = 0f;
			upgradeWaitingTime += decorationUpgrade[BMDecorationParam.eBonsaiTree].GetAvailableWaitingTime();
			upgradeWaitingTime += decorationUpgrade[BMDecorationParam.eLamps].GetAvailableWaitingTime();
			upgradeWaitingTime += decorationUpgrade[BMDecorationParam.eBoat].GetAvailableWaitingTime();
		}
		
		/// <summary>
		/// Fills the cached value returned by GetTipAmount, using the same three decorations as
		/// UpdateWaitingTime.
		/// </summary>
		public static void UpdateTipAmount()
		{
			upgradeTipAmount = 0f;
			upgradeTipAmount += decorationUpgrade[BMDecorationParam.eBonsaiTree].GetAvailableTipAmount();
			upgradeTipAmount += decorationUpgrade[BMDecorationParam.eLamps].GetAvailableTipAmount();
			upgradeTipAmount += decorationUpgrade[BMDecorationParam.eBoat].GetAvailableTipAmount();
		}
		
		/// <summary>
		/// Counts the available steps 1 to 3 of the three decorations against a fixed maximum of 6.
		/// Step 0 is left out because Init unlocks it for all three.
		/// </summary>
		public static void UpdateInteriorUpgrade()
		{
			maxInteriorUpgrade = 3 * 2;
			interiorUpgrade = 0;
			for (int i = 1; i < 4; i++) // 3 uppgrade number
			{
				interiorUpgrade += (decorationUpgrade[BMDecorationParam.eBonsaiTree].IsAvailable(i)) ? 1 : 0;
				interiorUpgrade += (decorationUpgrade[BMDecorationParam.eLamps].IsAvailable(i)) ? 1 : 0;
				interiorUpgrade += (decorationUpgrade[BMDecorationParam.eBoat].IsAvailable(i)) ? 1 : 0;
			}
		}
		
		/// <summary>
		/// Sums the current upgrade levels of three equipment items against a fixed maximum of 6.
		/// </summary>
		public static void UpdateEquipmentUpgrade()
		{
			maxEquipmentUpgrade = 6;
			equipmentUpgrade = 0;
			equipmentUpgrade += equipment[BMEquipmentParam.eSushiRoller].GetCurrentLevel();
			equipmentUpgrade += equipment[BMEquipmentParam.eGreenTea].GetCurrentLevel();
			equipmentUpgrade += equipment[BMEquipmentParam.eWhiteTea].GetCurrentLevel();
            Debug.Log(string.Format("Equipment progress: {0}/{1}", equipmentUpgrade, maxEquipmentUpgrade));
		}
		
		/// <summary>
		/// Both fields are floats, so the result is a fraction; for example, 3 of 6 gives 0.5.
		/// </summary>
		public static float GetEquipmentProgress()
		{
			return equipmentUpgrade / maxEquipmentUpgrade;
		}
		
		/// <summary>
		/// The same kind of ratio for interior steps; it is refreshed only by
		/// UpdateInteriorUpgrade.
		/// </summary>
		public static float GetInteriorProgress()
		{
			return interiorUpgrade / maxInteriorUpgrade;
		}
		
		/// <summary>
		/// The base time comes from LoadParams and the decoration bonus from UpdateWaitingTime.
		/// </summary>
		public static float GetWaitingTime()
		{
			return defaultWaitingTime + upgradeWaitingTime;
		}
		
		public static float GetUpgradeWaitingTime()
		{
			return upgradeWaitingTime;
		}
		
		public static float GetMaxWaitingTime()
		{
			return maxWaitingTime;
		}
		
		public static float GetTipAmount()
		{
			return upgradeTipAmount;
		}

		public static float GetMaxTipAmount()
		{
			return maxTipAmount;
		}

		public static float GetAdditionalTime()
		{
			return additionalTime;
		}
		
		public static float GetFulfillOrderTime()
		{
			return fulfillOrderTime;
		}

		/// <summary>
		/// Returns a parsed document or null, and every caller checks for null. Any exception, such
		/// as a missing resource or malformed XML, is logged and becomes null. When readFromURL is
		/// set and a network is reachable, the file is downloaded and the thread spins until it
		/// finishes. Otherwise the file comes from a TextAsset in Resources.
		/// </summary>
		private static XmlDocument GetDocument(string filename)
		{
			XmlDocument xmldoc = new XmlDocument();
			try
			{
				if ((readFromURL == true) && (Application.internetReachability != NetworkReachability.NotReachable))
				{
					Debug.Log("LoadURL: " + filename + ".xml");
					WWW www = new WWW(URL + filename + ".xml");
					while (!www.isDone) {}
				    xmldoc.LoadXml(www.text);
				}
				else
				{
					// The as-cast gives null for an asset that is not text, and the resulting
					// exception is caught below.
					xmldoc.LoadXml((Resources.Load(filename) as TextAsset).text);
				}
			}
			catch (System.Exception ex)
			{
				Debug.Log(ex.Message);
				return null;
			}

			return xmldoc;
		}

		/// <summary>
		/// Returns the first direct child whose name matches exactly and case-sensitively, or null
		/// if none does. Deeper descendants are not searched, and node itself must not be null.
		/// </summary>
		private static XmlNode GetNodeByName(XmlNode node, string name)
		{
			for (int i = 0, l = node.ChildNodes.Count; i < l; i++)
			{
				if (node.ChildNodes.Item(i).Name.Equals(name))
				{
					return node.ChildNodes.Item(i);
				}
			}
			return null;
		}

		/// <summary>
		/// Uses invariant culture, so values need a dot as the decimal separator whatever the
		/// device locale. A missing attribute gives 0, and text that is not a number throws.
		/// </summary>
		private static float GetAttributeValue(XmlNode node, string name)
		{
			for (int i = 0, l = node.Attributes.Count; i < l; i++)
			{
				if (node.Attributes.Item(i).Name.Equals(name))
				{
					return float.Parse(node.Attributes.Item(i).Value, System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			return 0f;
		}
		
		
		// PARAM
		public static bool readFromURL = false;
		/// <summary>
		/// GetDocument appends the file name and .xml to this value, so it must end with a slash.
		/// </summary>
		public static string URL = "http://203.0.113.10/SushiData/";
		public static bool music = true;
		public static bool sound = true;
		public static int currentLevel = 1;

		/// <summary>
		/// Sets the length of levelInfo, and level keys in PlayerPrefs run from 1 to this value.
		/// </summary>
		public const int maxLevel = 65;
		
		// level data
		public static BMLevelInfo[] levelInfo = new BMLevelInfo[maxLevel];
		
		// customer params
		private static float defaultWaitingTime = 0f;
		/// <summary>
		/// Ceilings set by LoadDecorationParams.
		/// </summary>
		private static float maxWaitingTime = 0f;
		private static float maxTipAmount = 0f;
		/// <summary>
		/// Caches set only by UpdateWaitingTime and UpdateTipAmount.
		/// </summary>
		private static float upgradeWaitingTime = 0f;
		private static float upgradeTipAmount = 0f;
        private static float additionalTime = 0f;
        private static float fulfillOrderTime = 0f;
		
		// productivity parameters
		private static float interiorUpgrade = 0f;
		/// <summary>
		/// Kept as floats so that the progress getters divide without integer truncation.
		/// </summary>
		private static float maxInteriorUpgrade = 0f;
		private static float equipmentUpgrade = 0f;
		private static float maxEquipmentUpgrade = 0f;

		// burn prevent parameters
		public static float nonBurnable = 0f;

		// tutorial parameters
		public const float upgradeNagScreenTimeout = 15f * 60f;

		// candy parameters
		public static int candyMaxNum = 8;
		public static int candyCurrNum = 0;
		/// <summary>
		/// Read from the Candy node by LoadParams and not saved to PlayerPrefs.
		/// </summary>
		public static float candyBonusTime = 0f;
		public static float candyCost = 0f;
		
		
		// machine params
		public static float teaPrepareTime1 = 0f;
		/// <summary>
		/// Set by LoadParams, and each stays 0 if its attribute is missing.
		/// </summary>
		public static float teaPrepareTime2 = 0f;
		public static float teaPrepareTime3 = 0f;
		public static float sushiPrepareTime1 = 0f;
		public static float sushiPrepareTime2 = 0f;
		public static float sushiPrepareTime3 = 0f;
		
		/// <summary>
		/// Starts at 0 here, but Load reads it with a default of 1; a value of 1 makes Load run
		/// Reset and Save.
		/// </summary>
		public static int firstInit = 0;
		/// <summary>
		/// These flags are saved as 1 or 0 and default to true in both Load and Reset.
		/// </summary>
		public static bool tutorialOvenBuy = true;
		public static bool tutorialPlateBuy = true;
		public static bool tutorialIngredientBeefBuy = true;
		public static bool tutorialIngredientRollBuy = true;
		public static bool tutorialIngredientCheeseBuy = true;
		public static bool tutorialDecorationBuy = true;
		
		public static bool congratulationScreen = true;
		
		// statistic params
		public static float totalGameplayTime = 0f;

		// decorations
		public static List<int> newUnlockList = new List<int>();
		/// <summary>
		/// Indexed by the e constants of BMDecorationParam; each slot is null until Initialize
		/// fills it.
		/// </summary>
		public static BMDecorationParam[] decorationUpgrade = new BMDecorationParam[BMDecorationParam.eMax];
		/// <summary>
		/// Indexed by the e constants of BMEquipmentParam; each slot is null until Initialize fills
		/// it.
		/// </summary>
		public static BMEquipmentParam[] equipment = new BMEquipmentParam[BMEquipmentParam.eMax];
	}
}
