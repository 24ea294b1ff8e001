/// <summary>
/// Enumerates stage object kinds, starting with None at value zero.
/// </summary>
public enum StageObjectType
{
	None,
	Goal,
	Rival,
	Comment,
	Spring,
	Rock,
	Bomb,
	Wind,
	Swamp,
	Rabit,
	Tutorial,
	StyleRing,
	DragonRing,
	Ghoul,
	LargeRock,
}
