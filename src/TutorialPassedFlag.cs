/// <summary>
/// チュートリアルの通過済みフラグを示します。
/// </summary>
public enum TutorialPassedFlag
{
	/// <summary>
	/// Sixteen flags with implicit values 0 through 15, Common being zero.
	/// </summary>
	Common,
	Jump,
	Move,
	StyleRing,
	Stock,
	Flame,
	Water,
	Hurricane,
	Land,
	Spring,
	Rival,
	Ghoul,
	Rock,
	Bomb,
	Swamp,
	Wind,
}
