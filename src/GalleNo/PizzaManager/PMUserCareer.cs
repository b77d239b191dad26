/*
 * Keeps the player's pizza-game career as static state: settings, level progress, decoration and
 * equipment upgrades, tutorial flags and a list of newly unlocked equipment. That state is saved
 * to PlayerPrefs and tuned by XML parameter files. Initialize must run first, because it creates
 * the array entries that Load, Save, Reset and the XML loaders write into. Load restores
 * everything from PlayerPrefs; on a first launch it calls Reset, which clears progress, reads the
 * XML files, applies the starting unlocks through Init, and is then saved. The XML loaders fill
 * level, decoration and equipment parameters through shared helpers. The Update methods turn
 * current upgrade levels into the waiting-time, tip and progress values that the getters return.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using DG.Tweening;

namespace GalleNo
{
namespace PizzaManager
{
public class PMUserCareer
{

	/// <summary>
	/// Sizes levelInfo. Level numbers in PlayerPrefs keys and in currentLevel run 1..45, while
	/// array indices run 0..44.
	/// </summary>
	public const int maxLevel = 45;
	/// <summary>
	/// When true and the device has network access, GetDocument downloads the XML files from URL
	/// instead of reading them from Resources.
	/// </summary>
	public static bool readFromURL = false;
	/// <summary>
	/// Base address to which GetDocument appends the file name and ".xml".
	/// </summary>
	public static string URL = "http://203.0.113.10/PizzaData/";
	
	[SerializeField]
	public static bool music = true;
	[SerializeField]
	public static bool sound = true;

	/// <summary>
	/// 1-based number of the level being played; GetCurrentLevelID turns it into an index into
	/// levelInfo.
	/// </summary>
	[SerializeField]
	public static int currentLevel = 1;
	[SerializeField]
	public static PMLevelInfo[]	levelInfo = new PMLevelInfo[maxLevel];
	
	public static float ovenPrepareTime = 0;       // czas przygotowywania pelnej pizzy
	public static float ovenBurntTime = 0;        // czas spalenia
	
	/// <summary>
	/// Set by LoadParams from the Customer node; GetWaitingTime adds the upgrade bonus to it.
	/// </summary>
	private static float defaultWaitingTime = 0;
	private static float additionalTime = 0;
	private static float fulfillOrderTime = 0;
	
	/// <summary>
	/// Sums over every upgrade tier of seven decoration kinds, computed at the end of
	/// LoadDecorationParams.
	/// </summary>
	private static float maxWaitingTime = 0;
	private static float maxTipAmount = 0;
	/// <summary>
	/// Bonuses from the current decoration state, recomputed only by UpdateWaitingTime and
	/// UpdateTipAmount; the getters return the last computed value.
	/// </summary>
	private static float upgradeWaitingTime = 0;
	private static float upgradeTipAmount = 0;
	
	/// <summary>
	/// Numerators and denominators of the progress ratios. The maxima are set only inside the
	/// Update methods, so both progress getters return NaN (0/0) until those have run.
	/// </summary>
	private static float interiorUpgrade = 0;
	private static float maxInteriorUpgrade = 0;
	private static float equipmentUpgrade = 0;   
	private static float maxEquipmentUpgrade = 0;

	/// <summary>
	/// 1 means no save exists yet: Load reads it with a default of 1, and Save always stores 0.
	/// </summary>
	public static int firstInit = 0;

	public static bool tutorialOvenBuy 				= true;
	public static bool tutorialPlateBuy 			= true;
	public static bool tutorialIngredientBuy 		= true;
	public static bool tutorialDecorationBuy 		= true;
	public static bool congratulationScreen			= true;
	
	/// <summary>
	/// Indices into equipment unlocked exactly at the current level, saved so the unlock window can
	/// be shown again after a restart.
	/// </summary>
	public static List<int> newUnlockList  = new List<int>();
	public static PMDecorationParam[] decorationUpgrade = new PMDecorationParam[PMDecorationParam.eMax] ;     //ulepszenia dekoracji
	public static PMEquipmentParam[]  equipment = new PMEquipmentParam[PMEquipmentParam.eMax] ;     //ulepszenia wyposazenia

	//-----------------------------------------------------------------------------------------------------------

	public PMUserCareer(){}

	//-----------------------------------------------------------------------------------------------------------

	public static void Initialize()
	{
		// Must run before Load, Save or Reset, since they dereference the array entries created
		// here. Equipment and decoration entries are created only when missing.
		UserCareer.Instance.Initialize();
		
		//inicjujemy dane o ulepszeniach dekoracji i wyposazenia
		for(int i = 0; i < equipment.Length; ++i)
		{
			if(equipment[i] == null)
				equipment[i] = new PMEquipmentParam();
		}
		for(int i = 0; i < decorationUpgrade.Length; ++i)
		{
			if(decorationUpgrade[i] == null)
				decorationUpgrade[i] = new PMDecorationParam();
		}
		// Unlike the two loops above, this replaces existing level entries on every call, dropping
		// any loaded progress or parameters.
		for(int i = 0; i < levelInfo.Length; ++i)
			levelInfo[i] = new PMLevelInfo();

		PMTutorial.Initialize();
	}

	public static void Load()
	{
		// Reads saved state with defaults that describe a fresh game (sound on, level 1, nothing
		// unlocked), so missing keys behave like a new player. Level keys use 1-based numbers,
		// decoration and equipment keys 0-based indices.
		music = PlayerPrefs.GetInt("PM_Music",  1) == 1 ? true : false;
		sound = PlayerPrefs.GetInt("PM_Sound",  1) == 1 ? true : false;

		UserCareer.Instance.Load();

		currentLevel = PlayerPrefs.GetInt("PM_CurrentLevel" , 1);
		
		//wczytywanie informacji z poziomów
		for(int i = 0; i < levelInfo.Length; ++i)
		{
			levelInfo[i].available 	= PlayerPrefs.GetInt("PM_AvailableLevel_" + (i+1), 0) > 0 ? true : false;
			levelInfo[i].userStars 	= PlayerPrefs.GetInt("PM_Level_" + (i+1) + "_stars", 0);
			levelInfo[i].userMoney 	= PlayerPrefs.GetInt("PM_Level_" + (i+1) + "_money", 0);
			levelInfo[i].userTip 	= PlayerPrefs.GetInt("PM_Level_" + (i+1) + "_tip", 0);
		}
		
		//wczytywanie ulepszen dekoracji
		for(int i = 0; i < decorationUpgrade.Length; ++i)
		{
			// A default of -1 marks an item with no chosen tier; each tier whose stored flag is
			// above 0 is unlocked again.
			decorationUpgrade[i].SetCurrentLevel(PlayerPrefs.GetInt("PM_DecorationCurrentLevel_"+i, -1));
			for(int di = 0; di < decorationUpgrade[i].Count(); ++di)
				if(PlayerPrefs.GetInt("PM_DecorationAvailable_"+i+"_"+di, 0) > 0)
					decorationUpgrade[i].Unlock(di);
		}
		
		//wczytywanie ulepszen wyposazenia
		for(int i = 0; i < equipment.Length; ++i)
		{
			equipment[i].SetCurrentLevel(PlayerPrefs.GetInt("PM_EquipmentCurrentLevel_"+i, -1));
			for(int di = 0; di < equipment[i].Count(); ++di)
				if(PlayerPrefs.GetInt("PM_EquipmentAvailable_"+i+"_"+di, 0) > 0)
					equipment[i].Unlock(di);
		}
		
		//wczytywanie listu odblokowanego wyposazenia w aktywnym poziomie do wyswietlenia w oknie odblokowania
		int newUnlockListSize = PlayerPrefs.GetInt("PM_NewEquipmentSize" , 0);
		// Cleared first so repeated loads do not append duplicates; entries absent from storage
		// come back as -1.
		newUnlockList.Clear();
		for(int i = 0; i < newUnlockListSize; ++i)
		{
			newUnlockList.Add(PlayerPrefs.GetInt("PM_NewEquipment_" + (i+1) , -1));
		}

		//wczytywanie czy pierwszy raz uruchomiona gra
		firstInit = PlayerPrefs.GetInt("PM_FirstInit" , 1);
		tutorialOvenBuy 		= PlayerPrefs.GetInt("PM_TutorialOvenBuy" , 1) == 1 ? true : false;
		tutorialPlateBuy		= PlayerPrefs.GetInt("PM_TutorialPlateBuy" , 1) == 1 ? true : false;
		tutorialIngredientBuy	= PlayerPrefs.GetInt("PM_TutorialIngredientBuy" , 1) == 1 ? true : false;
		tutorialDecorationBuy	= PlayerPrefs.GetInt("PM_TutorialDecorationBuy" , 1) == 1 ? true : false;
		congratulationScreen	= PlayerPrefs.GetInt("PM_CongratulationScreen" , 1) == 1 ? true : false;

		PMTutorial.Load();

		// On a first launch, Reset overwrites the defaults just read and Save stores the new
		// career. Save also writes PM_FirstInit as 0, so this branch runs once.
		if(firstInit == 1)
		{
			Debug.Log("PM_FirstInit");
			firstInit = 0;
			Reset();
			Save();
		}
	
	}
	
	public static void Save()
	{
		// Mirrors Load key for key, so any new persisted field needs a matching entry in both
		// methods.
		PlayerPrefs.SetInt("PM_FirstInit" , 0);	

		PlayerPrefs.SetInt("PM_Music",  music ? 1 : 0 );
		PlayerPrefs.SetInt("PM_Sound",  sound ? 1 : 0 );

		UserCareer.Instance.Save();

		PlayerPrefs.SetInt("PM_CurrentLevel" , currentLevel);
		
		//zapisywanie informacji z poziomów
		for(int i = 0; i < levelInfo.Length; ++i)
		{
			PlayerPrefs.SetInt("PM_AvailableLevel_" + (i+1) , levelInfo[i].available ? 1 : 0);
			PlayerPrefs.SetInt("PM_Level_" + (i+1) + "_stars", levelInfo[i].userStars);
			PlayerPrefs.SetInt("PM_Level_" + (i+1) + "_money", levelInfo[i].userMoney);
			PlayerPrefs.SetInt("PM_Level_" + (i+1) + "_tip"  , levelInfo[i].userTip);
		}
		
		//zapisywanie ulepszen dekoracji
		for(int i = 0; i < decorationUpgrade.Length; ++i)
		{
			PlayerPrefs.SetInt("PM_DecorationCurrentLevel_" + i, decorationUpgrade[i].GetCurrentLevel());
			for(int di = 0; di < decorationUpgrade[i].Count(); ++di)
				PlayerPrefs.SetInt("PM_DecorationAvailable_" + i + "_" + di, decorationUpgrade[i].IsAvailable(di) ? 1 : 0);
		}
		
		//zapisywanie ulepszen wyposazenia
		for(int i = 0; i < equipment.Length; ++i)
		{
			PlayerPrefs.SetInt("PM_EquipmentCurrentLevel_" + i, equipment[i].GetCurrentLevel());
			for(int di = 0; di < equipment[i].Count(); ++di)
				PlayerPrefs.SetInt("PM_EquipmentAvailable_" +i+"_"+ di, equipment[i].IsAvailable(di) ? 1 : 0);
		}
		
		//zapisywanie listu odblokowanego wyposazenia w aktywnym poziomie do wyswietlenia w oknie odblokowania
		int newUnlockListSize = newUnlockList.Count;
		// Only the first newUnlockList.Count entries are written; higher-numbered keys from an
		// earlier save may remain, but Load reads only up to the stored size.
		PlayerPrefs.SetInt("PM_NewEquipmentSize" , newUnlockListSize);
		for(int i = 0; i < newUnlockListSize; ++i)	
			PlayerPrefs.SetInt("PM_NewEquipment_" + (i+1) , newUnlockList[i]);
		
		//zapisywanie stanu samouczkow
		PlayerPrefs.SetInt("PM_TutorialOvenBuy" , tutorialOvenBuy ? 1 : 0);
		PlayerPrefs.SetInt("PM_TutorialPlateBuy" , tutorialPlateBuy ? 1 : 0);
		PlayerPrefs.SetInt("PM_TutorialIngredientBuy" , tutorialIngredientBuy ? 1 : 0);
		PlayerPrefs.SetInt("PM_TutorialDecorationBuy" , tutorialDecorationBuy ? 1 : 0);
		PlayerPrefs.SetInt("PM_CongratulationScreen" , congratulationScreen ? 1 : 0);

		PMTutorial.Save();
	}
	
	public static void Reset()
	{
		// Returns the career to a new game: progress, tutorial flags and upgrades are cleared and
		// parameters are reloaded from XML. Init then applies the starting unlocks, which depend
		// on the unlock levels just loaded.
		UserCareer.Instance.Reset();

		currentLevel = 1;

		tutorialOvenBuy			= true;
		tutorialPlateBuy 		= true;
		tutorialIngredientBuy 	= true;
		tutorialDecorationBuy 	= true;
		congratulationScreen	= true;

		for(int i = 0; i < levelInfo.Length; ++i)
			levelInfo[i].Reset();
		// Set after the reset loop so that level 1 is playable in a new career.
		levelInfo[0].available = true;

		for(int i = 0; i < equipment.Length ; ++i)
			equipment[i].Reset();

		for(int i = 0; i < decorationUpgrade.Length ; ++i)
			decorationUpgrade[i].Reset();

		PMIngredients.Reset();
		PMTutorial.Reset();
		
		PMIngredients.Init();
		LoadXMLFile();	
		Init();
	}
	
	public static void Init()
	{
		// Unlocks equipment reachable at the highest available level. Sets the six room
		// decorations to tier 0, and unlocks and selects tier 0 of the oven, kitchen counter and
		// kitchen tables. Progress values are recomputed last, after these levels are set.
		CheckUnlockEquipment();
		
		//dekoracje o jeden stopien nizsze od podstawowego
		decorationUpgrade[PMDecorationParam.eWall].SetCurrentLevel(	0 );
		decorationUpgrade[PMDecorationParam.eFloor].SetCurrentLevel(	0 );
		decorationUpgrade[PMDecorationParam.eCeiling].SetCurrentLevel(	0 );
		decorationUpgrade[PMDecorationParam.eChair].SetCurrentLevel(	0 );
		decorationUpgrade[PMDecorationParam.ePlant].SetCurrentLevel(	0 );
		decorationUpgrade[PMDecorationParam.eLamp].SetCurrentLevel(	0 );

		//odblokowanie podstawowej wersji dekoracji i 1 stopien
		decorationUpgrade[PMDecorationParam.eKitchenCounter].Unlock(0);
		decorationUpgrade[PMDecorationParam.eKitchenCounter].SetCurrentLevel(	0 );
		decorationUpgrade[PMDecorationParam.eKitchenTables].Unlock(0);
		decorationUpgrade[PMDecorationParam.eKitchenTables].SetCurrentLevel(	0 );
		decorationUpgrade[PMDecorationParam.eOven].Unlock(0);
		decorationUpgrade[PMDecorationParam.eOven].SetCurrentLevel(	0 );
		UpdateEquipmentUpgrade();
		UpdateInteriorUpgrade();
	}
	
	public static int GetCurrentLevelID()
	{
		// Converts the 1-based currentLevel to a levelInfo index, e.g. level 1 gives 0.
		return currentLevel-1;
	}

	public static void CheckUnlockEquipment()
	{
		// Ends as the index of the last available level, or 0 if none is available; the increment
		// makes it a 1-based level number. With levels 1 to 3 available it becomes 3, and
		// equipment with an unlock level of 3 or lower and no current level (below 0) gets tier 0
		// unlocked.
		int astateLevelID = 0;;
		
		for(int i = 0; i < levelInfo.Length; ++i)
		{
			if(levelInfo[i].available)
				astateLevelID = i;
		}

		astateLevelID++;
		
		for(int i = 0; i < equipment.Length; ++i)
		{
			if(astateLevelID >= equipment[i].GetUnlockLevel() && equipment[i].GetCurrentLevel() < 0)
			{
				equipment[i].Unlock(0);
			}
		}
	}
	
	public static void FindNewUnlockForLevel(int levelID)
	{
		// Takes a 0-based level index. After the increment it matches only equipment whose unlock
		// level equals that level number exactly, so index 4 collects equipment that unlocks at
		// level 5.
		ResetNewUnlockList();
		
		levelID++;

		for(int i = 0; i < equipment.Length; ++i)
		{
			if(levelID == equipment[i].GetUnlockLevel())
			{
				newUnlockList.Add(i);
			}	
		}
	}

	public static void ResetNewUnlockList()
	{
		newUnlockList.Clear();
	}

	public static void LoadXMLFile()
	{
		// Order matters: LoadLevelOrder multiplies food prices by the difficulty that
		// LoadLevelParams has already read.
		LoadParams("pm_params");
		LoadDecorationParams("pm_decoration_params");
		LoadEquipmentParams("pm_equipment_params");
		LoadLevelParams("pm_level_params");
		LoadLevelOrder("pm_level_orders");
	}
	
	private static void LoadDecorationParams(string filename)
	{
		XmlDocument xmlDoc = GetDocument(filename);

		if(xmlDoc != null)
		{
			XmlNode node = xmlDoc["params"];
			XmlNode childnode;
			XmlNode upgradeNode;
			float waitingTime;
			float tipAmount;
			float price;
			for(int i = 0; i < decorationUpgrade.Length; ++i)
			{
				// Stops if there are fewer XML names than decoration slots; the remaining slots
				// keep their previous values.
				if(i >= PMDecorationParam.nameXML.Length)
					break;

				childnode = GetNodeByName(node, PMDecorationParam.nameXML[i]);
				if(childnode != null)
				{
					// Reads nodes Upgrade1 to Upgrade4 into tiers 0 to 3. A missing node leaves
					// that tier untouched, and a missing attribute gives 0.
					for(int ui = 0; ui < 4 ; ui++)
					{
						upgradeNode = GetNodeByName(childnode, "Upgrade" + (ui+1)); 
						if(upgradeNode != null)
						{
							waitingTime = GetAttributeValue(upgradeNode , "waitingTime");
							tipAmount 	= GetAttributeValue(upgradeNode , "tipAmount");
							price		= GetAttributeValue(upgradeNode , "upgradePrice");

							decorationUpgrade[i].Init(ui, waitingTime, tipAmount);
							decorationUpgrade[i].SetUpgradePrice(ui, price);
						}
					}
				}
			}
		} 

		// Runs even if the document failed to load, summing whatever the seven kinds already hold.
		// Floor and ceiling are left out of both maxima.
		maxWaitingTime = 0;
		maxWaitingTime += decorationUpgrade[PMDecorationParam.eWall].GetAllWaitingTime();
		maxWaitingTime += decorationUpgrade[PMDecorationParam.ePlant].GetAllWaitingTime();
		maxWaitingTime += decorationUpgrade[PMDecorationParam.eChair].GetAllWaitingTime();
		maxWaitingTime += decorationUpgrade[PMDecorationParam.eLamp].GetAllWaitingTime();
		maxWaitingTime += decorationUpgrade[PMDecorationParam.eOven].GetAllWaitingTime();
		maxWaitingTime += decorationUpgrade[PMDecorationParam.eKitchenCounter].GetAllWaitingTime();
		maxWaitingTime += decorationUpgrade[PMDecorationParam.eKitchenTables].GetAllWaitingTime();
		
		maxTipAmount = 0;
		maxTipAmount += decorationUpgrade[PMDecorationParam.eWall].GetAllTipAmount();
		maxTipAmount += decorationUpgrade[PMDecorationParam.ePlant].GetAllTipAmount();
		maxTipAmount += decorationUpgrade[PMDecorationParam.eChair].GetAllTipAmount();
		maxTipAmount += decorationUpgrade[PMDecorationParam.eLamp].GetAllTipAmount();
		maxTipAmount += decorationUpgrade[PMDecorationParam.eOven].GetAllTipAmount();
		maxTipAmount += decorationUpgrade[PMDecorationParam.eKitchenCounter].GetAllTipAmount();
		maxTipAmount += decorationUpgrade[PMDecorationParam.eKitchenTables].GetAllTipAmount();
	}
		
	private static void LoadEquipmentParams(string filename)
	{
		XmlDocument xmlDoc = GetDocument(filename);
		if(xmlDoc != null)
		{
			XmlNode node = xmlDoc["params"];
			XmlNode childnode;
			XmlNode upgradeNode;
			float price;
			int unlockLevel;
			for(int i = 0; i < equipment.Length; ++i)
			{
				if(i >= PMEquipmentParam.nameXML.Length)
					break;
				
				childnode = GetNodeByName(node, PMEquipmentParam.nameXML[i]);
				if(childnode != null)
				{
					// Truncated to int, so an unlockLevel of 3.7 becomes 3; a missing attribute
					// gives 0.
					unlockLevel = (int) GetAttributeValue(childnode, "unlockLevel");
					equipment[i].SetUnlockLevel(unlockLevel);
					for(int ui = 0; ui < 4 ; ui++)
					{
						upgradeNode = GetNodeByName(childnode, "Upgrade" + (ui+1)); 
						if(upgradeNode != null)
						{
							price = GetAttributeValue(upgradeNode , "upgradePrice");
							equipment[i].SetUpgradePrice(ui, price);
							price = GetAttributeValue(upgradeNode , "price");
							equipment[i].SetPrice(ui, price);
							// The price variable is reused here for the portions value.
							price = GetAttributeValue(upgradeNode , "portions");
							equipment[i].SetPortions(ui, price);
						}
					}
				}
			}
		}
		else
		{
			Debug.Log("ERROR XML: "+filename);
		}
	}
	
	private static void LoadLevelParams(string filename)
	{
		XmlDocument xmlDoc = GetDocument(filename);
		
		if(xmlDoc != null)
		{
			XmlNode node = xmlDoc["params"];
			XmlNode childnode;
			for(int i = 0; i < levelInfo.Length; ++i)
			{
				childnode = GetNodeByName(node, "Level_" + (i+1));
				if(childnode != null)
				{
					levelInfo[i].difficulty = GetAttributeValue(childnode , "difficulty");
					levelInfo[i].time		= GetAttributeValue(childnode , "levelTime");
					levelInfo[i].dishesPerCustomer = GetAttributeValue(childnode , "dishesPerCustomer");
					levelInfo[i].customerDelay = GetAttributeValue(childnode , "customerDelay");
					// Limited to 0..1, e.g. 1.5 becomes 1 and -0.2 becomes 0.
					levelInfo[i].tipValue = Mathf.Clamp(GetAttributeValue(childnode , "tipValue"), 0.0f, 1.0f);
				}
			}
		}
		else
		{
			Debug.Log("ERROR XML: "+filename);
		}
	}
		
	private static void LoadParams(string filename)
	{
		XmlDocument xmlDoc = GetDocument(filename);
		//czytanie parametrow XML
		if(xmlDoc != null)
		{
			XmlNode node = xmlDoc["params"];
			XmlNode childnode;
			
			// When the Customer or Oven node is missing, the matching fields keep their previous
			// values.
			childnode = GetNodeByName(node, "Customer");
			if(childnode != null)
			{
				// The attribute name must match the XML exactly, because GetAttributeValue
				// compares names case-sensitively and returns 0 when none matches.
				defaultWaitingTime	= GetAttributeValue(childnode , "deafaultWaitingTime");
				additionalTime		= GetAttributeValue(childnode , "additionalTime");
				fulfillOrderTime	= GetAttributeValue(childnode , "fulfillOrderTime");
			}
			
			childnode = GetNodeByName(node, "Oven");
			if(childnode != null)
			{
				ovenPrepareTime		= GetAttributeValue(childnode , "prepareTime");
				ovenBurntTime		= GetAttributeValue(childnode , "burntTime");
			}

		}
		else
		{
			Debug.Log("ERROR XML: "+filename);
		}
	}
	
	private static void LoadLevelOrder(string filename)
	{
		PMFoodPrefabs.GetFood().UpdateFoodPrice(0);
		XmlDocument xmlDoc = GetDocument(filename);
		if(xmlDoc != null)
		{
			XmlNode node = xmlDoc["params"];
			XmlNode childnode,orderNode ;
			float type1,type2,type3;
			Debug.Log("\n");
			Debug.Log("\n");
			Debug.Log("\n");
			Debug.Log("LevelInfo:   T - czas   C - klienci   D - dania   I - skladniki   M - ruchy");
			for(int i = 0; i < levelInfo.Length; ++i)
			{
				childnode = GetNodeByName(node, "Level_" + (i+1));
				if(childnode != null)
				{
					bool stop = false;
					int orderIndex = 0;
					// Reads Customer_1, Customer_2 and so on until the first missing number, so a
					// gap in the numbering ends that level's list.
					while( !stop )
					{
						orderNode = GetNodeByName(childnode, "Customer_" + (orderIndex+1));
						if(orderNode != null)
						{
							type1		= GetAttributeValue(orderNode, "order_1");
							type2		= GetAttributeValue(orderNode, "order_2");
							type3		= GetAttributeValue(orderNode, "order_3");
							// Order attributes are parsed as float and truncated to integer food
							// types.
							levelInfo[i].AddCustomerOrder((int) type1,(int) type2,(int) type3);
						}
						else
							stop = true;
						orderIndex++;
					}
					// The first-star score is the total price of every dish ordered in the level
					// times its difficulty. With dishes worth 120 in all and difficulty 0.8, the
					// score is (int)96.0 = 96.
					float foodPrice = 0;
					for(int j = 0; j < levelInfo[i].orderList.Count; ++j)
					{
						foodPrice = foodPrice + PMFoodPrefabs.GetFood().GetPrice(levelInfo[i].orderList[j].order[0]);
						foodPrice = foodPrice + PMFoodPrefabs.GetFood().GetPrice(levelInfo[i].orderList[j].order[1]);
						foodPrice = foodPrice + PMFoodPrefabs.GetFood().GetPrice(levelInfo[i].orderList[j].order[2]);
					}
					levelInfo[i].SetScoreForFirstStar((int)(foodPrice*levelInfo[i].difficulty));

					//-------------------------------------

					int customerNum = levelInfo[i].orderList.Count;
					int menuItemNum = 0;
					int ingredientsNum = 0;
					int moveNum = 0;
					// These statistics only feed the log. A dish with more than one ingredient
					// counts as its ingredients plus two moves, and one with 0 or 1 ingredient as
					// that many moves, so a three-ingredient dish adds 5. A type of 0 is not
					// counted as a dish.
					for(int j = 0; j < customerNum; ++j)
					{
						int customerIngrNum = 0;
						for(int k = 0; k < 3; ++k)
						{
							customerIngrNum = PMFoodPrefabs.GetFood().GetIngredientsNum(levelInfo[i].orderList[j].order[k]);
							ingredientsNum += customerIngrNum; //skladniki menu
							if(customerIngrNum > 1)
							{
								moveNum += (customerIngrNum + 2);
							}
							else
							{
								moveNum += customerIngrNum;
							}
							if(levelInfo[i].orderList[j].order[k] != 0)
								menuItemNum++;
						}
					}
					Debug.Log("LevelInfo: "+ (i+1) +"   T: "+ (int) levelInfo[i].time +"   C: "+ customerNum +"   D: "+ menuItemNum +"   I: "+ ingredientsNum +"   M: "+moveNum);
					Debug.Log("LevelInfo: "+ (i+1)+ " Stars: " +  levelInfo[i].starsScore[0] +" "+levelInfo[i].starsScore[1] +" "+levelInfo[i].starsScore[2] + "  FoodPrice: " +foodPrice+ "  Dif:"+ levelInfo[i].difficulty);
				}
			}
			// Runs once, after every level has been scored.
			PMFoodPrefabs.GetFood().UpdateFoodCurrentPrice();
		}
		else
		{
			Debug.Log("ERROR XML: "+filename);
		}
		Debug.Log("\n");
		Debug.Log("\n");
		Debug.Log("\n");
	}
	
	public static void UpdateWaitingTime()
	{
		// Must be called after decoration changes for GetWaitingTime to reflect them. Wall, plant,
		// chair and lamp contribute through GetWaitingTime; oven, kitchen counter and kitchen
		// tables contribute through GetAvailableWaitingTime.
		upgradeWaitingTime = 0;
		
		upgradeWaitingTime += decorationUpgrade[PMDecorationParam.eWall].GetWaitingTime();
		upgradeWaitingTime += decorationUpgrade[PMDecorationParam.ePlant].GetWaitingTime();
		upgradeWaitingTime += decorationUpgrade[PMDecorationParam.eChair].GetWaitingTime();
		upgradeWaitingTime += decorationUpgrade[PMDecorationParam.eLamp].GetWaitingTime();
		upgradeWaitingTime += decorationUpgrade[PMDecorationParam.eOven].GetAvailableWaitingTime();
		upgradeWaitingTime += decorationUpgrade[PMDecorationParam.eKitchenCounter].GetAvailableWaitingTime();
		upgradeWaitingTime += decorationUpgrade[PMDecorationParam.eKitchenTables].GetAvailableWaitingTime();
	}

	public static void UpdateTipAmount()
	{
		// Uses the same split of decoration kinds as UpdateWaitingTime, and feeds GetTipAmount.
		upgradeTipAmount = 0;
		
		upgradeTipAmount += decorationUpgrade[PMDecorationParam.eWall].GetTipAmount();
		upgradeTipAmount += decorationUpgrade[PMDecorationParam.ePlant].GetTipAmount();
		upgradeTipAmount += decorationUpgrade[PMDecorationParam.eChair].GetTipAmount();
		upgradeTipAmount += decorationUpgrade[PMDecorationParam.eLamp].GetTipAmount();
		upgradeTipAmount += decorationUpgrade[PMDecorationParam.eOven].GetAvailableTipAmount();
		upgradeTipAmount += decorationUpgrade[PMDecorationParam.eKitchenCounter].GetAvailableTipAmount();
		upgradeTipAmount += decorationUpgrade[PMDecorationParam.eKitchenTables].GetAvailableTipAmount();
	}

	//poza dekoracja
	public static void UpdateInteriorUpgrade()
	{
		// The score is the sum of the current tiers of wall, plant, chair and lamp, plus one for
		// each of tiers 1 to 3 unlocked on oven, kitchen counter and kitchen tables; tier 0 is not
		// counted. With wall at 2, plant at 1 and oven tier 1 unlocked, the score is 4, giving
		// 4/21, about 0.19 progress.
		maxInteriorUpgrade = 21;
		interiorUpgrade = 0;
	
		interiorUpgrade += decorationUpgrade[PMDecorationParam.eWall].GetCurrentLevel();
		interiorUpgrade += decorationUpgrade[PMDecorationParam.ePlant].GetCurrentLevel();
		interiorUpgrade += decorationUpgrade[PMDecorationParam.eChair].GetCurrentLevel();
		interiorUpgrade += decorationUpgrade[PMDecorationParam.eLamp].GetCurrentLevel();
		
		for( int i = 1; i < 4; ++i)
		{
			interiorUpgrade += decorationUpgrade[PMDecorationParam.eOven].IsAvailable(i)			? 1 : 0;
			interiorUpgrade += decorationUpgrade[PMDecorationParam.eKitchenCounter].IsAvailable(i)	? 1 : 0;
			interiorUpgrade += decorationUpgrade[PMDecorationParam.eKitchenTables].IsAvailable(i)	? 1 : 0;
		}
	}

	//wyposazenie kuchni
	public static void UpdateEquipmentUpgrade()
	{
		// Counts 16 consecutive equipment slots starting at eKetchup. Only current levels above 0
		// add, so items at level 0 or below add nothing. Three items at level 2 give 6/33, about
		// 0.18.
		maxEquipmentUpgrade = 33;
		equipmentUpgrade = 0;
		
		for(int i = 0; i < 16 ;++i)
		{
			if(equipment[PMEquipmentParam.eKetchup+i].GetCurrentLevel() > 0)
			{
				equipmentUpgrade += equipment[PMEquipmentParam.eKetchup+i].GetCurrentLevel();
			}
		}
	} 

	public static float GetEquipmentProgress()
	{
		return equipmentUpgrade/maxEquipmentUpgrade;
	}
	
	public static float GetInteriorProgress()
	{
		return interiorUpgrade/maxInteriorUpgrade;
	}
	
	public static float GetWaitingTime()
	{
		// Base time from the XML plus the bonus last computed by UpdateWaitingTime.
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
	
	
	//-----------------------------------------------------------------------------------------------------------
	
	private static XmlDocument GetDocument(string filename)
	{
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, external DTDs or entities referenced by the XML are not fetched.
		xmlDoc.XmlResolver = null;
		try
		{
			// Downloads only when readFromURL is set and some network is reachable; otherwise it
			// reads a Resources TextAsset with the same name. The loop blocks the calling thread
			// until the download completes.
			if(readFromURL && Application.internetReachability != NetworkReachability.NotReachable)
			{
				Debug.Log("LoadURL: "+filename+".xml");
				WWW DLC = new WWW(URL+filename+".xml");
				while(!DLC.isDone)
				{}
				xmlDoc.LoadXml(DLC.text);
			}
			else
				xmlDoc.LoadXml((Resources.Load(filename) as TextAsset).text);
		}
		catch (Exception e)
		{
			// Any failure, such as a missing resource or malformed XML, is logged and turned into
			// null, which each loader checks before reading.
			Debug.Log(e.Message);
			return null;
		}
		return xmlDoc;
	}
	
	private static XmlNode GetNodeByName(XmlNode node, string name)
	{
		// Searches direct children only, returning the first whose name matches exactly
		// (case-sensitive), or null.
		int cnt = node.ChildNodes.Count;
		for(int i = 0; i < cnt; ++i)
		{
			if(node.ChildNodes.Item(i).Name.Equals(name))
			{
				return node.ChildNodes.Item(i);
			}
		}
		return null;
	}
	
	private static float GetAttributeValue(XmlNode node, string name)
	{
		int cnt = node.Attributes.Count;
		for(int i = 0; i < cnt; ++i)
		{
			if(node.Attributes.Item(i).Name.Equals(name))
			{
				// Invariant culture makes "1.5" parse the same on devices whose locale uses a
				// decimal comma. A non-numeric value throws FormatException to the caller.
				return float.Parse( node.Attributes.Item(i).Value, System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		// A missing attribute reads as 0, which the loaders store like any other value.
		return 0;
	}
	
}

} // namespace PizzaManager

} // namespace GalleNo
