/*
 * Reads a binary table of stage part names into a lazily created singleton, each name carrying one
 * weight byte per level, then picks part indices at random in proportion to those weights. Load
 * fills partNames, the per-level index-to-weight dictionaries and the per-level weight totals.
 * SelectRandomly draws an index from them, and GetNameFromIndex turns the drawn index back into a
 * part name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class ArcadeLevelMaster {

	/// <summary>
	/// Every record in the file carries exactly this many weight bytes, so this value must match
	/// the file layout.
	/// </summary>
	const int _levelCount = 10 + 5;
	List<string> partNames;
	Dictionary<int, int>[] partDictionary;
	int[] totalValue = new int[_levelCount];

	#region Constructor

	/// <summary>
	/// 初期化
	/// </summary>
	ArcadeLevelMaster() {
		partNames = new List<string>();
		partDictionary = new Dictionary<int, int>[_levelCount];
		for( int i = 0; i < _levelCount; ++i ) {
			partDictionary[i] = new Dictionary<int, int>();
		}
	}

	#endregion

	#region variables

	static ArcadeLevelMaster _instance = null;

	#endregion

	#region Methods

	void Clear() {
		System.Array.Clear( totalValue, 0, totalValue.Length );
		partNames.Clear();
		for( int i = 0; i < _levelCount; ++i ) {
			partDictionary[i].Clear();
		}
	}

	public void Load( string path ) {
		TextAsset asset = Resources.Load( path ) as TextAsset;
		if( asset == null ) {
			Debug.LogError( "arcade level master cannot be loaded. : " + path );
			return;
		}

		Load( asset );
	}

	/// <summary>
	/// Layout is one skipped version byte, then records of a length-prefixed string followed by one
	/// weight byte per level. The loop ends when a read throws at end of stream, and any other
	/// exception also stops it, keeping what was read. Parts are numbered in file order from 0.
	/// </summary>
	public void Load( TextAsset asset ) {
		int arrayIndex = 0;
		Clear();

		using( Stream stream = new MemoryStream( asset.bytes ) ) {
			using( BinaryReader buffer = new BinaryReader( stream ) ) {
				// skip file version data
				buffer.ReadByte();
				try {
					while( true ) {
						string theName = buffer.ReadString();
						partNames.Add( theName );

						for( int levelCounter = 0; levelCounter < _levelCount; ++levelCounter ) {
							int value = buffer.ReadByte();
							totalValue[levelCounter] += value;
							partDictionary[levelCounter].Add( arrayIndex, value );
						}

						++arrayIndex;
					}
				} catch( System.Exception ) {}
			}
		}

		for( int i = 0; i < _levelCount; ++i ) {
			DebugEx.Log( 0, "level{0}: total {1}", i, totalValue[i] );
		}
	}

	/// <summary>
	/// Cumulative weighting example: with weights 3, 0 and 2 the total is 5 and the target falls in
	/// 0–4. Targets 0–2 pick index 0 and 3–4 pick index 2, so a zero-weight part is never chosen.
	/// If a level's total is 0, the target is 0, no pair passes the test, and the method returns 0.
	/// </summary>
	public int SelectRandomly( int level ) {
		int currentValue = 0;
		int targetValue = Random.Range( 0, totalValue[level] );

		Dictionary<int, int> dictionary = partDictionary[level];
		foreach( KeyValuePair<int, int> pair in dictionary ) {
			currentValue += pair.Value;
			if( targetValue < currentValue ) {
				return pair.Key;
			}
		}

		return 0;
	}

	public string GetNameFromIndex( int index ) {
		return partNames[index];
	}

	#endregion

	#region Properties

	public static ArcadeLevelMaster instance {
		get {
			if( _instance == null ) {
				_instance = new ArcadeLevelMaster();
			}
			return _instance;
		}
	}

	public int count {
		get {
			return partNames.Count;
		}
	}

	#endregion
}
