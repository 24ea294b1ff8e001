/*
 * Loads the characters' speech table from a binary resource into a lazily created singleton,
 * storing each entry by id and grouping ids by their category byte. Gameplay asks the static
 * GetCategorizedComment for a random id in a category, and 0 means say nothing. It then resolves
 * that id with GetComment or GetCommentText. Until instance has been read once, the static getters
 * return 0 or null, and Load writes through the static instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CommentMaster {

	public enum Category : int {
		None			= 0,

		GameFreeTalk	= 1,			// 雑談
		GameJump		= 2,			// ばね踏んだ時↑同1 ばね複数一度↑同2
		GameMultiJump	= 3,			// ばね踏んだ時↑同1 ばね複数一度↑同2
		GameGreetings	= 4,			// 通常挨拶の時↑同3 ばね使用強制挨拶・イベント挨拶↑同4
		GameDamaged		= 5,
		GameDead		= 6,
		GameTransform	= 7,			// 各変身したら↑同9→+国別で分けて　ff-ja
		GameTransFlame	= 8,			// 各変身したら↑同9→+国別で分けて　ff-ja
		GameTransWater	= 9,			// 各変身したら↑同9→+国別で分けて　ff-ja
		GameTransHurricane	= 10,		// 各変身したら↑同9→+国別で分けて　ff-ja
		GameTransLand	= 11,			// 各変身したら↑同9→+国別で分けて　ff-ja
		GameRival		= 12,			// ライバル戦開始時のコメント　りゅうた
		GameSpring		= 13,			// ばね破壊時コメント

		ArcadeStart		= 21,			// アーケードはじめからの挨拶
		ArcadeEnd		= 22,
		ArcadeBad		= 23,
		ArcadeBest		= 24,
		ArcadeBetter	= 25,

		ObjSpring		= 31,			// 話しかけた時のコメント（族長・フーミン・エリカちゃん、ばね）
		ObjRock			= 32,			// 話しかけた時のコメント（族長・フーミン・エリカちゃん、岩）
		ObjBomb			= 33,
		ObjWind			= 34,
		ObjSwamp		= 35,
		ObjStyleRing	= 36,
		ObjDragonRing	= 37,
		ObjGhoul		= 38,

		TutoJump		= 41,			// チュートリアルのフォーさん
		TutoMove		= 42,			// チュートリアルのフーミン
		TutoStyleRing	= 43,			// チュートリアルのエリカちゃん
		TutoStock		= 44,			// チュートリアルの族長
		TutoFlame		= 45,			// チュートリアルの族長
		TutoWater		= 46,			// チュートリアルの族長
		TutoHurricane	= 47,			// チュートリアルの族長
		TutoLand		= 48,			// チュートリアルの族長
		TutoSpring		= 49,			// チュートリアルのフーミン

		ExplainFlame	= 55,			// ショップでの族長
		ExplainWater	= 56,			// ショップでの族長
		ExplainHurricane	= 57,		// ショップでの族長
		ExplainLand		= 58,			// ショップでの族長
	};

	/// <summary>
	/// Maps each comment id to its entry; category lists hold the same ids.
	/// </summary>
	Dictionary<int, CommentEntry> _comments;
	Dictionary<int, List<int>> _categories;		// categories[category] = list of id

	#region Constructor

	/// <summary>
	/// 初期化
	/// </summary>
	CommentMaster() {
		_comments = new Dictionary<int, CommentEntry>();
		_categories = new Dictionary<int, List<int>>();
	}

	#endregion

	#region variables

	static CommentMaster _instance = null;

	#endregion
	
	#region Methods
	
	public void Clear() {
		_comments.Clear();
		_categories.Clear();
	}
	
	public void Load( string path ) {
		TextAsset asset = Resources.Load( path ) as TextAsset;
		if( asset == null ) {
			Debug.Log( "text table cannot be loaded. : " + path );
			return;
		}

		Load( asset );
	}

	/// <summary>
	/// Record layout after one skipped version byte: int16 id, int16 chain id, then bytes for
	/// category, priority, color and face, then a length-prefixed string. Reading stops when a read
	/// throws at end of stream. A repeated id makes Dictionary.Add throw, which is caught the same
	/// way and ends the load at that entry.
	/// </summary>
	public void Load( TextAsset asset ) {
		// ロードする度に中身はクリアする
		Clear();
		
		using( Stream stream = new MemoryStream( asset.bytes ) ) {
			using( BinaryReader buffer = new BinaryReader( stream ) ) {
				// read file version data
				buffer.ReadByte();

				try {
					while( true ) {
						// エントリを読み込んでmapに加える
						int id = buffer.ReadInt16();	// id
						int chainId = buffer.ReadInt16();
						byte category = buffer.ReadByte();	// category
						byte priority = buffer.ReadByte();	// priority
						byte color = buffer.ReadByte();	// color
						byte face = buffer.ReadByte();	// face
						string text = buffer.ReadString();	// text

						_instance._comments.Add( id, new CommentEntry(
							id, chainId, category, priority, color, face, text
						));

						// Entries with category None are still stored by id but are never drawn at
						// random.
						if( category != (byte)Category.None ) {
							List<int> categoryArray = null;
							if( !_categories.TryGetValue( category, out categoryArray ) ) {
								categoryArray = new List<int>();
								_categories.Add( category, categoryArray );
							}
							categoryArray.Add( id );
						}
					}
				} catch( System.Exception ) {}
			}
		}

		foreach( KeyValuePair<int, List<int>> category in _categories ) {
			DebugEx.Log( 0, "CommentMaster category({0}) count: {1}", (Category)category.Key, category.Value.Count );
		}
	}

	public static int GetCategorizedComment( Category category ) {
		if( _instance == null ) {
			return 0;
		}
		return _instance._GetCategorizedComment( category );
	}

	/// <summary>
	/// A category with no loaded entries gives 0. Free talk passes only when the roll is at most
	/// 0.05, about 5% of calls, and jumps pass at most 0.20. Damage in world index 1 returns the
	/// fixed id 11 instead of a random pick. Otherwise an id is chosen uniformly, since
	/// Random.Range with ints excludes its upper bound and every stored list has at least one id.
	/// </summary>
	int _GetCategorizedComment( Category category ) {
		List<int> categoryArray = null;
		if( !_categories.TryGetValue( (int)category, out categoryArray ) ) {
			return 0;
		}

		// FreeTalk、Jump以外はレベル調節が要らない。
		switch( category ) {
			case Category.GameFreeTalk:
				float freeTalk = Random.Range( 0F, 1F );
				if( freeTalk > 0.05F ) {
					return 0;
				}
				break;
			case Category.GameJump:
			case Category.GameMultiJump:
				float jumpRand = Random.Range( 0F, 1F );
				if( jumpRand > 0.20F ) {
					return 0;
				}
				break;
			case Category.GameDamaged:
				if( SaveData.main.stageWorldIndex == 1 ) {
					return 11;
				}
				break;
			default:
				break;
		}

		int index = Random.Range( 0, categoryArray.Count );
		return categoryArray[index];
	}

	/// <summary>
	/// Returns null both before the singleton exists and for an unknown id.
	/// </summary>
	public static CommentEntry GetComment( int id ) {
		if( _instance == null ) {
			return null;
		}
		CommentEntry entry = null;
		if( _instance._comments.TryGetValue( id, out entry ) ) {
			return entry;
		}
		return null;
	}
	
	/// <summary>
	/// Unlike GetComment, an unknown id gives an empty string, while a missing singleton still
	/// gives null.
	/// </summary>
	public static string GetCommentText( int id ) {
		if( _instance == null ) {
			return null;
		}
		CommentEntry entry = null;
		if( _instance._comments.TryGetValue( id, out entry ) ) {
			return entry.text;
		}
		return string.Empty;
	}

	#endregion

	#region Properties

	public static CommentMaster instance {
		get {
			if( _instance == null ) {
				_instance = new CommentMaster();
			}
			return _instance;
		}
	}

	#endregion
}

/// <summary>
/// Holds one row of the speech table; the constructor copies each read field as is.
/// </summary>
public class CommentEntry {
	public int id;
	public int chainId;
	public byte category;
	public byte priority;
	public byte color;
	public byte face;
	public string text = string.Empty;
	public CommentEntry( int _id, int _chainId, byte _category, byte _priority, byte _color, byte _face, string _text ) {
		id = _id;
		category = _category;
		priority = _priority;
		chainId = _chainId;
		color = _color;
		face = _face;
		text = _text;
	}
}
