/// <summary>
/// Supplies a stage's per-grid commands and heights, plus world-level scaling values.
/// </summary>
public interface IStageSequence
{
	bool TryGetCommand(int grid, ref StageObjectCommand command);
	float GetHeight(int grid);

	int worldIndex{get;}
	int gridToGoal{get;}
	float timeScale{get;}
	float scrollScale{get;}
}
