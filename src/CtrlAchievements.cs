/*
 * Fills a scrolling list with one row per achievement id from 1 to activeAchievementCount. Each
 * row shows the name and either the achieved or the locked description from TextMaster, and locked
 * rows are dimmed. Prev and next buttons move the snapped row by one. Every snap re-enables each
 * button only while another step in its direction stays inside the allowed range.
 */
using UnityEngine;

public class CtrlAchievements : MonoBehaviour {

	#region variables

	public UIScrollList listAchievement;
	public GameObject listItemPrefab;

	public UIButton btnListPrev;
	public UIButton btnListNext;

	#endregion

	#region Messages

	void Start() {
		btnListPrev.SetValueChangedDelegate( BtnScrollDelegate );
		btnListNext.SetValueChangedDelegate( BtnScrollDelegate );

		listAchievement.AddItemSnappedDelegate( ListItemSnappedDelegate );

		SetupList();

		DebugEx.LogMethod( 1, this );
	}

	#endregion

	#region Methods

	void SetupList() {
		listAchievement.ClearList( true );
		for( int i = 1; i <= AppConst.activeAchievementCount; ++i ) {
			IUIListObject item = listAchievement.CreateItem( listItemPrefab );
			SetupItem( item.gameObject, i );
		}

		// Snaps to row index 2 at once, with zero scroll time.
		listAchievement.ScrollToItem( 2, 0F );
	}

	/// <summary>
	/// Text ids come from fixed offsets: for id 3 the name is 1003, the achieved text 1503 and the
	/// locked text 1403. A locked row's mark is given alpha 0, so it is invisible.
	/// </summary>
	void SetupItem( GameObject obj, int index ) {
		var sprMark = obj.FindChildComponent<PackedSprite>( "sprMark" );
		var txtName = obj.FindChildComponent<SpriteText>( "txtName" );
		var txtDiscription = obj.FindChildComponent<SpriteText>( "txtDiscription" );

		bool achieved = SaveData.main.achievements[index];

		txtName.Text = TextMaster.GetText( 1000 + index );
		if( achieved ) {
			sprMark.Color = new Color( 1F, 1F, 1F, 1F );
			txtDiscription.Text = TextMaster.GetText( 1500 + index );
		} else {
			sprMark.Color = new Color( 1F, 1F, 1F, 0F );
			txtDiscription.Text = TextMaster.GetText( 1400 + index );
			txtName.Color = new Color( 0.6F, 0.6F, 0.6F );
			txtDiscription.Color = new Color( 0.6F, 0.6F, 0.6F );
		}
	}

	#endregion

	#region Events

	/// <summary>
	/// With 13 rows, Prev clamps to the range 0–10 and Next to 1–11, so a press at either end
	/// scrolls to the nearest allowed row rather than past it.
	/// </summary>
	void BtnScrollDelegate( IUIObject uiobj ) {
		int targetIndex = listAchievement.SnappedItem.Index;
		if( uiobj == btnListPrev ) {
			--targetIndex;
			targetIndex = Mathf.Clamp( targetIndex, 0, listAchievement.Count - 3 );
		} else if( uiobj == btnListNext ) {
			++targetIndex;
			targetIndex = Mathf.Clamp( targetIndex, 1, listAchievement.Count - 2 );
		}

		listAchievement.ScrollToItem( targetIndex, 0.5F );

		AudioManager.main.PlaySe( "se_cursor" );
	}

	/// <summary>
	/// With 13 rows, requiredMax is 9. Next stays enabled while the snapped index is at most 8, and
	/// Prev while it is at least 3.
	/// </summary>
	void ListItemSnappedDelegate( IUIListObject item ) {
		int curIndex = item.Index;
		int requiredMin = 2;				// 見出し(3行目)，空行(1行目)の分は非表示にする
		int requiredMax = listAchievement.Count - 4;
		btnListPrev.controlIsEnabled = ( curIndex - 1 >= requiredMin );
		btnListNext.controlIsEnabled = ( curIndex + 1 <= requiredMax );
	}

	#endregion
}
