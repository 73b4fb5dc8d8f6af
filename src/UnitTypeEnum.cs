/// <summary>
/// Unit kinds with fixed numbers. Undefined is zero, and each later member is one more than the
/// suffix in its name, up to Puncher_17 at 18; nine skeleton kinds follow, numbered 19 to 27.
/// </summary>
public enum UnitTypeEnum
{
	Undefined = 0,
	Spear_0 = 1,
	Axe_1 = 2,
	Axe2_2 = 3,
	Mace_3 = 4,
	Sword_4 = 5,
	AxeSpear_5 = 6,
	AxeSpear2_6 = 7,
	Spear2_7 = 8,
	Crossbow_8 = 9,
	Crossbow2_9 = 10,
	Sword2_10 = 11,
	Axe3_11 = 12,
	BallistaArtilleryMan_12 = 13,
	Exploder_13 = 14,
	BombThrower_14 = 15,
	CatapultAndArtilleryMan_15 = 16,
	CannonAndArtilleryMan_16 = 17,
	Puncher_17 = 18,
	Skeleton_01_Axe = 19,
	Skeleton_02_Spear = 20,
	Skeleton_03_Sword = 21,
	Skeleton_04_Archer = 22,
	Skeleton_05_Axe = 23,
	Skeleton_06_Mage = 24,
	Skeleton_07_Mage = 25,
	Skeleton_08_Mage = 26,
	Skeleton_09_Archer = 27
}
