/*
 * Start sets up each kitchen equipment object from the career's equipment levels. Each object gets
 * its equipment ID and current level and is shown or hidden. If its equipment is in the career's
 * new-unlock list, it starts a grow effect. Grow effects are staggered in the order of the
 * SetUpgrade calls: the first starts after 0.5 s, and each later one 0.4 s after the previous. The
 * new-unlock list is reset only after every object has been checked against it.
 */
using UnityEngine;


namespace GalleNo.PizzaManager
{
	public class PMKitchenUpgradeManager : MonoBehaviour 
	{
		public GameObject plate1_1;
		public GameObject plate1_2;
		public GameObject plate1_3;

		public GameObject plate2_1;
		public GameObject plate2_2;
		public GameObject plate2_3;

		public GameObject cake1;
		public GameObject cake2;
		public GameObject ketchup;
		public GameObject cheese;
		public GameObject mozarella;
		public GameObject tomatoes;
		public GameObject champignone;
		public GameObject spinach;
		public GameObject salami;
		public GameObject bacon;
		public GameObject shrimps;
		public GameObject pepper;
		public GameObject onion;
		public GameObject olives;

		public GameObject newUnlockParticle;

		private float newUnlockDelay;


		private void Start()
		{
			newUnlockDelay = 0.5f;

			// The three plates in a row appear one per level. Level 0 shows one, level 1 shows two
			// and level 2 shows all three. At level -1, none are shown.
			SetUpgrade(plate1_1, PMEquipmentParam.ePlate1, PMUserCareer.equipment[PMEquipmentParam.ePlate1].GetCurrentLevel() >= 0);
			SetUpgrade(plate1_2, PMEquipmentParam.ePlate1, PMUserCareer.equipment[PMEquipmentParam.ePlate1].GetCurrentLevel() >= 1);
			SetUpgrade(plate1_3, PMEquipmentParam.ePlate1, PMUserCareer.equipment[PMEquipmentParam.ePlate1].GetCurrentLevel() >= 2);

			SetUpgrade(plate2_1, PMEquipmentParam.ePlate2, PMUserCareer.equipment[PMEquipmentParam.ePlate2].GetCurrentLevel() >= 0);
			SetUpgrade(plate2_2, PMEquipmentParam.ePlate2, PMUserCareer.equipment[PMEquipmentParam.ePlate2].GetCurrentLevel() >= 1);
			SetUpgrade(plate2_3, PMEquipmentParam.ePlate2, PMUserCareer.equipment[PMEquipmentParam.ePlate2].GetCurrentLevel() >= 2);

			// Single-object items are shown whenever their equipment level is 0 or more.
			SetUpgrade(cake1, PMEquipmentParam.eCake1, PMUserCareer.equipment[PMEquipmentParam.eCake1].GetCurrentLevel() >= 0);
			SetUpgrade(cake2, PMEquipmentParam.eCake2, PMUserCareer.equipment[PMEquipmentParam.eCake2].GetCurrentLevel() >= 0);
			SetUpgrade(ketchup, PMEquipmentParam.eKetchup, PMUserCareer.equipment[PMEquipmentParam.eKetchup].GetCurrentLevel() >= 0);
			SetUpgrade(cheese, PMEquipmentParam.eCheese, PMUserCareer.equipment[PMEquipmentParam.eCheese].GetCurrentLevel() >= 0);
			SetUpgrade(mozarella, PMEquipmentParam.eMozarella, PMUserCareer.equipment[PMEquipmentParam.eMozarella].GetCurrentLevel() >= 0);
			SetUpgrade(tomatoes, PMEquipmentParam.eTomatoes, PMUserCareer.equipment[PMEquipmentParam.eTomatoes].GetCurrentLevel() >= 0);
			SetUpgrade(champignone, PMEquipmentParam.eChampignone, PMUserCareer.equipment[PMEquipmentParam.eChampignone].GetCurrentLevel() >= 0);
			SetUpgrade(spinach, PMEquipmentParam.eSpinach, PMUserCareer.equipment[PMEquipmentParam.eSpinach].GetCurrentLevel() >= 0);
			SetUpgrade(salami, PMEquipmentParam.eSalami, PMUserCareer.equipment[PMEquipmentParam.eSalami].GetCurrentLevel() >= 0);
			SetUpgrade(bacon, PMEquipmentParam.eBacon, PMUserCareer.equipment[PMEquipmentParam.eBacon].GetCurrentLevel() >= 0);
			SetUpgrade(shrimps, PMEquipmentParam.eShrimps, PMUserCareer.equipment[PMEquipmentParam.eShrimps].GetCurrentLevel() >= 0);
			SetUpgrade(pepper, PMEquipmentParam.ePepper, PMUserCareer.equipment[PMEquipmentParam.ePepper].GetCurrentLevel() >= 0);
			SetUpgrade(onion, PMEquipmentParam.eOnion, PMUserCareer.equipment[PMEquipmentParam.eOnion].GetCurrentLevel() >= 0);
			SetUpgrade(olives, PMEquipmentParam.eOlives, PMUserCareer.equipment[PMEquipmentParam.eOlives].GetCurrentLevel() >= 0);

			// The reset has to come after every SetUpgrade call, because each call reads the list.
			PMUserCareer.ResetNewUnlockList();
		}


		/// <summary>
		/// A null object, or one without a PMKitchenUpgrade component, does nothing and does not
		/// use up a delay slot.
		/// </summary>
		private void SetUpgrade(GameObject obj, int equipmentID, bool visible)
		{
			if (obj == null)
			{
				return;
			}

			int level = PMUserCareer.equipment[equipmentID].GetCurrentLevel();
			PMKitchenUpgrade upgrade = obj.GetComponent<PMKitchenUpgrade>();

			if (upgrade != null)
			{
				upgrade.ID = equipmentID;
				// The level is passed even when the object is hidden. For example, plate1_3
				// receives level 1 while hidden.
				upgrade.SetUpgrade(level);
				if (visible)
				{
					upgrade.Show();
				}
				else
				{
					upgrade.Hide();
				}

				// The break limits each object to one effect. The three plate objects share an ID,
				// though, so a newly unlocked ePlate1 starts effects on all three, shown or
				// hidden, at 0.5, 0.9 and 1.3 s.
				for (int i = 0; i < PMUserCareer.newUnlockList.Count; i++)
				{
					if (PMUserCareer.newUnlockList[i] == equipmentID)
					{
						upgrade.InitGrowEffect(newUnlockDelay, newUnlockParticle);
						newUnlockDelay += 0.4f;
						break;
					}
				}
			}
		}
	}	
}
