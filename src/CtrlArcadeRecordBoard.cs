/*
 * Shows the arcade ranking as a scrolling list, one row per rank with the distance in metres and
 * the date, tinting highlightRank and snapping to it. Callers set the public fields first.
 * Initialize then builds the rows for normal difficulty, snaps and clears _state.
 * SetRecordFromSaveData rebuilds them for a chosen difficulty without scrolling. Rows read the
 * arrays returned by SaveData's record getters, and Update runs _state every frame.
 */
using UnityEngine;

public class CtrlArcadeRecordBoard : MonoBehaviour {

	#region constants

	const string _dateTextFormat = "yyyy/MM/dd\nHH:mm:ss";

	#endregion

	#region Variables

	StateManager	_state = new StateManager();

	public UIScrollList listRecord;
	public GameObject listItemPrefab;

	public UIButton btnListPrev;
	public UIButton btnListNext;

	/// <summary>
	/// One-based rank to tint, where 0 means none. A value above arcadeRankCount adds one more row
	/// that shows extraRecord and extraDate.
	/// </summary>
	public int highlightRank;
	public int extraRecord;
	public int extraDate;

	public bool spacingAtEnds;

	int[]		_targetRecord;
	int[]		_targetRecordDate;

	#endregion

	#region Messages

	void Start() {
		btnListPrev.SetValueChangedDelegate( BtnScrollDelegate );
		btnListNext.SetValueChangedDelegate( BtnScrollDelegate );

		listRecord.AddItemSnappedDelegate( ListItemSnappedDelegate );

		DebugEx.LogMethod( 1, this );
	}

	void Update() {
		_state.Execute();
	}

	#endregion

	#region Methods

	 public void Initialize() {
		StateEnter();
	}

	void StateEnter() {
		if( spacingAtEnds ) {
			listRecord.extraEndSpacing = 132F;
		}

		var saveData = SaveData.main;
		_targetRecord = saveData.getArcadeRecordRef( StageDifficulty.Normal );
		_targetRecordDate = saveData.getArcadeRecordDateRef( StageDifficulty.Normal );

		// 常に前後数件を表示しておく
		int targetCount = highlightRank <= AppConst.arcadeRankCount ? AppConst.arcadeRankCount : AppConst.arcadeRankCount + 1;

		listRecord.ClearList( true );
		listRecord.clipContents = false;
		for( int i = 0; i < targetCount; i++ ) {
			IUIListObject item = listRecord.CreateItem( listItemPrefab );
			SetupItem( item.gameObject, i );
		}
		listRecord.clipContents = true;
		listRecord.PositionItems();

		// highlightRank 5 snaps to row index 4 immediately; with no highlight the list snaps to
		// the top.
		if( highlightRank!=0 ) {
			listRecord.ScrollToItem( highlightRank-1, 0F );		// snapping
		} else {
			listRecord.ScrollToItem( 0, 0F );					// snapping
		}
		_state.ClearState();
	}

	/// <summary>
	/// rank is the zero-based row index. It selects the rank label frame and is matched against
	/// highlightRank − 1 for the tint.
	/// </summary>
	void SetupItem( GameObject obj, int rank ) {
		PackedSprite sprItemName = obj.FindChildComponent<PackedSprite>( "sprItemName" );
		SpriteText txtNumber = obj.FindChildComponent<SpriteText>( "txtNumber" );
		SpriteText txtDate = obj.FindChildComponent<SpriteText>( "txtDate" );

		sprItemName.PlayAnim( 0, rank );
		if( rank == highlightRank-1 ) {
			sprItemName.Color = new Color( 1F, 0.5F, 0.5F );
		} else {
			sprItemName.Color = Color.white;
		}

		int record;
		int dateSecond;
		if( rank < AppConst.arcadeRankCount ) {
			record = _targetRecord[rank];
			dateSecond = _targetRecordDate[rank];
		} else {
			record = extraRecord;
			dateSecond = extraDate;
		}

		txtNumber.Text = record.ToString() + "m";

		System.DateTime theDate = SaveData.SecondToDateTime( dateSecond );
		// A stored date of 0 means no record yet, so the date text is left blank even though a
		// DateTime was built.
		if( dateSecond != 0 ) {
			txtDate.Text = theDate.ToString( _dateTextFormat );
		} else {
			txtDate.Text = string.Empty;
		}
	}

	/// <summary>
	/// Unlike StateEnter, this does not set end spacing, scroll or clear _state; it only refills
	/// the rows.
	/// </summary>
	public void SetRecordFromSaveData( StageDifficulty difficulty ) {
		_targetRecord = SaveData.main.getArcadeRecordRef( difficulty );
		_targetRecordDate = SaveData.main.getArcadeRecordDateRef( difficulty );

		listRecord.clipContents = false;

		// 常に前後数件を表示しておく
		int targetCount = highlightRank <= AppConst.arcadeRankCount ? AppConst.arcadeRankCount : AppConst.arcadeRankCount + 1;

		listRecord.ClearList( true );
		for( int i = 0; i < targetCount; i++ ) {
			IUIListObject item = listRecord.CreateItem( listItemPrefab );
			SetupItem( item.gameObject, i );
		}

		listRecord.clipContents = true;
		listRecord.PositionItems();
	}

	#endregion

	#region Events

	void BtnScrollDelegate( IUIObject uiobj ) {
		int targetIndex = listRecord.SnappedItem.Index;
		if( uiobj == btnListPrev ) {
			--targetIndex;
			targetIndex = Mathf.Clamp( targetIndex, 0, listRecord.Count - 3 );
		} else if( uiobj == btnListNext ) {
			++targetIndex;
			targetIndex = Mathf.Clamp( targetIndex, 1, listRecord.Count - 2 );
		}

		listRecord.ScrollToItem( targetIndex, 0.5F );

		AudioManager.main.PlaySe( "se_cursor" );
	}

	void ListItemSnappedDelegate( IUIListObject item ) {
		int curIndex = item.Index;
		// With end spacing, Prev needs index 1 or more and Next needs index Count − 3 or less.
		// Without it, with 20 rows, Prev needs index 3 or more and Next needs index 15 or less.
		int requiredMin = spacingAtEnds ? 0 : 2;				// 空行(1行目)の分は非表示にする
		int requiredMax = spacingAtEnds ? listRecord.Count - 2 : listRecord.Count - 4;
		btnListPrev.controlIsEnabled = ( curIndex - 1 >= requiredMin );
		btnListNext.controlIsEnabled = ( curIndex + 1 <= requiredMax );
	}

	#endregion
}
