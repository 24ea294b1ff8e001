/*
 * Record sub-screen whose only handled input is a back button, which plays the cancel sound and
 * loads the Title scene.
 */
using UnityEngine;

public class SceneRecordAchievement : MonoBehaviour
{
    public UIButton btnBack;

    // ----------------------------------------
    // MonoBehaviour functions

    void Start()
    {
        btnBack.SetValueChangedDelegate(BtnBackDelegate);
    }

    // ----------------------------------------
    // private 

    private void BtnBackDelegate(IUIObject uiobj)
    {
        AudioManager.main.PlaySe("se_cancel");

        Application.LoadLevel("Title");
    }
}
