/*
 * Shows the difficulty choice. Start binds the three buttons and queues an intro worker that
 * Update advances. Normal or Hard stores the difficulty in SaveData and loads StageSelect; back
 * returns to Title.
 */
using UnityEngine;
using System.Collections;

public class SceneStageDifficulty : MonoBehaviour
{
    public UIButton btnBack;
    public UIButton btnNormal;
    public UIButton btnHard;

    //===========================================================
    // フィールド
    //===========================================================
    private WorkerManager _worker = new WorkerManager();

    
    //===========================================================
    // メソッド
    //===========================================================
    // MonoBehaviour 関数
    //-----------------------------------------------------------
    private void Start()
    {
        btnBack.SetValueChangedDelegate(BtnDelegate);
        btnNormal.SetValueChangedDelegate(BtnDelegate);
        btnHard.SetValueChangedDelegate(BtnDelegate);
        _worker.AddWorker(WorkerWaitInput());
    }

    private void Update()
    {
        _worker.Update();
    }


    //-----------------------------------------------------------
    // ワーカー関数
    //-----------------------------------------------------------
    private IEnumerator WorkerWaitInput()
    {
        // Controls stay disabled, and back stays hidden, until the slide-in finishes.
        UIControlEx.SetEnableAllChildren(gameObject, false);

        btnBack.Hide(true);

        // Each button is moved 960 units to one side, then animated back by the opposite amount
        // over 0.3 seconds, so it ends where it was placed in the scene.
        btnNormal.transform.Translate( 960f, 0f, 0f);
        AnimatePosition.Do(btnNormal.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(-960f, 0, 0), EZAnimation.linear, 0.3f, 0.0f, null, null);
        btnHard.transform.Translate(-960f, 0f, 0f);
        AnimatePosition.Do(btnHard.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(960f, 0, 0), EZAnimation.linear, 0.3f, 0.0f, null, null);

        // Matches the animation length before input is allowed.
        yield return Worker.WaitForSeconds(0.3f);


        btnBack.Hide(false);
        UIControlEx.SetEnableAllChildren(gameObject, true);
    }


    //-----------------------------------------------------------
    // デリゲート関数
    //-----------------------------------------------------------
    void BtnDelegate(IUIObject uiobj)
    {
        if (uiobj == btnBack)
        {
            AudioManager.main.PlaySe("se_cancel");
            Application.LoadLevel("Title");
        }
        else if (uiobj == btnNormal)
        {
            AudioManager.main.PlaySe("se_decision");
            SaveData.main.stageDifficulty = StageDifficulty.Normal;
            Application.LoadLevel("StageSelect");
        }
        else if (uiobj == btnHard)
        {
            AudioManager.main.PlaySe("se_decision");
            SaveData.main.stageDifficulty = StageDifficulty.Hard;
            Application.LoadLevel("StageSelect");
        }
    }
}
