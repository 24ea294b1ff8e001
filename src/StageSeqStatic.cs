/// <summary>
/// A stage read whole from one stage file by StageSeqSerializer, for GameStageManager.LoadStaticSequence.
/// </summary>
public class StageSeqStatic : IStageSequence
{
	private StageSeqData _data = new StageSeqData();

	/// <summary>
	/// path is relative to a Resources folder, e.g. AppConst.stageFilePathBase + the stage name.
	/// </summary>
	public bool Load(string path)
	{
		StageSeqSerializer serializer = new StageSeqSerializer();
		serializer.stageSeqData = _data;
		serializer.path = path;
		return serializer.ReadFromResource();
	}

	public bool TryGetCommand(int grid, ref StageObjectCommand command)
	{
		return _data.objectCommandList.TryGetValue(grid, out command);
	}

	/// <summary>
	/// Grids before the start or past the end read as the first or last height of the file.
	/// </summary>
	public float GetHeight(int grid)
	{
		if (_data.dataLength <= 0) {
			return 0f;
		}
		return _data.heightField[UnityEngine.Mathf.Clamp(grid, 0, _data.dataLength - 1)];
	}

	public int worldIndex{ get { return _data.worldIndex; } }
	public int gridToGoal{ get { return _data.gridToGoal; } }
	public float timeScale{ get { return _data.timeScale; } }
	public float scrollScale{ get { return _data.scrollScale; } }
}
