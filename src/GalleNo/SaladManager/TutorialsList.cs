/*
 * A static registry of every tutorial trigger, each a TutorialInfo with an id, eligibility
 * conditions and an optional pre-run action. Five gameplay tutorials start immediately, and the
 * three order tutorials among them call a customer first. Four menu upgrade tutorials are deferred
 * and are eligible only while their upgrade is still open and affordable. LoadPreferences and
 * SavePreferences call each of the nine entries by name. ConstructionSiteToTutorialAnimatorId maps
 * an order site to an animator number, and CallDumpTutorial uses it while remembering the site in
 * DumpConstructionSite.
 */
using GalleNo.SaladManager;
using System;
using UnityEngine;
using GalleNo;

namespace GalleNo.SaladManager
{
    public static class TutorialsList
    {

        /// <summary>
        /// Loads the preferences of all Tutorials. Call in the beginning of the game.
        /// </summary>
        public static void LoadPreferences()
        {
            // Entries are listed one by one, so a new TutorialInfo must be added here and in
            // SavePreferences to persist.
            CreateVegetableSalad.LoadPreferences();
            CreateFruitSalad.LoadPreferences();
            CreateYoghurt.LoadPreferences();
            DumpToTrash.LoadPreferences();
            CallCustomerButtonTutorial.LoadPreferences();

            MenuTutorial_UpgradeDecorations.LoadPreferences();
            MenuTutorial_UpgradeBowl.LoadPreferences();
            MenuTutorial_UpgradeIngredient.LoadPreferences();
            MenuTutorial_UpgradeYoghurtMachine.LoadPreferences();
        }

        /// <summary>
        /// Saves the preferences of all tutorials to player prefs
        /// </summary>
        public static void SavePreferences()
        {
            CreateVegetableSalad.SavePreferences();
            CreateFruitSalad.SavePreferences();
            CreateYoghurt.SavePreferences();
            DumpToTrash.SavePreferences();
            CallCustomerButtonTutorial.SavePreferences();

            MenuTutorial_UpgradeDecorations.SavePreferences();
            MenuTutorial_UpgradeBowl.SavePreferences();
            MenuTutorial_UpgradeIngredient.SavePreferences();
            MenuTutorial_UpgradeYoghurtMachine.SavePreferences();
        }

        public static bool CallDumpTutorial(ConstructionSite constructionSite)
        {
            // The site is stored even when it has no animator id and false is returned.
            DumpConstructionSite = constructionSite;

            if (ConstructionSiteToTutorialAnimatorId(constructionSite) >= 0)
                return true;

            return false;
        }

        public static TutorialInfo CreateVegetableSalad = new TutorialInfo
        {
            Id = "tutorial_1_stage_0",
            WasExecuted = false,
            IsDeferred = false,
            AdditionalConditions = () =>
            {
                // Eligible only on the first level, and only once both lettuce and tomato are
                // available.
                return LevelManager.Instance.CurrentLevelIndex == 0 
                    && EquipmentUpgradeManager.Instance.IsAvailable(EquipmentItem.VBI_Lettuce)
                    && EquipmentUpgradeManager.Instance.IsAvailable(EquipmentItem.VI_Tomato);
            },
            BeforeExecute = () =>
            {
                // Runs only on an immediate start, just before TutorialSystem.InvokeTutorial.
                CustomerManager.Instance.ForceCallCustomer();
            }
        };

        public static TutorialInfo CreateFruitSalad = new TutorialInfo
        {
            Id = "tutorial_2_stage_0",
            WasExecuted = false,
            IsDeferred = false,
            AdditionalConditions = () =>
            {
                // There is no level check here, so it triggers on whichever level first has kiwi
                // and strawberries available.
                return EquipmentUpgradeManager.Instance.IsAvailable(EquipmentItem.FI_Kiwi)
                    && EquipmentUpgradeManager.Instance.IsAvailable(EquipmentItem.FI_Strawberries);
            }, 
            BeforeExecute = () =>
            {
                CustomerManager.Instance.ForceCallCustomer();
            }
        };

        public static TutorialInfo CreateYoghurt = new TutorialInfo
        {
            Id = "tutorial_3_stage_1",
            WasExecuted = false,
            IsDeferred = false,
            AdditionalConditions = () =>
            {
                // Triggers once vanilla is available, on any level.
                return EquipmentUpgradeManager.Instance.IsAvailable(EquipmentItem.YI_Vanilla);
            },
            BeforeExecute = () =>
            {
                CustomerManager.Instance.ForceCallCustomer();
            }
        };

        public static TutorialInfo DumpToTrash = new TutorialInfo
        {
            Id = "tutorial_4_stage_0",
            WasExecuted = false,
            IsDeferred = false,
            AdditionalConditions = () =>
            {
                // Always eligible, so it runs at its first Execute unless a saved flag marks it
                // executed.
                return true;
            }
        };

        public static TutorialInfo CallCustomerButtonTutorial = new TutorialInfo
        {
            Id = "tutorial_5_stage_0",
            WasExecuted = false,
            IsDeferred = false,
            AdditionalConditions = () =>
            {
                // Limited to the first level.
                return LevelManager.Instance.CurrentLevelIndex == 0;
            }
        };

        public static TutorialInfo MenuTutorial_UpgradeBowl = new TutorialInfo
        {
            Id = "menu_equipment_tutorial_1_stage_1",
            WasExecuted = false,
            IsDeferred = true,
            AdditionalConditions = () =>
            {
                //Do not show tutorial pop up if there are not enough money to buy upgrade.
                var descriptor = EquipmentUpgradeManager.Instance.GetDescriptor(EquipmentItem.CREATOR_VegetableSalads);
                // The price is looked up for the next level, level + 1.
                int level = descriptor.EQ_UpgradeLevel;
                float price = descriptor.EQ_GetUpgradePrice(level + 1);
                // Eligible below level 4 when the next upgrade is affordable. For example, at
                // level 2 it asks whether the player can pay for level 3.
                return (level < 4) && UserCareer.Instance.HasMoney(price);
            }
        };

        public static TutorialInfo MenuTutorial_UpgradeIngredient = new TutorialInfo
        {
            Id = "menu_equipment_tutorial_2_stage_1",
            WasExecuted = false,
            IsDeferred = true,
            AdditionalConditions = () =>
            {
                //Do not show tutorial pop up if there are not enough money to buy upgrade.
                var descriptor = EquipmentUpgradeManager.Instance.GetDescriptor(EquipmentItem.VBI_Lettuce);
                int level = descriptor.EQ_UpgradeLevel;
                float price = descriptor.EQ_GetUpgradePrice(level + 1);
                // Same rule as the bowl tutorial, with the level cap at 3.
                return (level < 3) && UserCareer.Instance.HasMoney(price);
            }
        };

        public static TutorialInfo MenuTutorial_UpgradeYoghurtMachine = new TutorialInfo
        {
            Id = "menu_equipment_tutorial_3_stage_1",
            WasExecuted = false,
            IsDeferred = true,
            AdditionalConditions = () =>
            {
                //Do not show tutorial pop up if there are not enough money to buy upgrade.
                var descriptor = EquipmentUpgradeManager.Instance.GetDescriptor(EquipmentItem.CREATOR_YoghurtMachine);
                int level = descriptor.EQ_UpgradeLevel;
                float price = descriptor.EQ_GetUpgradePrice(level + 1);
                // Same rule again, with a level cap of 3.
                return (level < 3) && UserCareer.Instance.HasMoney(price);
            }
        };

        public static TutorialInfo MenuTutorial_UpgradeDecorations = new TutorialInfo
        {
            Id = "menu_equipment_tutorial_4_stage_1",
            WasExecuted = false,
            IsDeferred = true,
            AdditionalConditions = () =>
            {
                //Do not show tutorial pop up if there are not enough money to buy upgrade.
                var descriptor = DecorationUpgradeManager.Instance.GetDescriptor(DecorationItem.Chair);
                // Checks the chair decoration: eligible while its Level2 is still locked and the
                // player can pay the Level2 price.
                return !descriptor.IsLevelUnlocked(DecorationUpgradeLevel.Level2) && UserCareer.Instance.HasMoney(descriptor.GetUpgradePrice(DecorationUpgradeLevel.Level2));
            }
        };

        public static int ConstructionSiteToTutorialAnimatorId(ConstructionSite site)
        {
            // Vegetable sites count down: index 0→4, 1→3, 2→2, 3→1. Fruit sites count up: 0→5,
            // 1→6, 2→7. Any yoghurt site maps to 8. Other site types give -1.
            var site1 = site as VegetableSaladOrderConstructionSite;
            if (site1 != null)
            {
                switch (site1.Index)
                {
                    case 0: return 4;
                    case 1: return 3;
                    case 2: return 2;
                    case 3: return 1;
                    // An unmapped index falls through to the type checks below.
                    default: break;
                }
            }

            var site2 = site as FruitSaladOrderConstructionSite;
            if (site2 != null)
            {
                switch (site2.Index)
                {
                    case 0: return 5;
                    case 1: return 6;
                    case 2: return 7;
                    default: break;
                }
            }

            var site3 = site as YoghurtOrderConstructionSite;
            if (site3 != null)
            {
                return 8;
            }

            return -1;
        }

        /// <summary>
        /// Set by CallDumpTutorial; it stays null until the first call.
        /// </summary>
        public static ConstructionSite DumpConstructionSite  = null;
    }
}
