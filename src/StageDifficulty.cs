/// <summary>
/// ステージの難易度を示します.
/// </summary>
public enum StageDifficulty
{
	Normal,
	Hard,
	VeryHard,
	/// <summary>
	/// Count is the number of difficulties, not a playable level, so keep it last.
	/// </summary>
	Count,
}
