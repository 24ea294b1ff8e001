/// <summary>
/// Distinguishes the two play modes: Stage (value 0) and Arcade (1).
/// </summary>
public enum GameMode
{
	Stage,
	Arcade,
}
