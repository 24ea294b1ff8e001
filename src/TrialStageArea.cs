/// <summary>
/// Marks which global areas the trial can play: areas 0, 1, 4, 5, 8 and 9. GetNextArea finds the
/// next playable index after a given one, or −1 if none remains, so GetNextArea(1) is 4.
/// GetFinalArea gives the first unplayable area of a world, so world 0 gives 2. finalWorld is the
/// first world without a playable first area, which is 3 for this table.
/// </summary>
public static class TrialStageArea {
	
	public static readonly int finalWorld = 0;
	
	public static readonly bool[] enableStage = new bool[AppConst.areaCountAll];
	
	static TrialStageArea() {
		enableStage[0] = true;		// 1-1
		enableStage[1] = true;		// 1-2
		enableStage[4] = true;		// 2-1
		enableStage[5] = true;		// 2-2
		enableStage[8] = true;		// 3-1
		enableStage[9] = true;		// 3-2

		finalWorld = GetFinalWorld();
	}
	
	public static int GetNextArea( int index ) {
		while( index < (AppConst.areaCountAll-1) ) {
			++index;
			if( enableStage[index] ) {
				return index;
			}
		}
		return -1;	// 以降にプレイ可能なエリアがなければ-1
	}

	public static int GetFinalArea( int world ) {
		// 最後のエリア（クリアできる最後のエリア）を調べる
		for( int i = 0; i < AppConst.areaCountInWorld; ++i ) {
			if( !enableStage[world * AppConst.areaCountInWorld + i] ) {
				return i;
			}
		}
		// すべてのエリアプレイ可能ならエリア数
		return AppConst.areaCountInWorld;
	}
	
	private static int GetFinalWorld() {
		for( int w = 0; w < AppConst.worldCount; ++w ) {
			int presence = GetFinalArea( w );
			if( presence == 0 ) {
				// 最終ワールド発見。終了。
				return w;
			}
		}
		// すべてのワールドプレイ可能ならワールド数
		return AppConst.worldCount;
	}
}
