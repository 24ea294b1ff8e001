/// <summary>
/// Ids of the text table (TextMaster) that the scripts name.
/// </summary>
public static class TID
{
	public const int Title_Exit = 1105;
	public const int Title_Arcade = 1106;
	public const int Stage_Difficulty = 1107;
	/// <summary>
	/// Plus a StageDifficulty: that difficulty's name, as SceneResult reads 1109 + difficulty.
	/// </summary>
	public const int Difficulty_Lock = 1109;
}
