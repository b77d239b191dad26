/*
 * Holds the player's career as static state: level records, decoration and equipment upgrade
 * tables, tutorial flags, and tuning values read from XML. Initialize must run first, because it
 * creates the array elements that Load, Save and Reset use. Load restores everything from
 * PlayerPrefs and, when the stored first-run flag is 1 or absent, calls Reset and then Save. Reset
 * clears progress, reloads five XML files through GetDocument, GetNodeByName and
 * GetAttributeValue, and then calls Init to grant starting items and recompute progress. Save
 * writes the same keys Load reads, so the two must change together.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

namespace GalleNo.BurgerManager
{
	public class BMUserCareer
	{
		/// <summary>
		/// When true and the network is reachable, GetDocument downloads the XML files instead of
		/// loading them from Resources.
		/// </summary>
		public static bool readFromURL = false;
		/// <summary>
		/// Prefix for remote XML; the file name and ".xml" are appended to it.
		/// </summary>
		public static string URL = "http://203.0.113.10/BurgerData/";

		public static bool music = true;
		public static bool sound = true;
		public static int currentLevel = 1;
		/// <summary>
		/// Sizes levelInfo; level numbers run from 1 to 45 while array indices run from 0 to 44.
		/// </summary>
		public const int maxLevel =  45;
		/// <summary>
		/// Highest Upgrade node number read for each decoration or equipment entry, so Upgrade1
		/// through Upgrade5.
		/// </summary>
		internal static int MAX_UPGRADE_NUM = 5;

		/// <summary>
		/// 15 * 60 evaluates to 900.
		/// </summary>
		public const float upgradeNagScreenTimeout	= 15 * 60;

		/// <summary>
		/// Elements stay null until Initialize creates them.
		/// </summary>
		public static BMLevelInfo[] levelInfo = new BMLevelInfo[BMUserCareer.maxLevel];

		public static float nonBurnable = 0;

		/// <summary>
		/// Oven timings come from the Oven node in bm_params and stay at their previous values if
		/// that node is missing.
		/// </summary>
		public static float ovenPrepareTime = 0;
		public static float ovenBurntTime = 0;

		/// <summary>
		/// Filled from the attributes prepareTime1 to prepareTime4 of the IceCreamMachine node.
		/// </summary>
		public static float iceCreamMachinePrepareTime1 = 0;
		public static float iceCreamMachinePrepareTime2 = 0;
		public static float iceCreamMachinePrepareTime3 = 0;
		public static float iceCreamMachinePrepareTime4 = 0;
		public static float iceCreamMachineMeltTime = 0;

		public static float deepFryerPrepareTime = 0;
		public static float deepFryerPrepareTime2 = 0;
		public static float deepFryerPrepareTime3 = 0;
		public static float deepFryerPrepareTime4 = 0;
		public static float deepFryerBurnTime = 0;

		public static float fryingPanPrepareTime = 0;
		public static float fryingPanBurntTime = 0;

		/// <summary>
		/// Saved and restored as a float under BM_TotalGameplayTime; Reset sets it to 0.
		/// </summary>
		public static float totalGameplayTime = 0;

		//	PARAMS
		private static float defaultWaitingTime	= 0;
		private static float additionalTime		= 0;
		private static float fulfillOrderTime	= 0;

		/// <summary>
		/// Sums of all upgrade values over six decoration kinds, computed in LoadDecorationParams.
		/// </summary>
		private static float maxWaitingTime		= 0;
		private static float maxTipAmount		= 0;

		/// <summary>
		/// Sums for the currently owned upgrades; they are refreshed only by UpdateWaitingTime and
		/// UpdateTipAmount.
		/// </summary>
		private static float upgradeWaitingTime	= 0;
		private static float upgradeTipAmount	= 0;

		/// <summary>
		/// Numerator and denominator of interior progress; see UpdateInteriorUpgrade.
		/// </summary>
		private static float interiorUpgrade = 0;
		private static float maxInteriorUpgrade = 0;

		private static float equipmentUpgrade = 0;
		private static float maxEquipmentUpgrade = 0;

		/// <summary>
		/// 1 marks a first run. Load reads it with a default of 1, so a missing key triggers Reset
		/// and Save.
		/// </summary>
		public static int firstInit = 0;
		public static bool tutorialOvenBuy = true;
		public static bool tutorialPlateBuy = true;
		public static bool tutorialIngredientBeefBuy = true;
		public static bool tutorialIngredientRollBuy = true;
		public static bool tutorialIngredientCheeseBuy = true;
		public static bool tutorialDecorationBuy = true;

		public static bool congratulationScreen = true;
		/// <summary>
		/// Equipment indices found by FindNewUnlockForLevel for one level.
		/// </summary>
		public static List<int> newUnlockList = new List<int>();

		/// <summary>
		/// Indexed by the BMDecorationParam and BMEquipmentParam e-constants; slots are null until
		/// Initialize fills them.
		/// </summary>
		public static BMDecorationParam[] decorationUpgrade = new BMDecorationParam[BMDecorationParam.eMax];
		public static BMEquipmentParam[] equipment = new BMEquipmentParam[BMEquipmentParam.eMax];

		/// <summary>
		/// Must run before Load, Save or Reset, because it creates the objects they use. Null
		/// decoration and equipment slots get new objects and existing ones are kept, but every
		/// levelInfo entry is replaced on each call.
		/// </summary>
		public static void Initialize()
		{
			UserCareer.Instance.Initialize();

			for(int i = 0; i < equipment.Length; i++)
			{
				if(equipment[i] == null)
				{
					equipment[i] = new BMEquipmentParam();
				}
			}
			
			for(int i = 0; i < decorationUpgrade.Length; i++)
			{
				if(decorationUpgrade[i] == null)
				{
					decorationUpgrade[i] = new BMDecorationParam();
				}
			}

			for(int i = 0; i < levelInfo.Length; i++)
			{
				levelInfo[i] = new BMLevelInfo();
			}

			BMTutorial.Initialize();
		}

		/// <summary>
		/// Reads each value with a default that matches a fresh game, so missing keys give music
		/// and sound on, level 1, and no stars or money. Level keys use 1-based numbers (index 2 is
		/// read from BM_Level_3_stars), while decoration and equipment keys use 0-based indices.
		/// </summary>
		public static void Load()
		{
			music = PlayerPrefs.GetInt("BM_Music", 1) == 1 ? true : false;
			sound = PlayerPrefs.GetInt("BM_Sound", 1) == 1 ? true : false;

			UserCareer.Instance.Load();

			currentLevel = PlayerPrefs.GetInt("BM_CurrentLevel", 1);
			
			for(int i  = 0; i < levelInfo.Length; i++)
			{
				// Any stored value above 0 counts as available.
				levelInfo[i].available = 0 < PlayerPrefs.GetInt("BM_AvailableLevel_" + (i+1), 0) ? true : false;
				levelInfo[i].userStars = PlayerPrefs.GetInt("BM_Level_" + (i+1) + "_stars", 0);
				levelInfo[i].userMoney = PlayerPrefs.GetInt("BM_Level_" + (i+1) + "_money", 0);
				levelInfo[i].userTip = PlayerPrefs.GetInt("BM_Level_" + (i+1) + "_tip", 0);
			}
			
			for(int i = 0; i < decorationUpgrade.Length; i++)
			{
				// -1 is the default when no level was stored for this slot.
				decorationUpgrade[i].SetCurrentLevel(PlayerPrefs.GetInt("BM_DecorationCurrentLevel_" + i, -1));
				// The count comes from the object itself, and each stored positive flag unlocks
				// that upgrade index.
				for(int j = 0; j < decorationUpgrade[i].Count(); j++)
				{
					if(0 < PlayerPrefs.GetInt("BM_DecorationAvailable_" + i + "_" + j, 0))
					decorationUpgrade[i].Unlock(j);
				}
			}
			
			for(int i = 0; i < equipment.Length; i++)
			{
				equipment[i].SetCurrentLevel(PlayerPrefs.GetInt("BM_EquipmentCurrentLevel_" + i, -1));
				for(int j = 0; j < equipment[i].Count(); j++)
				{
					if(0 < PlayerPrefs.GetInt("BM_EquipmentAvailable_" + i + "_" + j, 0))
					equipment[i].Unlock(j);
				}
			}
			
			// The list is stored as a size plus entries keyed 1 to size; a missing entry is read
			// as -1.
			int newListSize = PlayerPrefs.GetInt("BM_NewEquipmentSize", 0);
			newUnlockList.Clear();
			
			for(int j = 0; j < newListSize; j++)
			{
				newUnlockList.Add(PlayerPrefs.GetInt("BM_NewEquipment_" + (j+1), -1));
			}
			
			firstInit = PlayerPrefs.GetInt("BM_FirstInit", 1);
			
			tutorialOvenBuy = PlayerPrefs.GetInt("BM_TutorialOvenBuy", 1) == 1 ? true : false;
			tutorialPlateBuy = PlayerPrefs.GetInt("BM_TutorialPlateBuy", 1) == 1 ? true : false;
			tutorialIngredientBeefBuy = PlayerPrefs.GetInt("BM_TutorialIngredientBeefBuy", 1) == 1 ? true : false;
			tutorialIngredientRollBuy = PlayerPrefs.GetInt("BM_TutorialIngredientRollBuy", 1) == 1 ? true : false;
			tutorialIngredientCheeseBuy = PlayerPrefs.GetInt("BM_TutorialIngredientCheeseBuy", 1) == 1 ? true : false;
			tutorialDecorationBuy = PlayerPrefs.GetInt("BM_TutorialDecorationBuy", 1) == 1 ? true : false;
			congratulationScreen = PlayerPrefs.GetInt("BM_CongratulationScreen", 1) == 1 ? true : false;
			totalGameplayTime = PlayerPrefs.GetFloat("BM_TotalGameplayTime", 0);

			BMTutorial.Load();
			
			// On a first run the loaded values are discarded: Reset rebuilds defaults and XML
			// parameters, and Save writes them with BM_FirstInit = 0, so later loads skip this
			// branch.
			if(firstInit == 1)
			{
				Debug.Log("BM_FirstInit");
				firstInit = 0;
				Reset();
				Save();
			}
		}

		public static void Save()
		{
			// Written first, so any Save marks the first run as done.
			PlayerPrefs.SetInt("BM_FirstInit", 0);

			PlayerPrefs.SetInt("BM_Music", music == true ? 1 : 0);
			PlayerPrefs.SetInt("BM_Sound", sound == true ? 1 : 0);

			UserCareer.Instance.Save();

			PlayerPrefs.SetInt("BM_CurrentLevel", currentLevel);

			// Key formats here must match Load exactly, or saved progress reads back as defaults.
			for(int i = 0; i < levelInfo.Length; i++)
			{
				PlayerPrefs.SetInt("BM_AvailableLevel_" + (i+1), levelInfo[i].available == true ? 1 : 0);
				PlayerPrefs.SetInt("BM_Level_" + (i+1) + "_stars", levelInfo[i].userStars);
				PlayerPrefs.SetInt("BM_Level_" + (i+1) + "_money", levelInfo[i].userMoney);
				PlayerPrefs.SetInt("BM_Level_" + (i+1) + "_tip", levelInfo[i].userTip);
			}

			for(int i = 0; i < decorationUpgrade.Length; i++)
			{
				PlayerPrefs.SetInt("BM_DecorationCurrentLevel_" + i, decorationUpgrade[i].GetCurrentLevel());
				
				for(int j = 0; j < decorationUpgrade[i].Count(); j++)
				{
					PlayerPrefs.SetInt("BM_DecorationAvailable_" + i + "_" + j, decorationUpgrade[i].IsAvailable(j) == true ? 1 : 0);
				}
			}
			
			for(int i = 0; i < equipment.Length; i++)
			{
				PlayerPrefs.SetInt("BM_EquipmentCurrentLevel_" + i, equipment[i].GetCurrentLevel());
				
				for(int j = 0; j < equipment[i].Count(); j++)
				{
					PlayerPrefs.SetInt("BM_EquipmentAvailable_" + i + "_" + j, equipment[i].IsAvailable(j) == true ? 1 : 0);
				}
			}
			
			// The size is saved with the entries so Load knows how many BM_NewEquipment keys to
			// read. When the list shrinks, entries past the new size remain in PlayerPrefs but are
			// never read.
			int newListSize = newUnlockList.Count;
			PlayerPrefs.SetInt("BM_NewEquipmentSize", newListSize);
			
			for(int i = 0; i < newListSize; i++)
			{
				PlayerPrefs.SetInt("BM_NewEquipment_" + (i+1), newUnlockList[i]);
			}
			
			PlayerPrefs.SetInt("BM_TutorialOvenBuy", tutorialOvenBuy == true ? 1 : 0);
			PlayerPrefs.SetInt("BM_TutorialPlateBuy", tutorialPlateBuy == true ? 1 : 0);
			PlayerPrefs.SetInt("BM_TutorialIngredientBeefBuy", tutorialIngredientBeefBuy == true ? 1 : 0);
			PlayerPrefs.SetInt("BM_TutorialIngredientRollBuy", tutorialIngredientRollBuy == true ? 1 : 0);
			PlayerPrefs.SetInt("BM_TutorialIngredientCheeseBuy", tutorialIngredientCheeseBuy == true ? 1 : 0);
			PlayerPrefs.SetInt("BM_TutorialDecorationBuy", tutorialDecorationBuy == true ? 1 : 0);
			PlayerPrefs.SetInt("BM_CongratulationScreen", congratulationScreen == true ? 1 : 0);
			PlayerPrefs.SetFloat("BM_TotalGameplayTime", totalGameplayTime);

			BMTutorial.Save();
		}

		/// <summary>
		/// Returns career state to a new game, reloads all XML parameters and runs Init. It does
		/// not write PlayerPrefs, so Load follows it with Save.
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

			for(int i = 0; i < levelInfo.Length; i++)
			{
				levelInfo[i].Reset();
			}

			// Only the first level starts open, so CheckUnlockEquipment in Init computes level 1.
			levelInfo[0].available = true;
			
			for(int i = 0; i < equipment.Length; i++)
			{
				equipment[i].Reset();
			}
			
			for(int i = 0; i < decorationUpgrade.Length; i++)
			{
				decorationUpgrade[i].Reset();
			}

			totalGameplayTime = 0;

			BMIngredients.Reset();
			BMTutorial.Reset();

			// Must follow the resets above, so that parameters land in the cleared objects. It
			// must also precede Init, which reads unlock levels and decoration data loaded here.
			LoadXMLFile();

			Init();
		}

		/// <summary>
		/// Grants the starting set: equipment whose unlock level has been reached, ingredient
		/// defaults, level 0 of each listed decoration, and an unlocked level 0 for counter, tables
		/// and oven. Progress is recomputed last because it reads the levels set here.
		/// </summary>
		public static void Init()
		{
			CheckUnlockEquipment();

			BMIngredients.Init();

			decorationUpgrade[BMDecorationParam.eWall].SetCurrentLevel(0);
			decorationUpgrade[BMDecorationParam.eFloor].SetCurrentLevel(0);
			decorationUpgrade[BMDecorationParam.eCeiling].SetCurrentLevel(0);
			decorationUpgrade[BMDecorationParam.eChair].SetCurrentLevel(0);
            decorationUpgrade[BMDecorationParam.ePlant].SetCurrentLevel(0);
            decorationUpgrade[BMDecorationParam.eLamp].SetCurrentLevel(0);
            // These three get Unlock(0) before SetCurrentLevel(0); the six above only have their
            // current level set.
            decorationUpgrade[BMDecorationParam.eKitchenCounter].Unlock(0);
			decorationUpgrade[BMDecorationParam.eKitchenCounter].SetCurrentLevel(0);
			decorationUpgrade[BMDecorationParam.eKitchenTables].Unlock(0);
			decorationUpgrade[BMDecorationParam.eKitchenTables].SetCurrentLevel(0);

            decorationUpgrade[BMDecorationParam.eOven].Unlock(0);
			decorationUpgrade[BMDecorationParam.eOven].SetCurrentLevel(0);

            UpdateEquipmentUpgrade();
			UpdateInteriorUpgrade();

		}

		//-----------------------------------------------------------------------------

		public static int GetCurrentLevelID()
		{
			// Converts the 1-based currentLevel to a levelInfo index, so level 1 gives 0.
			return (currentLevel - 1);
		}

		//-----------------------------------------------------------------------------

		public static void CheckUnlockEquipment()
		{
			// Finds the highest available level index and adds 1 to get a 1-based level number.
			// With indices 0 to 4 available, level is 5; with none available, level is still 1.
			int level = 0;

			for(int i = 0; i < levelInfo.Length; i++)
			{
				if(true == levelInfo[i].available)
				{
					level = i;
				}
			}

			level++;

			for(int i = 0; i < equipment.Length; i++)
			{
				// Qualifies only entries whose unlock level is at or below the computed level and
				// whose current level is still negative.
				if(level >= equipment[i].GetUnlockLevel() && equipment[i].GetCurrentLevel() < 0)
				{
					equipment[i].Unlock(0);
				}
			}
		}

		/// <summary>
		/// Takes a 0-based level index and rebuilds newUnlockList from scratch.
		/// </summary>
		public static void FindNewUnlockForLevel(int levelID)
		{
			ResetNewUnlockList();

			// Unlock levels are compared 1-based, so index 4 is checked as level 5.
			levelID ++;

			for(int i  = 0; i  < equipment.Length; i ++)
			{
				// Needs an exact match, so equipment from earlier levels is not listed.
				// maxUnlockLevel above 1 keeps only entries whose XML has an Upgrade2 or higher
				// node.
				if(levelID == equipment[i].GetUnlockLevel() && equipment[i].maxUnlockLevel > 1)
				{
					newUnlockList.Add(i);
				}
			}
		}

		public static void ResetNewUnlockList()
		{
			newUnlockList.Clear();
		}

		// ---------------------------------- GENERAL METHODS ------------------------------------------

		public static void LoadXMLFile()
		{
			// Order matters. LoadDecorationParams computes the maxima that LoadLevelOrder logs,
			// and LoadLevelParams must set each level's difficulty before LoadLevelOrder uses it
			// for the first-star score.
			LoadParams("bm_params");
			LoadDecorationParams("bm_decoration_params");
			LoadEquipmentParams("bm_equipment_params");
			LoadLevelParams("bm_level_params");

			LoadLevelOrder("bm_level_orders");
		}

		// ----------------------------- DECORATION PARAMS -------------------------------

		private static void LoadDecorationParams(string filename)
		{
			// A missing decoration kind or Upgrade node leaves that entry unchanged, while a
			// missing attribute inside a found node is read as 0.
			XmlDocument doc = GetDocument(filename);

			if (doc != null)
			{
				XmlNode paramItem = doc["params"];

				for (int i = 0; i < decorationUpgrade.Length; i++)
				{
					// Only indices that have an XML name are read; later slots keep their current
					// values.
					if (i < BMDecorationParam.nameXML.Length)
					{
						XmlNode decorationItem = GetNodeByName(paramItem, BMDecorationParam.nameXML[i]);

						if (decorationItem != null)
						{
							for (int j = 0; j < MAX_UPGRADE_NUM; j++)
							{
								XmlNode item = GetNodeByName(decorationItem, "Upgrade" + (j+1));

								if (item != null)
								{
									float waitingTimeI		= GetAttributeValue(item, "waitingTime");
									float tipAmountI		= GetAttributeValue(item, "tipAmount");
									float upgradePrice		= GetAttributeValue(item, "upgradePrice");

									// Upgrade numbers are 1-based but stored at the 0-based index
									// j, so Upgrade1 fills index 0.
									decorationUpgrade[i].Init(j, waitingTimeI, tipAmountI);
									decorationUpgrade[i].SetUpgradePrice(j, upgradePrice);
								}
							}
						}
					}
				}
			}

			//--- COMPUTE PARAMS ---

			maxWaitingTime = 0;
			// Runs even when the document failed to load, summing whatever the objects already
			// hold. Ceiling, floor and oven are not part of these maxima.
			maxWaitingTime += decorationUpgrade[BMDecorationParam.eWall].GetAllWaitingTime();
			maxWaitingTime += decorationUpgrade[BMDecorationParam.ePlant].GetAllWaitingTime();
            maxWaitingTime += decorationUpgrade[BMDecorationParam.eChair].GetAllWaitingTime();
            maxWaitingTime += decorationUpgrade[BMDecorationParam.eLamp].GetAllWaitingTime();
            maxWaitingTime += decorationUpgrade[BMDecorationParam.eKitchenCounter].GetAllWaitingTime();
            maxWaitingTime += decorationUpgrade[BMDecorationParam.eKitchenTables].GetAllWaitingTime();
			
			maxTipAmount = 0;
            maxTipAmount += decorationUpgrade[BMDecorationParam.eWall].GetAllTipAmount();
            maxTipAmount += decorationUpgrade[BMDecorationParam.ePlant].GetAllTipAmount();
            maxTipAmount += decorationUpgrade[BMDecorationParam.eChair].GetAllTipAmount();
            maxTipAmount += decorationUpgrade[BMDecorationParam.eLamp].GetAllTipAmount();
            maxTipAmount += decorationUpgrade[BMDecorationParam.eKitchenCounter].GetAllTipAmount();
            maxTipAmount += decorationUpgrade[BMDecorationParam.eKitchenTables].GetAllTipAmount();
		}

		// ----------------------------- EQUIPMENT PARAMS -------------------------------

		private static void LoadEquipmentParams(string filename)
		{
			XmlDocument doc = GetDocument(filename);
			
			if (doc != null)
			{
				XmlNode paramItem = doc["params"];
				
				for (int i = 0; i < equipment.Length; i++)
				{
					if(i < BMEquipmentParam.nameXML.Length)
					{
						XmlNode equipmentItem = GetNodeByName(paramItem, BMEquipmentParam.nameXML[i]);
						
						if (equipmentItem != null)
						{
							// Parsed as a float and truncated toward zero, so 3.9 becomes 3; a
							// missing attribute gives 0.
							int unlockLevel = (int) GetAttributeValue(equipmentItem, "unlockLevel");
							
							equipment[i].SetUnlockLevel(unlockLevel);
							
							for (int j = 0; j < MAX_UPGRADE_NUM; j++)
							{
								XmlNode item = GetNodeByName(equipmentItem, "Upgrade" + (j+1));
								
								if (item != null)
								{
									// Overwritten for each node found, so it ends as the highest
									// Upgrade number present: with only Upgrade1 and Upgrade3 it
									// is 3. If no node is found it is left unchanged.
									equipment[i].maxUnlockLevel = j+1;
									
									float upgradePrice		= GetAttributeValue(item, "upgradePrice");
									float price				= GetAttributeValue(item, "price");
									float portions			= GetAttributeValue(item, "portions");
									
									equipment[i].SetUpgradePrice(j, upgradePrice);
									equipment[i].SetPrice(j, price);
									equipment[i].SetPortions(j, portions);
								}
							}
						}
					}
				}
			}
			else
			{
				Debug.Log("ERROR XML: " + filename);
			}
		}

		// ----------------------------- LEVEL PARAMS -------------------------------

		private static void LoadLevelParams(string filename)
		{
			XmlDocument doc = GetDocument(filename);

			if (doc != null)
			{
				XmlNode paramItem = doc["params"];

				// Looks for Level_1 to Level_45; a missing node leaves that level's earlier
				// values.
				for (int i = 0; i < levelInfo.Length; i++)
				{
					XmlNode levelItem = GetNodeByName(paramItem, "Level_" + (i+1));

					if (levelItem != null)
					{
						levelInfo[i].difficulty						= GetAttributeValue(levelItem, "difficulty");
						levelInfo[i].time							= GetAttributeValue(levelItem, "levelTime");
						levelInfo[i].dishesPerCustomer				= GetAttributeValue(levelItem, "dishesPerCustomer");
						levelInfo[i].customerDelay					= GetAttributeValue(levelItem, "customerDelay");
						// Clamped to 0..1, so 1.4 is stored as 1 and -0.2 as 0.
						levelInfo[i].tipValue						= Mathf.Clamp(GetAttributeValue(levelItem, "tipValue"), 0, 1);
					}
				}
			}
			else
			{
				Debug.Log("ERROR XML: " + filename);
			}
		}

		/// <summary>
		/// Reads global tuning from named child nodes. Each block is skipped when its node is
		/// missing, which leaves the previous values in place.
		/// </summary>
		private static void LoadParams(string filename)
		{
			XmlDocument doc = GetDocument(filename);
			
			if (doc != null)
			{
				XmlNode paramItem = doc["params"];
				
				//-------------------- CUSTOMER --------------------------
				
				XmlNode paramsItem = GetNodeByName(paramItem, "Customer");
				
				if (paramsItem != null)
				{
					// Looked up by this exact attribute name; if it is absent, the default waiting
					// time becomes 0.
					defaultWaitingTime	= GetAttributeValue(paramsItem, "deafaultWaitingTime");
					additionalTime		= GetAttributeValue(paramsItem, "additionalTime");
					fulfillOrderTime	= GetAttributeValue(paramsItem, "fulfillOrderTime");
				}
				
				//--------------------- OVEN -----------------------------
				paramsItem = GetNodeByName(paramItem, "Oven");
				if (paramsItem != null) {

					ovenPrepareTime = GetAttributeValue(paramsItem, "prepareTime");
					ovenBurntTime = GetAttributeValue(paramsItem, "burntTime");
				}

				//--------------------- ICE CREAM --------------------------
				paramsItem = GetNodeByName(paramItem, "IceCreamMachine");
				
				if (paramsItem != null)
				{
					iceCreamMachinePrepareTime1	= GetAttributeValue(paramsItem, "prepareTime1");
					iceCreamMachinePrepareTime2 = GetAttributeValue(paramsItem, "prepareTime2");
					iceCreamMachinePrepareTime3 = GetAttributeValue(paramsItem, "prepareTime3");
					iceCreamMachinePrepareTime4 = GetAttributeValue(paramsItem, "prepareTime4");
					iceCreamMachineMeltTime		= GetAttributeValue(paramsItem, "meltTime");
				}
				
				//--------------------- DEEP FRYER --------------------------
				paramsItem = GetNodeByName(paramItem, "DeepFryer");
				
				if (paramsItem != null)
				{
					deepFryerPrepareTime	= GetAttributeValue(paramsItem, "prepareTime");
					deepFryerPrepareTime2	= GetAttributeValue(paramsItem, "prepareTime2");
					deepFryerPrepareTime3	= GetAttributeValue(paramsItem, "prepareTime3");
					deepFryerPrepareTime4	= GetAttributeValue(paramsItem, "prepareTime4");
					deepFryerBurnTime		= GetAttributeValue(paramsItem, "burntTime");
				}
				
				//--------------------- FRYING PAN --------------------------
				paramsItem = GetNodeByName(paramItem, "FryingPan");
				
				if (paramsItem != null)
				{
					fryingPanPrepareTime	= GetAttributeValue(paramsItem, "prepareTime");
					fryingPanBurntTime		= GetAttributeValue(paramsItem, "burntTime");
				}
			}
			else
			{
				Debug.Log("ERROR XML: " + filename);
			}
		}

		//--------------------------------- LEVEL ORDER ------------------------------------

		private static void LoadLevelOrder(string filename)
		{
			// Runs before the document is read, so it happens even when the file fails to load.
			BMFoodPrefabs.GetFood().UpdateFoodPrice(0);

			XmlDocument doc = GetDocument(filename);

			if (doc != null)
			{
				XmlNode       paramItem = doc["params"];
				XmlNode        levelItem;
				BMFoodPrefabs foodPrefab = BMFoodPrefabs.GetFood();
				BMFoodContainer[] food = foodPrefab.containers;

				// These log calls only print a header for the per-level statistics that follow and
				// change no state.
				Debug.Log("\n");
				Debug.Log("\n");
				Debug.Log("\n");
				Debug.Log("LevelInfo:   T - czas   C - klienci   D - dania   I - skladniki   M - ruchy   P - cena bazowa   P1 - cena 1   P2 - cena 2   P3 - cena 3   P4 - cena 4");

				for (int i = 0; i < levelInfo.Length; i++)
				{
					levelItem = GetNodeByName(paramItem, "Level_" + (i+1));

					if (levelItem != null)
					{
						XmlNode customerItem;
						bool exit = false;
						int k = 0;

						// Reads Customer_1, Customer_2 and so on until the first missing number,
						// so a gap ends the list: with Customer_1, 2 and 4, only two orders are
						// added.
						while(exit == false)
						{
							customerItem = GetNodeByName(levelItem, "Customer_" + (k+1));

							if(customerItem != null)
							{
								float order1Amount = GetAttributeValue(customerItem, "order_1");
								float order2Amount = GetAttributeValue(customerItem, "order_2");
								float order3Amount = GetAttributeValue(customerItem, "order_3");

								// Values are truncated to int before being stored; missing
								// attributes give 0.
								levelInfo[i].AddCustomerOrder((int)order1Amount, (int)order2Amount, (int)order3Amount);
							}
							else
							{
								exit = true;
							}

							k++;
						}

                        //-------------------------------------------- STARS 2.0 ------------------------------------------------


                        float dishMinPrice = 0;
                        float dishPercent1 = 0;
                        float dishPercent2 = 0;
                        float dishPercent3 = 0;
                        float dishPercent4 = 0;


                        // Sums the base price and the four ComputePrice tiers over every dish of
                        // every order, so a customer with three dishes adds three prices.
                        for (int q = 0; q < levelInfo[i].orderList.Count; q++)
                        {
                            for (int w = 0; w < levelInfo[i].orderList[q].order.Length; w++)
                            {
                                float oPrice = foodPrefab.GetPrice(levelInfo[i].orderList[q].order[w]);
                                dishMinPrice += oPrice;
                                dishPercent1 += foodPrefab.ComputePrice(levelInfo[i].orderList[q].order[w], 1);
                                dishPercent2 += foodPrefab.ComputePrice(levelInfo[i].orderList[q].order[w], 2);
                                dishPercent3 += foodPrefab.ComputePrice(levelInfo[i].orderList[q].order[w], 3);
                                dishPercent4 += foodPrefab.ComputePrice(levelInfo[i].orderList[q].order[w], 4);
                            }
                        }

                        // The first-star target is the base-price total scaled by difficulty and
                        // truncated: a total of 250 at difficulty 0.8 gives 200.
                        levelInfo[i].SetScoreForFirstStar((int)(dishMinPrice * levelInfo[i].difficulty));

                        int clientAmount = levelInfo[i].orderList.Count;
                        int dishAmount = 0;
                        int ingredientsAmount = 0;
                        int motionsAmount = 0;

                        for (int q = 0; q < clientAmount; q++)
                        {
                            int tempIngredients = 0;
                            // Each order is read as three dish slots.
                            for (int w = 0; w < 3; w++)
                            {
                                tempIngredients = foodPrefab.GetIngredientsNum(levelInfo[i].orderList[q].order[w]);
                                ingredientsAmount += tempIngredients;

                                // A dish with more than one ingredient counts its ingredients plus
                                // 2 motions, one ingredient counts 1, and none counts 0. A
                                // 4-ingredient dish adds 6.
                                if(tempIngredients > 1) motionsAmount += tempIngredients + 2;
                                else motionsAmount += tempIngredients;


                                // Order id 0 is not counted as a dish.
                                if(0 != levelInfo[i].orderList[q].order[w]) dishAmount++;
                            }

                        }


                        // Logging only; the counts computed above are not stored anywhere.
                        Debug.Log(
                                    "LevelInfo: " + (i + 1) + 
                                    "   T: " + ((int)(levelInfo[i].time)) + 
                                    "   C: " + (clientAmount) + 
                                    "   D: " + (dishAmount) +
                                    "   I: " + (ingredientsAmount) + 
                                    "   M: " + (motionsAmount) + 
                                    "   P: " + (dishMinPrice) +
                                    "   P1: " + (dishPercent1) +
                                    "   P2: " + (dishPercent2) +
                                    "   P3: " + (dishPercent3) +
                                    "   P4: " + (dishPercent4));
                        


                        // Measures where the second star score sits relative to the midpoint of
                        // the first and third, as a percent of half the range. Scores 100, 160 and
                        // 300 give a midpoint of 200, a half-range of 100, and -40%.
                        float middleStarPerfect = ((float)levelInfo[i].starsScore[0] + (float)levelInfo[i].starsScore[2]) / 2.0f;
                        float maxValue = levelInfo[i].starsScore[2] - middleStarPerfect;
                        float userValue = levelInfo[i].starsScore[1];
                        int pctDiff = (int)(((userValue - middleStarPerfect) * 100) / (maxValue));


                        Debug.Log("LevelInfo: " + (i + 1) + 
                                    " Stars: " +
                                    levelInfo[i].starsScore[0] + " " +
                                    levelInfo[i].starsScore[1] + " " +
                                    levelInfo[i].starsScore[2] +
                                    "  Dif:" + levelInfo[i].difficulty +
                                    " MiddleStarPerfect: " + middleStarPerfect + " MiddleStarPctDiff: " + pctDiff + "%");
					}
				}

                // Lists every food container after all levels are processed; logging only.
                BMFoodContainer temp;
                Debug.Log("LevelInfo:   FoodPrefab Prices: I - indeks   O: - order id   N - nazwa   C - ilosc skladnikow   P - cena bazowa");
                for (int i = 0; i < food.Length; i++)
                {
                    temp = food[i];
                    Debug.LogFormat("LevelInfo:   I: {0}   O: {1}   N: {2}   C: {3}   P: {4}", i, temp.orderID, temp.name, temp.ingredients.Length, temp.price);
                }

                Debug.Log("\n");
				Debug.Log("\n");
				Debug.Log("\n");
				Debug.Log("\n");
                Debug.Log("LevelInfo:   Max Tip Amount: " + maxTipAmount);
                Debug.Log("\n");
				

                // Reached only when the document loaded.
                BMFoodPrefabs.GetFood().UpdateFoodCurrentPrice();
			}
			else
			{
				Debug.Log("ERROR XML: " + filename);
			}

			Debug.Log("\n");
			Debug.Log("\n");
			Debug.Log("\n");
		}

		// -------------------------- INTERIOR ----------------------------

		public static void UpdateWaitingTime()
		{
			// Wall, plant, chair and lamp add their current-level value, while kitchen counter and
			// tables use the Available variants. Ceiling, floor and oven add nothing.
			upgradeWaitingTime = 0;
			
			upgradeWaitingTime += decorationUpgrade[BMDecorationParam.eWall].GetWaitingTime();
			upgradeWaitingTime += decorationUpgrade[BMDecorationParam.ePlant].GetWaitingTime();
            upgradeWaitingTime += decorationUpgrade[BMDecorationParam.eChair].GetWaitingTime();
            upgradeWaitingTime += decorationUpgrade[BMDecorationParam.eLamp].GetWaitingTime();
			upgradeWaitingTime += decorationUpgrade[BMDecorationParam.eKitchenCounter].GetAvailableWaitingTime();
			upgradeWaitingTime += decorationUpgrade[BMDecorationParam.eKitchenTables].GetAvailableWaitingTime();
		}
		
		public static void UpdateTipAmount()
		{
			// Uses the same split of decoration kinds as UpdateWaitingTime.
			upgradeTipAmount = 0;
			
			upgradeTipAmount += decorationUpgrade[BMDecorationParam.eWall].GetTipAmount();
			upgradeTipAmount += decorationUpgrade[BMDecorationParam.ePlant].GetTipAmount();
            upgradeTipAmount += decorationUpgrade[BMDecorationParam.eChair].GetTipAmount();
            upgradeTipAmount += decorationUpgrade[BMDecorationParam.eLamp].GetTipAmount();
			upgradeTipAmount += decorationUpgrade[BMDecorationParam.eKitchenCounter].GetAvailableTipAmount();
			upgradeTipAmount += decorationUpgrade[BMDecorationParam.eKitchenTables].GetAvailableTipAmount();
		}

		/// <summary>
		/// Counts interior progress out of a fixed 18. It adds the current levels of wall, plant,
		/// chair and lamp, plus one point for each of upgrades 1 to 3 available on oven, counter
		/// and tables. For example, wall 2, plant 1, chair and lamp 0, and oven upgrades 1 and 2
		/// available give 5, so GetInteriorProgress returns 5/18.
		/// </summary>
		public static void UpdateInteriorUpgrade()
		{
			maxInteriorUpgrade = 18;
			
			//--------------------------------------------------

			interiorUpgrade = 0;

			interiorUpgrade += decorationUpgrade[BMDecorationParam.eWall].GetCurrentLevel();	// wall

			interiorUpgrade += decorationUpgrade[BMDecorationParam.ePlant].GetCurrentLevel();
            interiorUpgrade += decorationUpgrade[BMDecorationParam.eChair].GetCurrentLevel();	// chaires
			interiorUpgrade += decorationUpgrade[BMDecorationParam.eLamp].GetCurrentLevel();		// lamps

			// Index 0 is skipped; Init unlocks it for all three of these.
			for(int i = 1; i < 4; i ++)
			{
				interiorUpgrade += decorationUpgrade[BMDecorationParam.eOven].IsAvailable(i) ? 1 : 0;				// oven
				
				interiorUpgrade += decorationUpgrade[BMDecorationParam.eKitchenCounter].IsAvailable(i) ? 1 : 0;
				
				interiorUpgrade += decorationUpgrade[BMDecorationParam.eKitchenTables].IsAvailable(i) ? 1 : 0;
			}
		}

		/// <summary>
		/// Sums current levels above 0 across the 41 consecutive equipment slots starting at
		/// eKetchup; levels of 0 or below add nothing. The array must hold at least eKetchup + 41
		/// entries.
		/// </summary>
		public static void UpdateEquipmentUpgrade()
		{
            maxEquipmentUpgrade = 41;
            equipmentUpgrade = 0;

            for (int i = 0; i < 41; i ++ ) {
                if(equipment[BMEquipmentParam.eKetchup+i].GetCurrentLevel() > 0) equipmentUpgrade += equipment[BMEquipmentParam.eKetchup + i].GetCurrentLevel();
            }

            Debug.LogFormat("Equipment progress: {0}/{1}", equipmentUpgrade, maxEquipmentUpgrade);
		}

		public static float GetEquipmentProgress()
		{
			// Call after UpdateEquipmentUpgrade, which sets the divisor to 41.
			return (equipmentUpgrade / maxEquipmentUpgrade);
		}

		public static float GetInteriorProgress()
		{
			// Call after UpdateInteriorUpgrade, which sets the divisor to 18.
			return (interiorUpgrade / maxInteriorUpgrade);
		}

		public static float GetWaitingTime()
		{
			// Base time from bm_params plus the decoration bonus; the bonus changes only when
			// UpdateWaitingTime runs.
			return (defaultWaitingTime + upgradeWaitingTime);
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
			// Only the decoration bonus is returned; no base tip is added.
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

		//------------------------------- PRIVATE -------------------------------

		private static XmlDocument GetDocument(string filename)
		{
			// Returns null on any failure, and each loader checks for that before reading.
			XmlDocument doc = new XmlDocument();
			// A null resolver stops the parser from fetching external DTDs or entities referenced
			// by the XML.
			doc.XmlResolver = null;
			
			try
			{
				// Remote loading needs both the flag and reachability; otherwise the file is
				// loaded from Resources by name, without an extension.
				if (readFromURL == true && Application.internetReachability != NetworkReachability.NotReachable)
				{
					Debug.Log("LoadURL: " + filename + ".xml");
					WWW www = new WWW(URL + filename + ".xml");
					// Spins until the request completes, blocking the caller for the whole
					// download.
					while (!www.isDone) {}
					
					doc.LoadXml(www.text);
				}
				else
				{
					// If no TextAsset has this name, asset is null and reading its text throws;
					// the catch below turns that into a null result.
					TextAsset asset = Resources.Load(filename) as TextAsset;
					doc.LoadXml(asset.text);
				}
			}
			catch (System.Exception e)
			{
				// Any load or parse error is logged and reported as null.
				Debug.Log(e.Message);
				return null;
			}
			
			return doc;
		}
		
		/// <summary>
		/// Scans only direct children and returns the first whose name matches exactly, case
		/// included, or null if none does. The parent must not be null, so a document without a
		/// params root throws here.
		/// </summary>
		private static XmlNode GetNodeByName(XmlNode node, string name)
		{
			int count = node.ChildNodes.Count;
			
			for (int i = 0; i < count; i++)
				if (node.ChildNodes.Item(i).Name.Equals(name))
					return node.ChildNodes.Item(i);
			return null;
		}
		
		/// <summary>
		/// Returns the first attribute with this exact name parsed as a float, or 0 when it is
		/// absent.
		/// </summary>
		private static float GetAttributeValue(XmlNode node, string name)
		{
			int count = node.Attributes.Count;
			
			for (int i = 0; i < count; i++)
				if (node.Attributes.Item(i).Name.Equals(name))
				return float.Parse(node.Attributes.Item(i).Value, System.Globalization.CultureInfo.InvariantCulture);
			return 0;
		}
	}
}
