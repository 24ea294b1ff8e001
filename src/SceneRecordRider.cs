/*
 * Shows cumulative rider statistics in a scroll list. Start wires the back and scroll buttons plus
 * a snap listener, fills six texts from saved extra integers and enters a one-shot state. That
 * state scrolls to item 1 over half a second. The scroll buttons step one item from the currently
 * snapped item, and each snap enables or disables them so browsing stays within items 1 to 3.
 */
using UnityEngine;

public class SceneRecordRider : MonoBehaviour
{
    public UIButton btnBack;
    public UIButton btnScrollPrev;
    public UIButton btnScrollNext;

    public UIScrollList listRecord;

    public SpriteText[] txtRecords;

    // ----------------------------------------
    // member

    private StateManager _state = new StateManager();

    // ----------------------------------------
    // MonoBehaviour functions

    // Use this for initialization
    void Start()
    {
        btnBack.SetValueChangedDelegate(BtnBackDelegate);
        btnScrollPrev.SetValueChangedDelegate(BtnScrollDelegate);
        btnScrollNext.SetValueChangedDelegate(BtnScrollDelegate);

        listRecord.AddItemSnappedDelegate( ListItemSnappedDelegate );

        LoadRecord();

        _state.ChangeState(StateEnter);
    }

    void Update()
    {
        _state.Execute();
    }

    // ----------------------------------------
    // state functions

    private void StateEnter()
    {
        // Runs a single time: it starts the half-second scroll and immediately clears the state.
        listRecord.ScrollToItem(1, 0.5f);

        _state.ClearState();
    }

    // ----------------------------------------
    // private 

    private void LoadRecord()
    {
        // txtRecords needs at least six entries, each filled from a fixed ExtraDataItem slot of
        // this array.
        int[] data = SaveData.main.extraIntData;

        // Only mileage gets a unit suffix; the counts are shown as plain integers.
        txtRecords[0].Text = ( data[(int)ExtraDataItem.TotalMileage] ).ToString() + "m";
        txtRecords[1].Text = ( data[(int)ExtraDataItem.TotalJumpCount] ).ToString();
        txtRecords[2].Text = ( data[(int)ExtraDataItem.TotalTransformCount] ).ToString();
        txtRecords[3].Text = ( data[(int)ExtraDataItem.PlayCountInStageMode] ).ToString();
        txtRecords[4].Text = ( data[(int)ExtraDataItem.PlayCountInArcadeMode] ).ToString();
        txtRecords[5].Text = ( data[(int)ExtraDataItem.ApplicationStartCount] ).ToString();
    }

    private void BtnBackDelegate(IUIObject uiobj)
    {
        AudioManager.main.PlaySe("se_cancel");

        Application.LoadLevel("RecordTop");
    }

    private void BtnScrollDelegate(IUIObject uiobj)
    {
        // Steps from the snapped item's index; the new index is only limited by the buttons being
        // disabled at the ends.
        int idx = listRecord.SnappedItem.Index;

        if (uiobj == btnScrollPrev)
        {
            idx--;
        }
        else if (uiobj == btnScrollNext)
        {
            idx++;
        }

        listRecord.ScrollToItem(idx, 0.5f);

        AudioManager.main.PlaySe("se_cursor");
    }

    private void ListItemSnappedDelegate(IUIListObject item)
    {
        int idx = item.Index;

        // Prev is enabled only from index 2 up and Next only up to index 2. At item 1 only Next
        // works, at item 3 only Prev works, and at item 2 both work.
        btnScrollPrev.controlIsEnabled = (idx - 1 >= 1);
        btnScrollNext.controlIsEnabled = (idx + 1 <= 3);
    }
}
