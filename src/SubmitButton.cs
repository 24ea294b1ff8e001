using UnityEngine;

/// <summary>
/// Sends the best arcade record of its difficulty, with the player's name, to the ranking server;
/// result stays None until the server answers.
/// </summary>
public class SubmitButton : UIButton
{
	public enum Result {
		None,
		Complete,
		Failure,
	}

	public StageDifficulty difficulty;

	private Result _result = Result.None;

	void Awake()
	{
		AddValueChangedDelegate(BtnSubmitDelegate);
	}

	private void BtnSubmitDelegate(IUIObject uiobj)
	{
		_result = Result.None;
		int best = SaveData.main.getArcadeRecordRef(difficulty)[0];
		NetRankingManager.SendScore((int)difficulty, SaveData.main.playerName, best, SubmitDelegate);
	}

	private void SubmitDelegate(NetRankingManager.RankingResponse res)
	{
		_result = (res.result == NetRankingManager.RankingResponse.Result.Success) ? Result.Complete : Result.Failure;
	}

	public Result result {
		get { return _result; }
	}
}
