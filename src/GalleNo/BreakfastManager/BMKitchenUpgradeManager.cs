/*
 * Shows or hides each piece of kitchen equipment in the scene according to the player's equipment
 * levels, and plays a staggered grow effect on newly unlocked equipment. Plates, toasters and
 * frying pans have several scene objects, each tied to a required level; every other item needs
 * level 0. The new-unlock list in BMUserCareer is cleared only after every object is processed, so
 * the effect plays once per unlock.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
	public class BMKitchenUpgradeManager : MonoBehaviour 
	{
		public GameObject DevicePlate1;
		public GameObject DevicePlate2;
		public GameObject DevicePlate3;
		public GameObject DevicePlate4;

		public GameObject DeviceToaster1;
		public GameObject DeviceToaster2;

		public GameObject DeviceFryingPan1;
		public GameObject DeviceFryingPan2;
		public GameObject DeviceFryingPan3;
		public GameObject DeviceFryingPan4;

		public GameObject DeviceDrinkYoghurt;
		public GameObject DeviceDrinkCoffee;
		public GameObject DeviceDrinkJuice;
		public GameObject DeviceDrinkTea;

		public GameObject FriedEgg;
		public GameObject FriedPancake;
		public GameObject FriedSausage;

		public GameObject BreadSandwich;
		public GameObject BreadToast;

		public GameObject AddonButter;
		public GameObject AddonPowderedSugar;
		public GameObject AddonJam;
		public GameObject AddonCottageCheese;
		public GameObject AddonFruits;
		public GameObject AddonTomato;
		public GameObject AddonHam;
		public GameObject AddonCheese;
		public GameObject AddonLettuce;

		public GameObject GiftCookie;

		public GameObject newUnlockParticle;
		private float newUnlockDelay;

		// Use this for initialization
		void Start () 
		{
			// The first grow effect starts after 0.5 seconds, and each further match adds 0.4,
			// giving 0.5, 0.9, 1.3 in call order.
			newUnlockDelay = 0.5f;

			SetUpgrade(DevicePlate1, BMEquipmentParam.EquipmentId.DevicePlate, 0);
			SetUpgrade(DevicePlate2, BMEquipmentParam.EquipmentId.DevicePlate, 1);
			SetUpgrade(DevicePlate3, BMEquipmentParam.EquipmentId.DevicePlate, 2);
			SetUpgrade(DevicePlate4, BMEquipmentParam.EquipmentId.DevicePlate, 3);

			SetUpgrade(DeviceToaster1, BMEquipmentParam.EquipmentId.DeviceToaster, 0);
			SetUpgrade(DeviceToaster2, BMEquipmentParam.EquipmentId.DeviceToaster, 1);

			SetUpgrade(DeviceFryingPan1, BMEquipmentParam.EquipmentId.DeviceFryingPan, 0);
			SetUpgrade(DeviceFryingPan2, BMEquipmentParam.EquipmentId.DeviceFryingPan, 1);
			SetUpgrade(DeviceFryingPan3, BMEquipmentParam.EquipmentId.DeviceFryingPan, 2);
			SetUpgrade(DeviceFryingPan4, BMEquipmentParam.EquipmentId.DeviceFryingPan, 3);

			SetUpgrade(DeviceDrinkYoghurt, BMEquipmentParam.EquipmentId.DrinkYoghurt, 0);
			SetUpgrade(DeviceDrinkCoffee, BMEquipmentParam.EquipmentId.DrinkCoffee, 0);
			SetUpgrade(DeviceDrinkJuice, BMEquipmentParam.EquipmentId.DrinkJuice, 0);
			SetUpgrade(DeviceDrinkTea, BMEquipmentParam.EquipmentId.DrinkTea, 0);

			SetUpgrade(FriedEgg, BMEquipmentParam.EquipmentId.FriedEgg, 0);
			SetUpgrade(FriedPancake, BMEquipmentParam.EquipmentId.FriedPancake, 0);
			SetUpgrade(FriedSausage, BMEquipmentParam.EquipmentId.FriedSausage, 0);

			SetUpgrade(BreadSandwich, BMEquipmentParam.EquipmentId.BreadSandwich, 0);
			SetUpgrade(BreadToast, BMEquipmentParam.EquipmentId.BreadToast, 0);

			SetUpgrade(AddonButter, BMEquipmentParam.EquipmentId.AddonButter, 0);
			SetUpgrade(AddonPowderedSugar, BMEquipmentParam.EquipmentId.AddonPowderedSugar, 0);
			SetUpgrade(AddonJam, BMEquipmentParam.EquipmentId.AddonJam, 0);
			SetUpgrade(AddonCottageCheese, BMEquipmentParam.EquipmentId.AddonCottageCheese, 0);
			SetUpgrade(AddonFruits, BMEquipmentParam.EquipmentId.AddonFruits, 0);
			SetUpgrade(AddonTomato, BMEquipmentParam.EquipmentId.AddonTomato, 0);
			SetUpgrade(AddonHam, BMEquipmentParam.EquipmentId.AddonHam, 0);
			SetUpgrade(AddonCheese, BMEquipmentParam.EquipmentId.AddonCheese, 0);
			SetUpgrade(AddonLettuce,  BMEquipmentParam.EquipmentId.AddonLettuce, 0);

			SetUpgrade(GiftCookie, BMEquipmentParam.EquipmentId.GiftCookie, 0);

			// This must come after all SetUpgrade calls, because they read the list it empties.
			BMUserCareer.ResetNewUnlockList();
		}

		private void SetUpgrade(GameObject go, BMEquipmentParam.EquipmentId equipment, int requiredLevel)
		{
			// Unassigned fields are skipped, as are objects without BMKitchenUpgrade.
			if(go != null) {
				int currentLevel = BMUserCareer.equipment[(int)equipment].GetCurrentLevel();

				// E.g. plate level 1 shows DevicePlate1 and DevicePlate2 and hides the other two.
				// A level of -1 hides even the first tier.
				bool areUnlocked = (currentLevel >= requiredLevel);

				BMKitchenUpgrade kitchenUpgrade = go.GetComponent<BMKitchenUpgrade>();
				if(kitchenUpgrade != null) {
					// The component receives the equipment id and current level whether it ends up
					// shown or hidden.
					kitchenUpgrade.ID = (int)equipment;
					kitchenUpgrade.SetUpgrade(currentLevel);

					if(areUnlocked) {
						kitchenUpgrade.Show();
					} else {
						kitchenUpgrade.Hide();
					}

					//Check if this is a new upgrade
					for(int i = 0; i < BMUserCareer.newUnlockList.Count; i++) {
						if(BMUserCareer.newUnlockList[i] == (int)equipment) {
							kitchenUpgrade.InitGrowEffect(newUnlockDelay, newUnlockParticle);
							newUnlockDelay +=  0.4f;

							break;
						}
					}
				}
			}
		}
	}
}
