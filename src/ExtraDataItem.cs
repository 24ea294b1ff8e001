/// <summary>
/// Lists extra data items: running totals, play counts, arcade best and perfect records, and flags,
/// numbered implicitly from zero.
/// </summary>
public enum ExtraDataItem
{
	TotalMileage,
	TotalJumpCount,
	TotalTransformCount,
	PlayCountInStageMode,
	PlayCountInArcadeMode,
	ApplicationStartCount,
	TransformDemoCount,
	MostRecentryPlayTime0,
	MostRecentryPlayTime1,
	/// <summary>
	/// Three records per kind, in StageDifficulty order.
	/// </summary>
	BestRecordInArcadeNormal,
	BestRecordInArcadeHard,
	BestRecordInArcadeVeryHard,
	PerfectRecordInArcadeNormal,
	PerfectRecordInArcadeHard,
	PerfectRecordInArcadeVeryHard,
	TotalHipJumpCount,
	PlayCountInDaily,
	PlayCountInMorning,
	PlayCountAtNight,
	PlayCountInDay,
	TotalCommentCount,
	TotalGhoulBeats,
	Reserve,
	IsWallPaperObtained,
	IsSNSPosted,
	FullVersionUnlocked,
}
