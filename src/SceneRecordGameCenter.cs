/*
 * Record menu whose three buttons share one handler. Back returns to RecordTop with the cancel
 * sound. The other two open the Game Center achievements view or the all-time leaderboard for the
 * app's leaderboard id, each with the decision sound.
 */
using UnityEngine;

public class SceneRecordGameCenter : MonoBehaviour
{
    public UIButton btnBack;
    public UIButton btnAchievement;
    public UIButton btnRanking;

    // ----------------------------------------
    // MonoBehaviour functions

    // Use this for initialization
    void Start()
    {
        btnBack.SetValueChangedDelegate(BtnDelegate);
        btnAchievement.SetValueChangedDelegate(BtnDelegate);
        btnRanking.SetValueChangedDelegate(BtnDelegate);
    }

    // ----------------------------------------
    // private 

    private void BtnDelegate(IUIObject uiobj)
    {
        if (uiobj == btnBack)
        {
            // Application.LoadLevel finishes the load at the end of the frame, so the cancel sound
            // call after it still runs.
            Application.LoadLevel("RecordTop");
            AudioManager.main.PlaySe("se_cancel");
        }
        else if (uiobj == btnAchievement)
        {
            GameCenterBinding.showAchievements();
            AudioManager.main.PlaySe("se_decision");
        }
        else if (uiobj == btnRanking)
        {
            GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime, AppConst.gamecenterLeaderBoardId);
            AudioManager.main.PlaySe("se_decision");
        }
    }
}
