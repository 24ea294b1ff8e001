/*
 * Displays best times and dates for the four areas of one world on a given difficulty. Start
 * caches the text objects under children theScoreInfo1 to theScoreInfo4, so SetRecordFromSaveData
 * has to run after Start. It copies the times, stored in hundredths of a second, and the date
 * seconds from SaveData. UpdateRecord then formats them.
 */
using UnityEngine;
using System;

public class CtrlStageRecordBoard : MonoBehaviour {

	const string _recordTextFormat = "{0:D2}:{1:D2}:{2:D2}";		// 分：秒：１／１００秒
	const string _dateTextFormat = "yyyy/MM/dd\nHH:mm:ss";
	const string _dateTextDefault = "----/--/--\n--:--:--";

	#region Variables

	SpriteText[] _txtRecord = new SpriteText[AppConst.areaCountInWorld];
	SpriteText[] _txtDate = new SpriteText[AppConst.areaCountInWorld];

	float[] _recordTimes = new float[AppConst.areaCountInWorld];
	int[] _updateDate = new int[AppConst.areaCountInWorld];

	#endregion

	#region Messages

	void Start() {
		for( int i = 0; i < AppConst.areaCountInWorld; i++ ) {
			_txtRecord[i] = base.gameObject.FindChildComponent<SpriteText>( string.Format( "theScoreInfo{0}/txtRecordNum", i+1 ) );
			_txtDate[i] = base.gameObject.FindChildComponent<SpriteText>( string.Format( "theScoreInfo{0}/txtDate", i+1 ) );
		}
	}

	#endregion

	#region Methods

	public void SetRecordFromSaveData( StageDifficulty difficulty, int worldIndex ) {
		int[] records = ( difficulty == StageDifficulty.Normal ) ? SaveData.main.stageRecordNormal : SaveData.main.stageRecordHard;
		int[] dates = ( difficulty == StageDifficulty.Normal ) ? SaveData.main.stageRecordDateNormal : SaveData.main.stageRecordDateHard;
		for( int i = 0; i < AppConst.areaCountInWorld; i++ ) {
			// Area numbers passed to GetGlobalAreaIndex are one-based. A stored 6550 becomes 65.5
			// seconds, which is shown as "01:05:50".
			_recordTimes[i] = records[ SaveData.main.GetGlobalAreaIndex( worldIndex, i+1 ) ] / 100F;
			_updateDate[i] = dates[SaveData.main.GetGlobalAreaIndex( worldIndex, i+1 )];
		}
		UpdateRecord();
	}

	void UpdateRecord() {
		for( int i = 0; i < AppConst.areaCountInWorld; i++ ) {
			TimeSpan ts = TimeSpan.FromSeconds( _recordTimes[i] );
			DateTime date = SaveData.SecondToDateTime( _updateDate[i] );
			_txtRecord[i].Text = string.Format(
				_recordTextFormat, ts.Minutes, ts.Seconds, ts.Milliseconds / 10
			);
			// A date of 0 marks an area with no record, so its date text stays blank.
			if( _updateDate[i] != 0 ) {
				_txtDate[i].Text = date.ToString( _dateTextFormat );
			} else {
				_txtDate[i].Text = string.Empty;
			}
		}
	}

	#endregion
}
