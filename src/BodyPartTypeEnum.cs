/// <summary>
/// Body parts with fixed numbers: Undefined is zero, then head, spine, pelvis and the right and
/// left limbs.
/// </summary>
public enum BodyPartTypeEnum
{
	Undefined = 0,
	Head = 1,
	Spine = 2,
	Pelvis = 3,
	ThighR = 4,
	CalfR = 5,
	FootR = 6,
	ThighL = 7,
	CalfL = 8,
	FootL = 9,
	UpperArmR = 10,
	ForeArmR = 11,
	HandR = 12,
	UpperArmL = 13,
	ForeArmL = 14,
	HandL = 15
}
