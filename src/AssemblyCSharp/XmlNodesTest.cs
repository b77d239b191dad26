/*
 * Declares two empty classes with no fields, methods or behavior.
 */
namespace AssemblyCSharp
{
	public class EquipmentUpgradeVegetableSaladBaseIngredientDescriptor
	{

	}

	public class EquipmentUpgradeVegetableIngredientDescriptor
	{
		
	}
}
