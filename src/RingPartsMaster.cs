using UnityEngine;
using System.Collections.Generic;
using System.IO;

#region RingPartsMaster

/// <summary>
/// Singleton holding weighted ring part tables for 15 difficulty levels; dragon parts and all other
/// parts are kept in separate tables so each draw uses its own weight total.
/// </summary>
public class RingPartsMaster {

	/// <summary>
	/// 指輪の部品の属性番号
	/// </summary>
	public enum TypeParam {
		StyleRandom = 0,	// ランダム & 固定値を取る
		StyleFlame	= 1,	// 炎指輪では取らない
		StyleWater	= 2,	// 水指輪では取らない
		StyleHurricane = 3,	// 疾風指輪では取らない
		StyleLand	= 4,	// 大地指輪では取らない
		Dragon		= 5		// オリジナルドラゴンでのみ取る
	}

	/// <summary>
	/// 難易度のレベル数
	/// </summary>
	private const int _levelCount = 15;
	
	/// <summary>
	/// 独自リング部品名のリスト
	/// </summary>
	private List<string> partNames;

	/// <summary>
	/// 部品属性のリスト
	/// </summary>
	private List<int> partTypes;

	/// <summary>
	/// 炎、水、疾風、大地指輪での（部品索引 → 重み）辞書
	/// </summary>
	private Dictionary<int, int>[] stylePartDictionary;
	
	/// <summary>
	/// オリジナルドラゴンでの（部品索引 → 重み）辞書
	/// </summary>
	private Dictionary<int, int>[] dragonPartDictionary;

	/// <summary>
	/// 炎、水、疾風、大地指輪での総重量値
	/// </summary>
	private int[] StyleTotalValue = new int[_levelCount];

	/// <summary>
	/// オリジナルドラゴンでの総重量値
	/// </summary>
	private int[] DragonTotalValue = new int[_levelCount];

	///-------------------------------------------------------------------

	/// <summary>
	/// インスタンスを策定する
	/// </summary>
	private RingPartsMaster() {
		partNames = new List<string>();
		partTypes = new List<int>();
		stylePartDictionary = new Dictionary<int, int>[_levelCount];
		dragonPartDictionary = new Dictionary<int, int>[_levelCount];
		for (int i = 0; i < _levelCount; ++i) {
			stylePartDictionary[i] = new Dictionary<int, int>();
			dragonPartDictionary[i] = new Dictionary<int, int>();
		}
	}

	/// <summary>
	/// 唯一のインスタンス
	/// </summary>
	private static RingPartsMaster _instance = null;

	/// <summary>
	/// リストの中身をクリアする
	/// </summary>
	private void Clear() {
		// Totals must be zeroed before a reload because Load only ever adds to them.
		System.Array.Clear(StyleTotalValue, 0, StyleTotalValue.Length);
		System.Array.Clear(DragonTotalValue, 0, DragonTotalValue.Length);
		partNames.Clear();
		partTypes.Clear();
		for (int i = 0; i < _levelCount; ++i) {
			stylePartDictionary[i].Clear();
			dragonPartDictionary[i].Clear();
		}
	}
	
	/// <summary>
	/// パスを指定して設定データをロードする
	/// </summary>
	/// <param name="path">
	/// A <see cref="System.String"/>
	/// </param>
	public void Load(string path) {
		TextAsset asset = Resources.Load(path) as TextAsset;
		if(asset == null) {
			Debug.LogError("ring parts master cannot be loaded. : " + path);
			return;
		}
		Load(asset);
	}

	/// <summary>
	/// アセットを指定して設定データをロードする
	/// </summary>
	/// <param name="asset">
	/// A <see cref="TextAsset"/>
	/// </param>
	public void Load(TextAsset asset) {
		int currentOrder = 0;
		
		// Clearing first makes a repeated Load replace the tables instead of appending duplicate
		// keys, which would throw from Dictionary.Add.
		Clear();
		
		// Record layout after one leading byte: a length-prefixed string name, one type byte, then
		// 15 weight bytes (one per level), so each weight is 0 to 255.
		using (Stream memoryStream = new MemoryStream(asset.bytes)) {
			using (BinaryReader reader = new BinaryReader(memoryStream)) {
				reader.ReadByte(); // バージョン データは今のところ未使用
				
				try {
					// Reading stops when the stream runs out and ReadString or ReadByte throws; a
					// record cut short also ends the load, keeping whatever was already added.
					while (true) {
						string name = reader.ReadString(); // 部品の名前
						int type = reader.ReadByte();	// 部品の属性
						int[] totalArray;
						Dictionary<int, int>[] assignDictionary;
						if(type != (int)TypeParam.Dragon) {
							totalArray = StyleTotalValue;
							assignDictionary = stylePartDictionary;
						}
						else {
							totalArray = DragonTotalValue;
							assignDictionary = dragonPartDictionary;
						}
						
						partNames.Add(name);
						partTypes.Add(type);
						
						for (int i = 0; i < _levelCount; ++i) {
							int weight = reader.ReadByte();
							totalArray[i] += weight; // 各難易度ごとでの総重量値を加算
							// The key is the global read order shared by both tables, so a key
							// indexes partNames and partTypes directly even for dragon parts.
							assignDictionary[i].Add(currentOrder, weight); // 辞書にキー（リーディング順番）と重量値を登録
						}
						
						currentOrder++;
					}
				}
				catch (System.Exception) {
				}
			}
		}
		
		for (int level = 0; level < _levelCount; ++level) {
			DebugEx.Log(DebugFlags.Flags.Default,
			            "level{0}: total {1}",
			            level,
			            StyleTotalValue[level]);
		}
	}
	
	/// <summary>
	/// 通常のリング部品の中からランダムにインデックス取得
	/// </summary>
	/// <param name="level"> 難易度のレベル数 </param>
	/// <param name="ignoreTypes"> ランダムで除外する属性リスト </param>
	public int SelectRandomlyStyle(int level, int[] ignoreTypes) {
		// 重量値の辞書サーチ用
		int weightSum = 0;
		// 重量値のインデックス
		int index = Random.Range(0, StyleTotalValue[level]);
		
		Dictionary<int, int> dictionary = stylePartDictionary[level];
		
		// This relies on the dictionary enumerating in insertion order, matching the order the
		// totals were summed in.
		foreach (KeyValuePair<int, int> entry in dictionary) {
			weightSum += entry.Value;
			if (index < weightSum) {
				// An excluded part is passed over but its weight stays in the running sum, so the
				// roll falls through to the next part; if nothing later qualifies the result is
				// -1.
				if (IsTypeContain(entry.Key, ignoreTypes)) {
					continue;
				}
				return entry.Key;
			}
		}
		
		// なんらかの事情で重量値辞書サーチ失敗
		return -1;
	}
	
	/// <summary>
	/// ドラゴンリング部品の中からランダムにインデックス取得
	/// </summary>
	/// <param name="level"> 難易度のレベル数 </param>
	public int SelectRandomlyDragon(int level) {
		// 重量値の辞書サーチ用
		int weightSum = 0;
		// 重量値のインデックス
		int index = Random.Range(0, DragonTotalValue[level]);
		
		Dictionary<int, int> dictionary = dragonPartDictionary[level];
		
		foreach (KeyValuePair<int, int> entry in dictionary) {
			weightSum += entry.Value;
			if (index < weightSum) {
				return entry.Key;
			}
		}
		
		// なんらかの事情で重量値辞書サーチ失敗
		return -1;
	}
	
	/// <summary>
	/// 指定した属性番号は除外対象と一致するかどうか
	/// </summary>
	/// <param name="index"> 指定した部品のインデックス </param>
	/// <param name="ignoreTypes"> 属性番号のリスト </param>
	private bool IsTypeContain(int index, int[] ignoreTypes) {
		if (ignoreTypes == null)
			return false;
		for (int i = 0; i < ignoreTypes.Length; ++i) {
			if (partTypes[index] == ignoreTypes[i])
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// 指輪を選択したくない除外属性リストを作成する
	/// </summary>
	/// <param name="styles"> 指定したリングの配列 </param>
	/// <param name="ignoreRandom"> 何かの理由でrandomを除外する × TRUE：除外しない / FALSE：する </param>
	public static int[] CreateIgnoreList(GamePlayer.Style[] styles, bool ignoreRandom) {
		// Slot 0 stands for the random type and slots 1 to 4 for the styles; a style's enum value
		// plus one gives its slot. Despite the parameter note, passing true puts the random type
		// into the list.
		int[] stylehit = new int[] {
			ignoreRandom ? 1 : 0,
			0,
			0,
			0,
			0
		};
		int[] ignoreTypes = new int[0];
		
		for (int i = 0; i < styles.Length; ++i) {
			stylehit[(int)styles[i] + 1] = 1;
		}
		
		int filled = 0;
		// The array grows by one for each hit, so the result lists the hit type numbers in
		// ascending order, e.g. random plus style 0 gives {0, 1}.
		for (int i = 0; i < 5; ++i) {
			if (stylehit[i] == 1) {
				filled++;
				int[] new_array = new int[filled];
				ignoreTypes.CopyTo(new_array, 0);
				ignoreTypes = new_array;
				ignoreTypes[filled - 1] = i;
			}
		}
		
		return ignoreTypes;
	}

	///-------------------------------------------------------------------
	///   Property
	///-------------------------------------------------------------------
	
	/// <summary>
	/// 指定した部品インデックスから指輪名を取得
	/// </summary>
	/// <param name="index">
	/// A <see cref="System.Int32"/>
	/// </param>
	public string GetNameFromIndex(int index) {
		// A negative index, such as -1 from a failed draw, returns a fixed name instead of
		// indexing the list.
		if (index < 0) {
			return "part_ring_test";
		}
		return partNames[index];
	}
	
	/// <summary>
	/// 指定した部品インデックスから属性番号を取得
	/// </summary>
	/// <param name="index"> 指定した部品のインデックス </param>
	public int GetTypeFromIndex(int index) {
		return partTypes[index];
	}
	
	/// <summary>
	/// for the singleton.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static RingPartsMaster instance {
		get {
			if(_instance == null) {
				_instance = new RingPartsMaster();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// The count.
	/// </summary>
	/// <value>
	/// The total of items.
	/// </value>
	public int count {
		get {
			return partNames.Count;
		}
	}
	
}

#endregion
