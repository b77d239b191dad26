/*
 * Holds a player's game career as static state: saved progress (levels, stars, money, tips,
 * equipment and decoration upgrades, tutorial flags, sound settings) plus tuning values read from
 * XML tables. Initialize must run first, because it allocates the per-level, per-equipment and
 * per-decoration objects that Load, Save, Reset and the loaders dereference. Load reads
 * PlayerPrefs. When no save exists yet, it calls Reset, which restores defaults, reloads every XML
 * table through LoadXMLFile and runs Init to grant starting items, and then it calls Save. The
 * Update methods turn decoration and equipment state into waiting-time, tip and progress totals,
 * which the getters return.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

namespace GalleNo.BreakfastManager
{
    public class BMUserCareer
    {
        /// <summary>
        /// Size of levelInfo. Index i describes level i + 1, so valid level numbers run from 1 to
        /// 45.
        /// </summary>
        public const int maxLevel = 45;
        public const float upgradeNagScreenTimeout = 15f * 60; // 15 minutes

        /// <summary>
        /// Chooses the source in GetDocument: when true and the network is reachable, tables are
        /// fetched from URL; otherwise they come from Resources.
        /// </summary>
        public static bool readFromURL = false;
        /// <summary>
        /// GetDocument appends the table name and ".xml" to this base, so it must end with a slash.
        /// </summary>
        public static string URL = "http://203.0.113.10/BreakfastData/";

        /// <summary>
        /// Persisted as 1 or 0 under BR_Music and BR_Sound; a missing key reads as 1, so both start
        /// enabled.
        /// </summary>
        public static bool music = true;
        public static bool sound = true;

        /// <summary>
        /// 1-based level number; GetCurrentLevelID converts it to the 0-based levelInfo index.
        /// </summary>
        public static int currentLevel = 1;

        /// <summary>
        /// Slots stay null until Initialize fills them; Load, Save and Reset dereference every
        /// slot.
        /// </summary>
        public static BMLevelInfo[] levelInfo = new BMLevelInfo[maxLevel];

        public static float nonBurnable = 0f;

        public static int candyMaxNum = 8;

        /// <summary>
        /// The only candy value saved to PlayerPrefs; candyBonusTime and candyCost come from the
        /// Candy section of br_params instead.
        /// </summary>
        public static int candyCurrNum = 0;

        public static float candyBonusTime = 0f;

        public static float candyCost = 0f;

        public static float ovenPrepareTime = 0f;

        public static float ovenBurntTime = 0f;

        public static float iceCreamMachinePrepareTime1 = 0f;

        public static float iceCreamMachinePrepareTime2 = 0f;

        public static float iceCreamMachinePrepareTime3 = 0f;

        public static float iceCreamMachinePrepareTime4 = 0f;

        public static float iceCreamMachineMeltTime = 0f;

        public static float deepFryerPrepareTime = 0f;

        public static float deepFryerPrepareTime2 = 0f;

        public static float deepFryerPrepareTime3 = 0f;

        public static float deepFryerPrepareTime4 = 0f;

        public static float deepFryerBurnTime = 0f;

        /// <summary>
        /// The four toaster prepare times and the burn time are set by LoadParams from the
        /// ToasterDevice section and keep their previous values if that section is absent.
        /// </summary>
        public static float Toaster_PrepareTime1 = 0f;

        public static float Toaster_PrepareTime2 = 0f;

        public static float Toaster_PrepareTime3 = 0f;

        public static float Toaster_PrepareTime4 = 0f;

        public static float Toaster_BurnTime = 0f;

        /// <summary>
        /// Set by LoadParams from the DrinkDevice section; this device has no burn time entry.
        /// </summary>
        public static float DrinkDevice_PrepareTime1 = 0f;

        public static float DrinkDevice_PrepareTime2 = 0f;

        public static float DrinkDevice_PrepareTime3 = 0f;

        public static float DrinkDevice_PrepareTime4 = 0f;

        /// <summary>
        /// Set by LoadParams from the FryingPanDevice section.
        /// </summary>
        public static float FryingPan_PrepareTime = 0f;

        public static float FryingPan_BurnTime = 0f;

        /// <summary>
        /// Saved and restored as a float under BR_TotalGameplayTime and zeroed by Reset.
        /// </summary>
        public static float totalGameplayTime = 0f;

        /// <summary>
        /// DefaultWaitingTime, AdditionalTime and FulfillOrderTime come from the Customer section
        /// of br_params. GetWaitingTime adds the decoration bonus to the first of them.
        /// </summary>
        private static float DefaultWaitingTime = 0f;

        private static float AdditionalTime = 0;

        private static float FulfillOrderTime = 0;

        /// <summary>
        /// Sums of waiting time and tip over all upgrade steps of six decoration types, recomputed
        /// at the end of LoadDecorationParams.
        /// </summary>
        private static float maxWaitingTime = 0;

        private static float maxTipAmount = 0;

        /// <summary>
        /// Bonuses from the decorations currently in use. They are refreshed only when
        /// UpdateWaitingTime or UpdateTipAmount runs, not automatically on an upgrade.
        /// </summary>
        private static float upgradeWaitingTime = 0;

        private static float upgradeTipAmount = 0;

        /// <summary>
        /// Numerator and denominator pairs for GetInteriorProgress and GetEquipmentProgress, filled
        /// by UpdateInteriorUpgrade and UpdateEquipmentUpgrade.
        /// </summary>
        private static float interiorUpgrade = 0;

        private static float maxInteriorUpgrade = 0;

        private static float equipmentUpgrade = 0;

        private static float maxEquipmentUpgrade = 0;

        /// <summary>
        /// 1 means no save has been written yet. A missing BR_FirstInit key reads as 1, which makes
        /// Load run Reset and Save.
        /// </summary>
        public static int firstInit = 0;

        /// <summary>
        /// Tutorial flags start as true, are restored to true by Reset and are saved as 1 or 0.
        /// </summary>
        public static bool tutorialOvenBuy = true;

        public static bool tutorialPlateBuy = true;

        public static bool tutorialIngredientBeefBuy = true;

        public static bool tutorialIngredientRollBuy = true;

        public static bool tutorialIngredientCheeseBuy = true;

        public static bool tutorialDecorationBuy = true;

        public static bool congratulationScreen = true;

        /// <summary>
        /// Equipment indices, not level numbers. FindNewUnlockForLevel fills it and Save and Load
        /// persist it under 1-based keys.
        /// </summary>
        public static List<int> newUnlockList = new List<int>();

        public static BMDecorationParam[] decorationUpgrade = new BMDecorationParam[BMDecorationParam.eMax];

        /// <summary>
        /// One slot per equipment type. UpdateEquipmentUpgrade also loops a fixed 26 times, so both
        /// must change together.
        /// </summary>
        public static BMEquipmentParam[] equipment = new BMEquipmentParam[26];//num of equipments

        /// <summary>
        /// Number of Upgrade1 to UpgradeN child elements the decoration and equipment loaders look
        /// for.
        /// </summary>
        internal static int MAX_UPGRADE_NUM = 5;


        /// <summary>
        /// Kept under a key without the BR_ prefix and not touched by Save or Reset, so the count
        /// survives a career reset.
        /// </summary>
        public static float GetDoneOrders()
        {
            return PlayerPrefs.GetFloat("doneOrders", 0f);
        }

        public static void AddToDoneOrders(float value)
        {
            // Read-modify-write on PlayerPrefs. For example, a stored 12 plus a value of 3 becomes
            // 15; a missing key counts as 0.
            PlayerPrefs.SetFloat("doneOrders", PlayerPrefs.GetFloat("doneOrders", 0f) + value);
        }

        public static void Initialize()
        {
            // Existing equipment and decoration objects are kept and only null slots are created.
            // levelInfo is always replaced, so calling this again discards loaded level data.
            UserCareer.Instance.Initialize();

            for (int i = 0; i < BMUserCareer.equipment.Length; ++i)
            {
                if (BMUserCareer.equipment[i] == null)
                {
                    BMUserCareer.equipment[i] = new BMEquipmentParam();
                }
            }

            for (int i = 0; i < BMUserCareer.decorationUpgrade.Length; ++i)
            {
                if (BMUserCareer.decorationUpgrade[i] == null)
                {
                    BMUserCareer.decorationUpgrade[i] = new BMDecorationParam();
                }
            }

            for (int i = 0; i < levelInfo.Length; ++i)
            {
                levelInfo[i] = new BMLevelInfo();
            }

            // The tutorial is initialised after the arrays exist, matching the order in which Load
            // and Save handle it last.
            BMTutorial.Initialize();
        }

        public static void Load()
        {
            // Reads each saved item back with the same key that Save writes. Level keys are
            // 1-based; decoration and equipment keys use the 0-based array index.
            music = (PlayerPrefs.GetInt("BR_Music", 1) == 1) ? true : false;
            sound = (PlayerPrefs.GetInt("BR_Sound", 1) == 1) ? true : false;

            UserCareer.Instance.Load();

            currentLevel = PlayerPrefs.GetInt("BR_CurrentLevel", 1);

            candyCurrNum = PlayerPrefs.GetInt("BR_CandyCurrentNumber", 0);

            for (int i = 0; i < levelInfo.Length; ++i)
            {
                levelInfo[i].available = (PlayerPrefs.GetInt("BR_AvailableLevel_" + (i + 1), 0) > 0) ? true : false;

                levelInfo[i].userStars = PlayerPrefs.GetInt("BR_Level_" + (i + 1) + "_stars", 0);
                levelInfo[i].userMoney = PlayerPrefs.GetInt("BR_Level_" + (i + 1) + "_money", 0);
                levelInfo[i].userTip = PlayerPrefs.GetInt("BR_Level_" + (i + 1) + "_tip", 0);
            }

            for (int i = 0; i < decorationUpgrade.Length; ++i)
            {
                // A missing key yields -1. The same default is used for equipment below.
                decorationUpgrade[i].SetCurrentLevel(PlayerPrefs.GetInt("BR_DecorationCurrentLevel_" + i, -1));

                // Only slots saved with a positive flag are unlocked. Slots already unlocked in
                // memory are not locked again here.
                for (int j = 0; j < decorationUpgrade[i].Count(); ++j)
                {
                    if (PlayerPrefs.GetInt("BR_DecorationAvailable_" + i + "_" + j, 0) > 0)
                    {
                        decorationUpgrade[i].Unlock(j);
                    }
                }
            }

            for (int i = 0; i < BMUserCareer.equipment.Length; ++i)
            {
                BMUserCareer.equipment[i].SetCurrentLevel(PlayerPrefs.GetInt("BR_EquipmentCurrentLevel_" + i, -1));

                for (int j = 0; j < BMUserCareer.equipment[i].Count(); ++j)
                {
                    if (PlayerPrefs.GetInt("BR_EquipmentAvailable_" + i + "_" + j, 0) > 0)
                    {
                        BMUserCareer.equipment[i].Unlock(j);
                    }
                }
            }

            // The saved size decides how many BR_NewEquipment_n keys are read; a missing entry
            // becomes -1.
            int equipmentActualSize = PlayerPrefs.GetInt("BR_NewEquipmentSize", 0);
            newUnlockList.Clear();
            for (int i = 0; i < equipmentActualSize; ++i)
            {
                newUnlockList.Add(PlayerPrefs.GetInt("BR_NewEquipment_" + (i + 1), -1));
            }

            firstInit = PlayerPrefs.GetInt("BR_FirstInit", 1);

            tutorialOvenBuy = (PlayerPrefs.GetInt("BR_TutorialOvenBuy", 1) == 1) ? true : false;

            tutorialPlateBuy = (PlayerPrefs.GetInt("BR_TutorialPlateBuy", 1) == 1) ? true : false;

            tutorialIngredientBeefBuy = (PlayerPrefs.GetInt("BR_TutorialIngredientBeefBuy", 1) == 1) ? true : false;

            tutorialIngredientRollBuy = (PlayerPrefs.GetInt("BR_TutorialIngredientRollBuy", 1) == 1) ? true : false;

            tutorialIngredientCheeseBuy = (PlayerPrefs.GetInt("BR_TutorialIngredientCheeseBuy", 1) == 1) ? true : false;

            tutorialDecorationBuy = (PlayerPrefs.GetInt("BR_TutorialDecorationBuy", 1) == 1) ? true : false;

            congratulationScreen = (PlayerPrefs.GetInt("BR_CongratulationScreen", 1) == 1) ? true : false;

            totalGameplayTime = PlayerPrefs.GetFloat("BR_TotalGameplayTime", 0);

            BMTutorial.Load();

            // First run: the flag is cleared before Reset and Save, and Save also writes
            // BR_FirstInit as 0, so the next Load skips this branch.
            if (firstInit == 1)
            {
                Debug.Log("BR_FirstInit");
                firstInit = 0;
                Reset();
                Save();
            }
        }

        public static void Save()
        {
            // Written first so that any save, even a partial one, marks the career as existing for
            // the next Load.
            PlayerPrefs.SetInt("BR_FirstInit", 0);
            PlayerPrefs.SetInt("BR_Music", (music) ? 1 : 0);
            PlayerPrefs.SetInt("BR_Sound", (sound) ? 1 : 0);

            UserCareer.Instance.Save();

            PlayerPrefs.SetInt("BR_CurrentLevel", currentLevel);

            PlayerPrefs.SetInt("BR_CandyCurrentNumber", candyCurrNum);

            for (int i = 0; i < levelInfo.Length; ++i)
            {
                // Mirrors Load key for key. A key renamed here without the same change in Load
                // would leave that value at its default after a restart.
                PlayerPrefs.SetInt("BR_AvailableLevel_" + (i + 1), levelInfo[i].available ? 1 : 0);

                PlayerPrefs.SetInt("BR_Level_" + (i + 1) + "_stars", levelInfo[i].userStars);
                PlayerPrefs.SetInt("BR_Level_" + (i + 1) + "_money", levelInfo[i].userMoney);
                PlayerPrefs.SetInt("BR_Level_" + (i + 1) + "_tip", levelInfo[i].userTip);
            }

            for (int i = 0; i < decorationUpgrade.Length; ++i)
            {
                PlayerPrefs.SetInt("BR_DecorationCurrentLevel_" + i, decorationUpgrade[i].GetCurrentLevel());

                for (int j = 0; j < decorationUpgrade[i].Count(); ++j)
                {
                    PlayerPrefs.SetInt("BR_DecorationAvailable_" + i + "_" + j, decorationUpgrade[i].IsAvailable(j) ? 1 : 0);
                }
            }

            for (int i = 0; i < BMUserCareer.equipment.Length; ++i)
            {
                PlayerPrefs.SetInt("BR_EquipmentCurrentLevel_" + i, BMUserCareer.equipment[i].GetCurrentLevel());

                for (int j = 0; j < BMUserCareer.equipment[i].Count(); ++j)
                {
                    PlayerPrefs.SetInt("BR_EquipmentAvailable_" + i + "_" + j, BMUserCareer.equipment[i].IsAvailable(j) ? 1 : 0);
                }
            }

            // The count is stored so that Load knows how many entries to read. Stale
            // higher-numbered keys from a longer earlier list are left in place but are never
            // read.
            PlayerPrefs.SetInt("BR_NewEquipmentSize", newUnlockList.Count);
            int equipmentActualSize = newUnlockList.Count;
            for (int i = 0; i < equipmentActualSize; ++i)
            {
                PlayerPrefs.SetInt("BR_NewEquipment_" + (i + 1), newUnlockList[i]);
            }

            PlayerPrefs.SetInt("BR_TutorialOvenBuy", (tutorialOvenBuy) ? 1 : 0);

            PlayerPrefs.SetInt("BR_TutorialPlateBuy", (tutorialPlateBuy) ? 1 : 0);

            PlayerPrefs.SetInt("BR_TutorialIngredientBeefBuy", (tutorialIngredientBeefBuy) ? 1 : 0);

            PlayerPrefs.SetInt("BR_TutorialIngredientRollBuy", (tutorialIngredientRollBuy) ? 1 : 0);

            PlayerPrefs.SetInt("BR_TutorialIngredientCheeseBuy", (tutorialIngredientCheeseBuy) ? 1 : 0);

            PlayerPrefs.SetInt("BR_TutorialDecorationBuy", (tutorialDecorationBuy) ? 1 : 0);


            PlayerPrefs.SetInt("BR_CongratulationScreen", (congratulationScreen) ? 1 : 0);

            PlayerPrefs.SetFloat("BR_TotalGameplayTime", totalGameplayTime);

            BMTutorial.Save();
        }

        public static void Reset()
        {
            // Restores every career value to its starting state. The order matters: level info is
            // cleared before level 1 is made available, and the XML tables are reloaded before
            // Init uses their unlock levels.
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

            for (int i = 0; i < levelInfo.Length; ++i)
            {
                levelInfo[i].Reset();
            }

            // Only the first level (index 0, level 1) is playable after a reset.
            levelInfo[0].available = true;

            for (int i = 0; i < BMUserCareer.equipment.Length; ++i)
            {
                BMUserCareer.equipment[i].Reset();
            }

            for (int i = 0; i < BMUserCareer.decorationUpgrade.Length; ++i)
            {
                BMUserCareer.decorationUpgrade[i].Reset();
            }

            totalGameplayTime = 0;

            BMIngredients.Reset();

            BMTutorial.Reset();

            // Reloads all tuning tables. This is the only call site of LoadXMLFile in this class.
            LoadXMLFile();

            Init();
        }

        public static void Init()
        {
            // Unlock levels from br_equipment_params must already be loaded, because this compares
            // them with the highest available level.
            CheckUnlockEquipment();

            BMIngredients.Init();

            // Puts the basic interior in use: wall, floor, ceiling, chair, plant and lamp are set
            // to level 0 without an explicit unlock call.
            BMUserCareer.decorationUpgrade[BMDecorationParam.eWall].SetCurrentLevel(0);

            BMUserCareer.decorationUpgrade[BMDecorationParam.eFloor].SetCurrentLevel(0);

            BMUserCareer.decorationUpgrade[BMDecorationParam.eCeiling].SetCurrentLevel(0);

            BMUserCareer.decorationUpgrade[BMDecorationParam.eChair].SetCurrentLevel(0);

            BMUserCareer.decorationUpgrade[BMDecorationParam.ePlant].SetCurrentLevel(0);

            BMUserCareer.decorationUpgrade[BMDecorationParam.eLamp].SetCurrentLevel(0);

            // For the counter, tables and oven, slot 0 is unlocked first and then selected.
            // UpdateInteriorUpgrade counts only slots 1 to 3 of these, so the free slot adds no
            // progress.
            BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenCounter].Unlock(0);
            BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenCounter].SetCurrentLevel(0);

            BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenTables].Unlock(0);
            BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenTables].SetCurrentLevel(0);

            BMUserCareer.decorationUpgrade[BMDecorationParam.eOven].Unlock(0);
            BMUserCareer.decorationUpgrade[BMDecorationParam.eOven].SetCurrentLevel(0);

            // Progress totals are recomputed after the starting items change, so the progress
            // getters reflect them.
            UpdateEquipmentUpgrade();

            UpdateInteriorUpgrade();
        }

        public static int GetCurrentLevelID()
        {
            // For example, currentLevel 1 gives index 0.
            return (currentLevel - 1);
        }

        public static void CheckUnlockEquipment()
        {
            // Finds the highest available level index and turns it into a 1-based level number.
            // For example, levels at indices 0 to 2 available gives 2 + 1 = 3; with none available
            // the result is 1.
            int level = 0;
            //find next level
            for (int i = 0; i < levelInfo.Length; ++i)
            {
                if (levelInfo[i].available)
                {
                    level = i;
                }
            }
            level++;

            for (int i = 0; i < BMUserCareer.equipment.Length; ++i)
            {
                // Only equipment not yet owned (current level below 0) whose unlock level is at
                // most that number gets its first slot unlocked; owned items keep their current
                // level.
                if (level >= BMUserCareer.equipment[i].GetUnlockLevel() &&
                    BMUserCareer.equipment[i].GetCurrentLevel() < 0)
                {
                    BMUserCareer.equipment[i].Unlock(0);
                }
            }
        }

        /// <summary>
        /// levelID is 0-based and is converted to the 1-based unlock level stored in the equipment
        /// data.
        /// </summary>
        public static void FindNewUnlockForLevel(int levelID)
        {
            ResetNewUnlockList();

            levelID++;
            for (int i = 0; i < BMUserCareer.equipment.Length; ++i)
            {
                // Lists equipment that unlocks exactly at this level and has more than one upgrade
                // step (maxUnlockLevel is set by LoadEquipmentParams).
                if (levelID == BMUserCareer.equipment[i].GetUnlockLevel() &&
                    BMUserCareer.equipment[i].maxUnlockLevel > 1)
                {
                    newUnlockList.Add(i);
                }
            }
        }

        public static void ResetNewUnlockList()
        {
            // Clear already empties the list, so the loop that follows finds a count of 0.
            newUnlockList.Clear();

            for (int i = 0; i < newUnlockList.Count; ++i)
            {
                newUnlockList.RemoveAt(0);
            }
        }

        public static void LoadXMLFile()
        {
            // Order matters: LoadLevelParams sets each level's difficulty, which LoadLevelOrder
            // multiplies into the first-star score, and maxTipAmount from the decoration table is
            // logged by LoadLevelOrder.
            LoadParams("br_params");

            LoadDecorationParams("br_decoration_params");

            LoadEquipmentParams("br_equipment_params");

            LoadLevelParams("br_level_params");

            LoadLevelOrder("br_level_orders");
        }

        private static void LoadDecorationParams(string filename)
        {
            XmlDocument doc = GetDocument(filename);
            if (doc != null)
            {
                XmlNode rootNode = doc["params"];
                for (int i = 0; i < BMUserCareer.decorationUpgrade.Length; ++i)
                {
                    // Decoration types without an entry in nameXML, or without a matching element,
                    // keep their previous upgrade data.
                    if (i < BMDecorationParam.nameXML.Length)
                    {
                        XmlNode objTypeNode = rootNode[BMDecorationParam.nameXML[i]];
                        if (objTypeNode != null)
                        {
                            for (int j = 0; j < MAX_UPGRADE_NUM; ++j)
                            {
                                // Upgrade elements are numbered from 1 and map to 0-based upgrade
                                // slot j; a missing element leaves that slot unchanged.
                                XmlElement elem2 = objTypeNode["Upgrade" + (j + 1)];
                                if (elem2 != null)
                                {
                                    float waitingTimeVal = elem2.GetFloatValue("waitingTime", 0);
                                    float tipAmountVal = elem2.GetFloatValue("tipAmount", 0);
                                    float upgradePriceVal = elem2.GetFloatValue("upgradePrice", 0);
                                    BMUserCareer.decorationUpgrade[i].Init(j, waitingTimeVal, tipAmountVal);
                                    BMUserCareer.decorationUpgrade[i].SetUpgradePrice(j, upgradePriceVal);
                                }
                            }
                        }
                    }
                }
            }

            // Runs even when the document failed to load, so the maxima are then summed from
            // whatever upgrade data the objects already hold. Floor, ceiling and oven are not part
            // of these sums.
            maxWaitingTime = 0;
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

        private static void LoadEquipmentParams(string filename)
        {
            XmlDocument doc = GetDocument(filename);

            if (doc != null)
            {
                XmlElement rootNode = doc["params"];

                for (int i = 0; i < BMUserCareer.equipment.Length; ++i)
                {
                    if (i < BMEquipmentParam.nameXML.Length)
                    {
                        XmlElement objTypeNode = rootNode[BMEquipmentParam.nameXML[i]];
                        if (objTypeNode != null)
                        {
                            {
                                // unlockLevel is read as a float and truncated, so 3.9 becomes 3.
                                // It is compared against 1-based level numbers.
                                int unlockLevel = (int)objTypeNode.GetFloatValue("unlockLevel", 0);
                                BMUserCareer.equipment[i].SetUnlockLevel(unlockLevel);
                            }

                            for (int j = 0; j < MAX_UPGRADE_NUM; ++j)
                            {
                                XmlElement elem2 = objTypeNode["Upgrade" + (j + 1)];

                                if (elem2 != null)
                                {
                                    // Ends as the number of the last Upgrade element found. For
                                    // example, Upgrade1 and Upgrade3 present gives 3 even though
                                    // slot 1 is skipped.
                                    BMUserCareer.equipment[i].maxUnlockLevel = j + 1;

                                    float upgradePriceVal = elem2.GetFloatValue("upgradePrice", 0);
                                    BMUserCareer.equipment[i].SetUpgradePrice(j, upgradePriceVal);

                                    float priceVal = elem2.GetFloatValue("price", 0);
                                    BMUserCareer.equipment[i].SetPrice(j, priceVal);

                                    // Stored for slot j through SetPortions.
                                    float porionVal = elem2.GetFloatValue("portions", 0);
                                    BMUserCareer.equipment[i].SetPortions(j, porionVal);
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

        private static void LoadLevelParams(string filename)
        {
            XmlDocument doc = GetDocument(filename);

            if (doc != null)
            {
                XmlElement rootNode = doc["params"];

                for (int i = 0; i < levelInfo.Length; ++i)
                {
                    // Level elements are named Level_1 to Level_45; a missing element leaves that
                    // level's previous values.
                    XmlElement objTypeNode = rootNode["Level_" + (i + 1)];
                    if (objTypeNode != null)
                    {
                        levelInfo[i].difficulty = objTypeNode.GetFloatValue("difficulty", 0);
                        levelInfo[i].time = objTypeNode.GetFloatValue("levelTime", 0);
                        levelInfo[i].dishesPerCustomer = objTypeNode.GetFloatValue("dishesPerCustomer", 0);
                        levelInfo[i].customerDelay = objTypeNode.GetFloatValue("customerDelay", 0);
                        float tipPercent = objTypeNode.GetFloatValue("tipValue", 0);
                        // The tip is kept as a fraction between 0 and 1. For example, 1.5 becomes
                        // 1.0 and -0.2 becomes 0.
                        tipPercent = Mathf.Clamp(tipPercent, 0f, 1.0f);
                        levelInfo[i].tipValue = tipPercent;
                    }
                }
            }
            else
            {
                Debug.Log("ERROR XML: " + filename);
            }

        }

        private static void LoadParams(string filename)
        {
            XmlDocument doc = GetDocument(filename);
            if (doc != null)
            {
                // Each section below is optional; when a section is missing, its fields keep their
                // current values.
                XmlElement rootNode = doc["params"];
                {
                    XmlElement objTypeNode = rootNode["Customer"];
                    if (objTypeNode != null)
                    {
                        DefaultWaitingTime = objTypeNode.GetFloatValue("DefaultWaitingTime", 0);
                        AdditionalTime = objTypeNode.GetFloatValue("AdditionalTime", 0);
                        FulfillOrderTime = objTypeNode.GetFloatValue("FulfillOrderTime", 0);
                    }
                }
                {
                    XmlElement objTypeNode = rootNode["ToasterDevice"];
                    if (objTypeNode != null)
                    {
                        Toaster_PrepareTime1 = objTypeNode.GetFloatValue("PrepareTime1", 0);
                        Toaster_PrepareTime2 = objTypeNode.GetFloatValue("PrepareTime2", 0);
                        Toaster_PrepareTime3 = objTypeNode.GetFloatValue("PrepareTime3", 0);
                        Toaster_PrepareTime4 = objTypeNode.GetFloatValue("PrepareTime4", 0);
                        Toaster_BurnTime = objTypeNode.GetFloatValue("BurnTime", 0);
                    }
                }
                {
                    XmlElement objTypeNode = rootNode["DrinkDevice"];
                    if (objTypeNode != null)
                    {
                        DrinkDevice_PrepareTime1 = objTypeNode.GetFloatValue("PrepareTime1", 0);
                        DrinkDevice_PrepareTime2 = objTypeNode.GetFloatValue("PrepareTime2", 0);
                        DrinkDevice_PrepareTime3 = objTypeNode.GetFloatValue("PrepareTime3", 0);
                        DrinkDevice_PrepareTime4 = objTypeNode.GetFloatValue("PrepareTime4", 0);
                    }
                }
                {
                    XmlElement objTypeNode = rootNode["FryingPanDevice"];
                    if (objTypeNode != null)
                    {
                        FryingPan_PrepareTime = objTypeNode.GetFloatValue("PrepareTime", 0);
                        FryingPan_BurnTime = objTypeNode.GetFloatValue("BurnTime", 0);
                    }
                }
                {
                    XmlElement objTypeNode = rootNode["Candy"];
                    if (objTypeNode != null)
                    {
                        candyBonusTime = objTypeNode.GetFloatValue("bonusTime", 0);
                        candyCost = objTypeNode.GetFloatValue("cost", 0);
                    }
                }
            }
            else
            {
                Debug.Log("ERROR XML: " + filename);
            }
        }

        private static void LoadLevelOrder(string filename)
        {
            // Food prices are set to the level-0 tier before orders are priced;
            // UpdateFoodCurrentPrice runs after all levels are processed.
            BMFoodPrefabs.GetFood().UpdateFoodPrice(0);
            XmlDocument doc = GetDocument(filename);
            if (doc != null)
            {
                XmlElement rootNode = doc["params"];

                BMFoodPrefabs food = BMFoodPrefabs.GetFood();
                BMFoodContainer[] foodPrefabs = food.containers;
                Debug.Log("\n");
                Debug.Log("\n");
                Debug.Log("\n");
                // Legend for the per-level diagnostic log line below.
                Debug.Log("LevelInfo:   T - czas   C - klienci   D - dania   I - skladniki   M - ruchy   P - cena bazowa   P1 - cena 1   P2 - cena 2   P3 - cena 3   P4 - cena 4");
                for (int i = 0; i < levelInfo.Length; ++i)
                {
                    XmlElement objTypeNode = rootNode["Level_" + (i + 1)];
                    if (objTypeNode != null)
                    {
                        bool isExit = false;
                        int k = 0;
                        // Reads Customer_1, Customer_2 and onward until the first missing number.
                        // For example, with Customer_1, Customer_2 and Customer_4 present, only
                        // two customers are read.
                        while (!isExit)
                        {
                            XmlElement orderNode = objTypeNode["Customer_" + (k + 1)];
                            if (orderNode != null)
                            {
                                float order1 = orderNode.GetFloatValue("order_1", 0);
                                float order2 = orderNode.GetFloatValue("order_2", 0);
                                float order3 = orderNode.GetFloatValue("order_3", 0);
                                // Order values are truncated to int food identifiers. These
                                // identifiers are later passed to GetPrice, ComputePrice and
                                // GetIngredientsNum.
                                levelInfo[i].AddCustomerOrder((int)order1, (int)order2, (int)order3);
                            }
                            else
                            {
                                isExit = true;
                            }

                            k++;
                        }

                        float price = 0;
                        float price1 = 0;
                        float price2 = 0;
                        float price3 = 0;
                        float price4 = 0;
                        // Adds up the base price and the tier 1 to 4 prices of every dish in every
                        // order of this level.
                        for (int k1 = 0; k1 < levelInfo[i].orderList.Count; ++k1)
                        {
                            for (int k2 = 0; k2 < levelInfo[i].orderList[k1].order.Length; ++k2)
                            {
                                float p = food.GetPrice(levelInfo[i].orderList[k1].order[k2]);
                                price += p;
                                price1 += food.ComputePrice(levelInfo[i].orderList[k1].order[k2], 1);
                                price2 += food.ComputePrice(levelInfo[i].orderList[k1].order[k2], 2);
                                price3 += food.ComputePrice(levelInfo[i].orderList[k1].order[k2], 3);
                                price4 += food.ComputePrice(levelInfo[i].orderList[k1].order[k2], 4);
                            }
                        }

                        // The first-star threshold is the base total times the level difficulty,
                        // truncated. For example, a price of 120 with difficulty 1.5 gives 180.
                        levelInfo[i].SetScoreForFirstStar((int)(price * levelInfo[i].difficulty));

                        //Debug logs

                        {
                            // Diagnostics only. orderList.Count is logged under C and the number
                            // of non-zero order entries under D; this loop reads a fixed three
                            // entries per order.
                            int dishes = levelInfo[i].orderList.Count; // dania
                            int customers = 0;
                            int ingredients = 0;//skladniki
                            int moves = 0;//ruchy
                            int curCustomerIngredients = 0;
                            for (int k1 = 0; k1 < dishes; ++k1)
                            {
                                curCustomerIngredients = 0;
                                for (int k2 = 0; k2 < 3; ++k2)
                                {
                                    curCustomerIngredients = BMFoodPrefabs.GetFood().GetIngredientsNum(levelInfo[i].orderList[k1].order[k2]);
                                    ingredients += curCustomerIngredients;
                                    // A dish made of several ingredients costs two extra moves.
                                    // For example, 3 ingredients count as 5 moves and a single
                                    // ingredient counts as 1.
                                    if (curCustomerIngredients > 1)
                                    {
                                        moves += curCustomerIngredients + 2; //open + close cake1
                                    }
                                    else
                                    {
                                        moves += curCustomerIngredients;
                                    }
                                    if (levelInfo[i].orderList[k1].order[k2] != 0)
                                    {
                                        customers++;
                                    }
                                }
                            }
                            Debug.Log("LevelInfo: " + (i + 1) + "   T: " + (int)levelInfo[i].time + "   C: " + dishes + "   D: " + customers + "   I: " + ingredients + "   M: " + moves + "   P: " + price + "   P1: " + price1 + "   P2: " + price2 + "   P3: " + price3 + "   P4: " + price4);
                        }

                        // Compares the middle star score with the midpoint of the first and last
                        // scores. For example, scores 100, 160 and 200 give a midpoint of 150, a
                        // difference of 50 and (160 - 150) * 100 / 50 = 20%.
                        float starsPerfectScoreShown = ((float)(levelInfo[i].starsScore[0]) + levelInfo[i].starsScore[2]) / 2f;
                        float starsScoreDiff = levelInfo[i].starsScore[2] - starsPerfectScoreShown;

                        float starsTrueScore = levelInfo[i].starsScore[1];

                        int diffAsPct = (int)((starsTrueScore - starsPerfectScoreShown) * 100 / starsScoreDiff);

                        Debug.Log("LevelInfo: " + (i + 1) + " Stars: " + levelInfo[i].starsScore[0] + " " + levelInfo[i].starsScore[1] + " " + levelInfo[i].starsScore[2]
                            + "  Dif:" + levelInfo[i].difficulty
                            + " MiddleStarPerfect: " + starsPerfectScoreShown + " MiddleStarPctDiff: " + diffAsPct + "%");
                    }
                }

                {
                    Debug.Log("LevelInfo:   FoodPrefab Prices: I - indeks   O: - order id   N - nazwa   C - ilosc skladnikow   P - cena bazowa");
                    // Logs every food container's order id, name, ingredient count and price after
                    // all levels are processed.
                    for (int i = 0; i < foodPrefabs.Length; ++i)
                    {
                        BMFoodContainer c = foodPrefabs[i];
                        Debug.LogFormat("LevelInfo:   I: {0}   O: {1}   N: {2}   C: {3}   P: {4}", i, c.orderID, c.name, c.ingredients.Length, c.price);
                    }
                }

                Debug.Log("\n");
                Debug.Log("\n");
                Debug.Log("\n");
                Debug.Log("\n");
                Debug.Log("LevelInfo:   Max Tip Amount: " + maxTipAmount);
                Debug.Log("\n");

                // Runs only when the order table loaded; the earlier UpdateFoodPrice(0) call runs
                // in either case.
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

        public static void UpdateWaitingTime()
        {
            // Wall, plant, chair and lamp add the bonus of their current level, while the kitchen
            // counter and tables use their available-slot totals. Call this after a decoration
            // change, or GetWaitingTime returns the old bonus.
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
            // Same split as UpdateWaitingTime, but for tips; GetTipAmount returns this total.
            upgradeTipAmount = 0;
            upgradeTipAmount += decorationUpgrade[BMDecorationParam.eWall].GetTipAmount();
            upgradeTipAmount += decorationUpgrade[BMDecorationParam.ePlant].GetTipAmount();
            upgradeTipAmount += decorationUpgrade[BMDecorationParam.eChair].GetTipAmount();
            upgradeTipAmount += decorationUpgrade[BMDecorationParam.eLamp].GetTipAmount();
            upgradeTipAmount += decorationUpgrade[BMDecorationParam.eKitchenCounter].GetAvailableTipAmount();
            upgradeTipAmount += decorationUpgrade[BMDecorationParam.eKitchenTables].GetAvailableTipAmount();

        }

        public static void UpdateInteriorUpgrade()
        {
            // Progress is a fixed denominator of 18. The numerator is the current levels of wall,
            // plant and chair and lamp plus one point for each unlocked slot 1 to 3 of oven,
            // counter and tables. For example, levels 2, 1, 0 and 0 with two oven slots give 5 /
            // 18, about 0.28.
            maxInteriorUpgrade = 18f;
            interiorUpgrade = 0;
            interiorUpgrade += decorationUpgrade[BMDecorationParam.eWall].GetCurrentLevel();
            interiorUpgrade += decorationUpgrade[BMDecorationParam.ePlant].GetCurrentLevel();
            interiorUpgrade += decorationUpgrade[BMDecorationParam.eChair].GetCurrentLevel();
            interiorUpgrade += decorationUpgrade[BMDecorationParam.eLamp].GetCurrentLevel();

            for (int i = 1; i < 4; ++i)
            {
                interiorUpgrade += (decorationUpgrade[BMDecorationParam.eOven].IsAvailable(i)) ? 1 : 0;
                interiorUpgrade += (decorationUpgrade[BMDecorationParam.eKitchenCounter].IsAvailable(i)) ? 1 : 0;
                interiorUpgrade += (decorationUpgrade[BMDecorationParam.eKitchenTables].IsAvailable(i)) ? 1 : 0;
            }
        }

        public static void UpdateEquipmentUpgrade()
        {
            {
                maxEquipmentUpgrade = 49f;
                equipmentUpgrade = 0;
                // Fixed bound matching the equipment array size. Only levels above 0 count, so
                // unowned (-1) and base-level (0) items add nothing. For example, levels -1, 0, 2
                // and 3 give 5 / 49.
                for (int i = 0; i < 26; ++i)
                {
                    if (BMUserCareer.equipment[i].GetCurrentLevel() > 0)
                    {
                        equipmentUpgrade += BMUserCareer.equipment[i].GetCurrentLevel();
                    }
                }
                Debug.LogFormat("Equipment progress: {0}/{1}", equipmentUpgrade, maxEquipmentUpgrade);
            }
        }

        public static int GetCompletedLevels()
        {
            int result = 0;
            // A level counts as completed once it has at least one star.
            for (int i = 0; i < levelInfo.Length; ++i)
            {
                if (levelInfo[i].userStars > 0)
                {
                    ++result;
                }
            }
            return result;
        }

        public static float GetEquipmentProgress()
        {
            return equipmentUpgrade / maxEquipmentUpgrade;
        }

        public static float GetInteriorProgress()
        {
            return interiorUpgrade / maxInteriorUpgrade;
        }

        /// <summary>
        /// Base customer waiting time from br_params plus the decoration bonus last computed by
        /// UpdateWaitingTime.
        /// </summary>
        public static float GetWaitingTime()
        {
            return DefaultWaitingTime + upgradeWaitingTime;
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
            return AdditionalTime;
        }

        public static float GetFulfillOrderTime()
        {
            return FulfillOrderTime;
        }

        private static XmlDocument GetDocument(string filename)
        {
            // Clearing the resolver stops XmlDocument from fetching external DTDs or entities
            // while parsing.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            try
            {
                if (readFromURL && Application.internetReachability != NetworkReachability.NotReachable)
                {
                    Debug.Log("LoadURL: " + filename + ".xml");
                    // The loop spins until the request finishes, so this call blocks the calling
                    // thread for the whole download.
                    WWW www = new WWW(URL + filename + ".xml");
                    while (!www.isDone)
                        ;

                    doc.LoadXml(www.text);
                }
                else
                {
                    // A missing resource makes the as-cast yield null and reading .text then
                    // throws. That exception, and any parse error, is caught below.
                    doc.LoadXml((Resources.Load(filename) as TextAsset).text);
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
                // Callers treat null as a failed load and keep their previous values.
                return null;
            }

            return doc;
        }
    }
}
