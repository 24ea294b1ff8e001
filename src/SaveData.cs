/*
 * Holds the player's persistent state and stores it in a fixed-layout binary file: settings,
 * achievement and difficulty flags, story and arcade records, a table of extra counters, and
 * tutorial flags. Awake loads the text and other master tables, then reads the file. A missing
 * file, a wrong version or a read error resets settings and records through Initialize and writes
 * a fresh file. Save and Load walk the fields in the same order with fixed-size strings and
 * arrays, so the two must always change together. Most achievement, unlock, wallpaper and trial
 * checks are derived from extraIntData, and arcade rankings are reached through references to the
 * per-difficulty arrays, so inserting a score edits the stored arrays directly.
 */
using UnityEngine;
using System.IO;

#region SaveData

public class SaveData : MonoBehaviour {

	///-------------------------------------------------------------------
	///					プロパティ / データ
	///
	#region PROPERTIES

	/// <summary>
	/// セーブデータファイル名
	/// </summary>
	public const string dataPath = "wizch.save";

	/// <summary>
	///  セーブデータのバージョン番号
	/// </summary>
	public int version;
	
	/// <summary>
	/// プレイヤーの名前
	/// </summary>
	public string playerName = string.Empty;

	/// <summary>
	/// 音量（BGM）
	/// </summary>
	public int volumeBgm;

	/// <summary>
	/// 音量（SE）
	/// </summary>
	public int volumeSe;

	/// <summary>
	/// 走行距離を表示するか
	/// </summary>
	public bool visibleMileage;
	
	/// <summary>
	/// コメントを表示するか
	/// </summary>
	public bool visibleComment;

	/// <summary>
	/// 最初のゲームをプレイしたか
	/// </summary>
	public bool firstGamePlayed;

	/// <summary>
	/// プレイ回数
	/// </summary>
	public int gamePlayCount;

	/// <summary>
	/// プレイヤーが変身したか
	/// </summary>
	public bool playerTransformed;

	/// <summary>
	/// ソーシャル連携したか
	/// </summary>
	public bool isSocialLinked;
	
	///-------------------

	/// <summary>
	/// ゲームモード（ストーリーカバレッジ / アーケードカバレッジ）
	/// </summary>
	public GameMode gameMode;
	
	/// <summary>
	/// ステージの難易度
	/// </summary>
	public StageDifficulty stageDifficulty;
	
	/// <summary>
	/// ステージのワールドのインデックス番号
	/// </summary>
	public int stageWorldIndex;

	/// <summary>
	/// ステージのエリアのインデックス番号
	/// </summary>
	public int stageAreaIndex;

	/// <summary>
	/// ダメージを受けた回数
	/// </summary>
	public int stageDamageCount;

	/// <summary>
	/// 変身した回数
	/// </summary>
	public int stageTransformCount;

	/// <summary>
	/// ジャンプした回数
	/// </summary>
	public int stageJumpCount;

	/// <summary>
	/// ゲームオーバーになった回数
	/// </summary>
	public int stageGameOverCount;

	/// <summary>
	/// パーフェクトで走り続けた距離
	/// </summary>
	public int stagePerfectLength;

	/// <summary>
	/// ラスト直前まで走り続けた距離
	/// </summary>
	public int stageRunLength;

	/// <summary>
	/// 最後にプレイしていた能力
	/// </summary>
	public GamePlayer.Style stageFinishStyle;

	/// <summary>
	/// 倒したグール兵の数
	/// </summary>
	public int stageBeatGhouls;

	/// <summary>
	/// ステージの「GO!」表示（戻ってきた＋ステージ名）
	/// </summary>
	public string stageName = string.Empty;

	/// <summary>
	/// 実績達成状況
	/// </summary>
	public bool[] achievements = new bool[AppConst.achievementCount];
	
	/// <summary>
	/// 報告済み状況
	/// </summary>
	public bool[] reportedAchievements = new bool[AppConst.achievementCount];
	
	/// <summary>
	/// ゲーム難易度のアンロック状況
	/// </summary>
	public bool[] difficultyUnlock = new bool[(int)StageDifficulty.Count];
	
	/// <summary>
	/// ゲーム難易度をクリアした回数
	/// </summary>
	public byte[] difficultyClearCount = new byte[(int)StageDifficulty.Count];
	
	/// <summary>
	/// ストーリーモードのスコア記録 / ノーマルモード
	/// </summary>
	public int[] stageRecordNormal = new int[AppConst.areaCountAll];

	/// <summary>
	/// ストーリーモードのスコア記録 / ハードモード
	/// </summary>
	public int[] stageRecordHard = new int[AppConst.areaCountAll];
	
	/// <summary>
	/// ストーリーモードの日付ランキング / ノーマルモード
	/// </summary>
	public int[] stageRecordDateNormal = new int[AppConst.areaCountAll];

	/// <summary>
	/// ストーリーモードの日付ランキング / ハードモード
	/// </summary>
	public int[] stageRecordDateHard = new int[AppConst.areaCountAll];

	/// <summary>
	/// アーケードモードのスコアランキング / ノーマルモード
	/// </summary>
	public int[] arcadeRecordNormal = new int[AppConst.arcadeRankCount];

	/// <summary>
	/// アーケードモードの日付ランキング / ノーマルモード
	/// </summary>
	public int[] arcadeRecordDateNormal = new int[AppConst.arcadeRankCount];

	/// <summary>
	/// アーケードモードのスコアランキング / ハードモード
	/// </summary>
	public int[] arcadeRecordHard = new int[AppConst.arcadeRankCount];

	/// <summary>
	/// アーケードモードの日付ランキング / ハードモード
	/// </summary>
	public int[] arcadeRecordDateHard = new int[AppConst.arcadeRankCount];

	/// <summary>
	/// アーケードモードのスコアランキング / ベリーハードモード
	/// </summary>
	public int[] arcadeRecordVeryHard = new int[AppConst.arcadeRankCount];

	/// <summary>
	/// アーケードモードの日付ランキング / ベリーハードモード
	/// </summary>
	public int[] arcadeRecordDateVeryHard = new int[AppConst.arcadeRankCount];

	/// <summary>
	/// 追加整数データ（プレイ回数/走行距離/プレイ日時/各種フラグなど）
	/// </summary>
	public int[] extraIntData = new int[32];

	/// <summary>
	/// ランキングID
	/// </summary>
	public string rankingUid = string.Empty;
	
	/// <summary>
	/// チュートリアルをパスしたフラグ
	/// </summary>
	public bool[] tutorialPassed = new bool[AppConst.tutorialPassedFlagCount];
	
	#endregion
	
	//-------------------------------------------------------------------
	//						初期化 / ロード関数
	
	/// <summary>
	/// Sets the singleton instance.
	/// </summary>
	private static SaveData _main = null;

	/// <summary>
	/// Unity側のイベント関数です。
	/// スクリプトが有効（能動的）になった時に呼ばれます。
	/// </summary>
	private void Awake() {
		// if singleton is void
		if(_main == null) {
			// Only the first instance becomes main, but every instance still runs the rest of
			// Awake, including reading the save file.
			_main = this;
		}
		
		Application.targetFrameRate = AppConst.targetFrameRate;

		// The text master must be loaded before Load(), because Initialize takes the default
		// player name from it through TextMaster.GetText.
		CommentMaster commentMaster = CommentMaster.instance;
		commentMaster.Load(AppConst.fileNameCommentMaster);

		TextMaster textMaster = TextMaster.instance;
		textMaster.Load(AppConst.fileNameTextMaster);

		ArcadeLevelMaster arcadeMaster = ArcadeLevelMaster.instance;
		arcadeMaster.Load(AppConst.fileNameArcadeLevelMaster);

		RingPartsMaster ringMaster = RingPartsMaster.instance;
		ringMaster.Load(AppConst.fileNameRingPartsMaster);

		// データ読み込み
		Load();
	}

	/// <summary>
	/// セーブデータ用の初期化を実行します
	/// </summary>
	/// <remarks>
	/// セーブデータを初めて実行したとき、
	/// またはロード時に失敗したときに実行されます。
	/// </remarks>
	public void Initialize() {
		// GetText returns an empty string when id 1 is absent from the table, and null if the text
		// master was never created.
		playerName = TextMaster.GetText(1);
		volumeBgm = 10;
		volumeSe = 10;
		visibleMileage = true;
		visibleComment = true;
		
		// Every cleared length is the same constant that sized its array, so whole arrays are
		// zeroed and the Save and Load layout keeps its size.
		System.Array.Clear(achievements, 0, AppConst.achievementCount);
		System.Array.Clear(reportedAchievements, 0, AppConst.achievementCount);
		System.Array.Clear(difficultyUnlock, 0, (int)StageDifficulty.Count);
		System.Array.Clear(difficultyClearCount, 0, (int)StageDifficulty.Count);
		System.Array.Clear(stageRecordNormal, 0, AppConst.areaCountAll);
		System.Array.Clear(stageRecordHard, 0, AppConst.areaCountAll);
		System.Array.Clear(stageRecordDateNormal, 0, AppConst.areaCountAll);
		System.Array.Clear(stageRecordDateHard, 0, AppConst.areaCountAll);
		System.Array.Clear(arcadeRecordNormal, 0, AppConst.arcadeRankCount);
		System.Array.Clear(arcadeRecordDateNormal, 0, AppConst.arcadeRankCount);
		System.Array.Clear(arcadeRecordHard, 0, AppConst.arcadeRankCount);
		System.Array.Clear(arcadeRecordDateHard, 0, AppConst.arcadeRankCount);
		System.Array.Clear(arcadeRecordVeryHard, 0, AppConst.arcadeRankCount);
		System.Array.Clear(arcadeRecordDateVeryHard, 0, AppConst.arcadeRankCount);
		System.Array.Clear(extraIntData, 0, 32);
		rankingUid = string.Empty;
		System.Array.Clear(tutorialPassed, 0, AppConst.tutorialPassedFlagCount);
		
		// The first two difficulties start unlocked. CheckUnlock applies a score condition only
		// from Hard upward.
		difficultyUnlock[0] = true;
		difficultyUnlock[1] = true;

		// 開発中の動作確認用ダミーデータ
		SetDummyData();
	}

	/// <summary>
	/// 開発中の動作確認用ダミーデータ（現在は何もしません）
	/// </summary>
	private void SetDummyData() {
	}
	
	/// <summary>
	/// すべての難易度を解除します
	/// </summary>
	public void SetAllDifficultyOpened() {
		for (int i = 0; i < (int)StageDifficulty.Count; ++i) {
			difficultyUnlock[i] = true;
		}
	}
	
	/// <summary>
	/// パーフェクトリングの獲得（現在は何もしません）
	/// </summary>
	public void SetPerfect() {
	}

	/// <summary>
	/// データを読み込みます
	/// </summary>
	public bool Load() {
		string filepath = GetFilePath();
		bool success = true;
		
		// Load(reader) runs only when the file exists. If it fails, the fields it already filled
		// are overwritten by Initialize below.
		if (File.Exists(filepath)) {
			using (FileStream readStream = File.Open(filepath, FileMode.Open))
			using (BinaryReader reader = new BinaryReader(readStream)) {
				success = Load(reader);
				if(success) {
					DebugEx.Log(DebugFlags.Flags.Save, "data load is successful.");
				}
				else {
					DebugEx.Log(DebugFlags.Flags.Save, "data load is failed.");
				}
			}
		}
		else {
			Debug.Log("save data does not exist.");
			success = false;
		}
		
		// A missing, outdated or unreadable file is replaced at once with defaults, so the next
		// launch reads a valid file. The result then reflects whether that write succeeded.
		if (!success) {
			Initialize();
			success = Save();
		}
		
		// ランキングID
		SetRankingUID();
		
		return success;
	}
	
	/// <summary>
	/// データを保存します
	/// </summary>
	/// <returns>
	/// TRUE：セーブ成功
	/// </returns>
	public bool Save() {
		string filepath = GetFilePath();
		bool success = false;
		// FileMode.Create truncates an existing file, so a write that stops partway leaves a short
		// file, which the next Load rejects.
		using (FileStream writeStream = File.Open(filepath, FileMode.Create))
		using (BinaryWriter writer = new BinaryWriter(writeStream)) {
			success = Save(writer);
			if (success) {
				Debug.Log("data save is successful.");
			} else {
				Debug.Log("data save is failed");
			}
		}
		return success;
	}

	// implements for Load().
	private bool Load(BinaryReader reader) {
		bool success = false;
		try {
			version = reader.ReadInt32();
			Debug.Log("save data version : " + this.version);
			// A version mismatch returns before any other field is read, so the caller falls back
			// to Initialize and rewrites the file in the current layout.
			if (this.version != AppConst.savedataVersion) {
				return false;
			}

			// 32 bytes of UTF-16 hold up to 16 characters. This length must match the one passed
			// by Save.
			playerName = ReadByteString(reader, 32);
			volumeBgm = reader.ReadByte();
			volumeSe = reader.ReadByte();
			visibleMileage = reader.ReadBoolean();
			visibleComment = reader.ReadBoolean();
			for (int i = 0; i < AppConst.achievementCount; ++i) {
				achievements[i] = reader.ReadBoolean();
			}
			for (int i = 0; i < AppConst.achievementCount; ++i) {
				reportedAchievements[i] = reader.ReadBoolean();
			}
			for (int i = 0; i < (int)StageDifficulty.Count; ++i) {
				difficultyUnlock[i] = reader.ReadBoolean();
			}
			// Difficulty clear counts are stored as raw bytes, one per difficulty, matching the
			// byte array write in Save.
			reader.Read(difficultyClearCount, 0, (int)StageDifficulty.Count);
			ReadIntArray(reader, stageRecordNormal);
			ReadIntArray(reader, stageRecordHard);
			ReadIntArray(reader, stageRecordDateNormal);
			ReadIntArray(reader, stageRecordDateHard);
			ReadIntArray(reader, arcadeRecordNormal);
			ReadIntArray(reader, arcadeRecordDateNormal);
			ReadIntArray(reader, arcadeRecordHard);
			ReadIntArray(reader, arcadeRecordDateHard);
			ReadIntArray(reader, arcadeRecordVeryHard);
			ReadIntArray(reader, arcadeRecordDateVeryHard);
			// Each array is read at its allocated length, so a change to any AppConst size changes
			// the file layout and needs a new savedataVersion.
			ReadIntArray(reader, extraIntData);
			
			rankingUid = ReadByteString(reader, AppConst.uidByteLength);
			
			for (int i = 0; i < AppConst.tutorialPassedFlagCount; ++i) {
				tutorialPassed[i] = reader.ReadBoolean();
			}
			
			// Reported flags are saved but always cleared after a load, so each session starts
			// with no achievement marked as reported.
			System.Array.Clear(reportedAchievements, 0, AppConst.achievementCount);
			
			success = true;
		} catch (System.Exception e) {
			Debug.LogError(e.StackTrace);
			success = false;
		}
		return success;
	}

	// implements for Save().
	private bool Save(BinaryWriter writer) {
		bool success = false;
		try {
			// The version goes first so Load can reject a file with another layout before it reads
			// anything else.
			writer.Write(AppConst.savedataVersion); // version

			WriteByteString(writer, playerName, 32);
			// Volumes are narrowed to one byte. Their 0 to 10 range fits, and Load reads them back
			// with ReadByte.
			writer.Write((byte)volumeBgm);
			writer.Write((byte)volumeSe);
			writer.Write(visibleMileage);
			writer.Write(visibleComment);
			for (int i = 0; i < AppConst.achievementCount; ++i) {
				writer.Write(achievements[i]);
			}
			for (int i = 0; i < AppConst.achievementCount; ++i) {
				writer.Write(reportedAchievements[i]);
			}
			for (int i = 0; i < (int)StageDifficulty.Count; ++i) {
				writer.Write(difficultyUnlock[i]);
			}
			writer.Write(difficultyClearCount, 0, (int)StageDifficulty.Count);
			WriteIntArray(writer, stageRecordNormal);
			WriteIntArray(writer, stageRecordHard);
			WriteIntArray(writer, stageRecordDateNormal);
			WriteIntArray(writer, stageRecordDateHard);
			WriteIntArray(writer, arcadeRecordNormal);
			WriteIntArray(writer, arcadeRecordDateNormal);
			WriteIntArray(writer, arcadeRecordHard);
			WriteIntArray(writer, arcadeRecordDateHard);
			WriteIntArray(writer, arcadeRecordVeryHard);
			WriteIntArray(writer, arcadeRecordDateVeryHard);
			WriteIntArray(writer, extraIntData);
			
			WriteByteString(writer, rankingUid, AppConst.uidByteLength);
			
			for (int i = 0; i < AppConst.tutorialPassedFlagCount; ++i) {
				writer.Write(tutorialPassed[i]);
			}
			success = true;
		} catch (System.Exception e) {
			Debug.LogError(e.StackTrace);
			success = false;
		}
		return success;
	}

	// セーブデータファイルパスを作成します
	private string GetFilePath() {
		// おそらく新規作成せず、
		// インスタンス作成時にローカル変数化した方が、効率は良い。
		string filepath = string.Empty;

		// In the editor the file goes next to the Assets folder. A Windows player uses a path
		// relative to its working directory, and every other platform uses the persistent data
		// folder.
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			// エディタではプロジェクトフォルダ直下に保存する
			filepath = Directory.GetParent(Application.dataPath) + "/" + dataPath;
		} else if (Application.platform == RuntimePlatform.WindowsPlayer) {
			filepath = "./" + dataPath;
		} else {
			// 永続的でないパスに保存するとエラーが発生する
			filepath = Application.persistentDataPath + "/" + dataPath;
		}

		return filepath;
	}

	/// <summary>
	/// Writes each element as a 4-byte integer with no length prefix. The reader must know the
	/// array size in advance.
	/// </summary>
	private void WriteIntArray(BinaryWriter writer, int[] array) {
		int len = array.Length;
		for (int i = 0; i < len; ++i) {
			writer.Write(array[i]);
		}
	}

	/// <summary>
	/// Fills the given array in place at its current length and throws at end of stream, which
	/// Load(reader) turns into a failure.
	/// </summary>
	private void ReadIntArray(BinaryReader reader, int[] array) {
		int len = array.Length;
		for (int i = 0; i < len; ++i) {
			array[i] = reader.ReadInt32();
		}
	}

	private void WriteByteString(BinaryWriter writer, string str, int length) {
		byte[] bytes = System.Text.Encoding.Unicode.GetBytes(str);
		// A string longer than the field is cut to it, so every later field keeps its place.
		byte[] canvas = new byte[length];
		System.Array.Copy(bytes, canvas, Mathf.Min(bytes.Length, length));
		writer.Write(canvas, 0, length);
	}

	/// <summary>
	/// Reads exactly length bytes as UTF-16 and strips the zero padding left by WriteByteString.
	/// For example, "Ann" takes 6 bytes plus 26 zeros in a 32-byte field and comes back as "Ann".
	/// </summary>
	private string ReadByteString(BinaryReader reader, int length) {
		byte[] bytes = new byte[length];
		reader.Read(bytes, 0, length);
		return System.Text.Encoding.Unicode.GetString(bytes).TrimEnd('\0');
	}

	#region STAGE: ワールド・エリア関数

	/// <summary>
	/// ワールドおよびエリアのインデックス番号を指定して、
	/// 全ステージ合わせたエリアのインデックス番号を取得します。
	/// </summary>
	/// <param name="world">ワールドのインデックス番号</param>
	/// <param name="area">エリアのインデックス番号</param>
	/// <returns>全ステージ合わせたエリアのインデックス番号</returns>
	public int GetGlobalAreaIndex(int world, int area) {
		// Worlds and areas are 1-based. Any out-of-range input maps to index 0, the same as world
		// 1, area 1.
		if (world < 1 || 10 < world) {
			return 0; // World_One / Area_One
		}
		if (area < 1 || AppConst.areaCountInWorld < area) {
			return 0; // World_One / Area_One
		}

		// For example, world 2, area 3 gives areaCountInWorld + 2.
		return (world - 1) * AppConst.areaCountInWorld + (area - 1);
	}

	#endregion
	#region Score / 獲得ランク / 獲得日付

	/// <summary>
	/// 指定したスコアがアーケードモードのランキングに入るかどうかを判定し、
	/// 入る場合は、そのランキング上での順位、日付を各配列に保存します。
	/// </summary>
	/// <param name="score">スコア</param>
	/// <returns>
	/// ランキング外の場合は 21 をランキング以内なら 1 から 20 を返します。
	/// </returns>
	public int TrySetArcadeRecord(int score) {
		// Dates are stored as seconds since 2010-01-01 (see DateTimeToSecond), so they fit in the
		// int arrays.
		int today = DateTimeToSecond(System.DateTime.Now);
		int[] scores = arcadeRecordRef;

		// The table is kept in descending order, and a score equal to an existing entry goes ahead
		// of it. With scores 500, 300, 100 and a new 300, the new score is inserted at index 1 and
		// the method returns 2.
		for (int i = 0; i < AppConst.arcadeRankCount; ++i) {
			if (scores[i] <= score) {
				InsertArcadeRecord(i, score, today);
				return (i + 1); // rank
			}
		}

		// 21 is one past the last rank of the 20-entry table and means the score did not place.
		return 21; // no record
	}

	private void InsertArcadeRecord(int rank, int score, int date) {
		int[] scores = arcadeRecordRef;
		int[] dates = arcadeRecordDateRef;

		// Shifts entries from rank to index 18 down by one, which drops the old entry at index 19.
		// The record and date arrays move together so each date stays with its score.
		for (int i = 18; i >= rank; --i) {
			scores[i + 1] = scores[i];
			dates[i + 1] = dates[i];
		}

		scores[rank] = score;
		dates[rank] = date;
	}

	#endregion
	
	#region DIFFICULTY: 難易度設定関数

	/// <summary>
	/// 指定の難易度がアンロックされているか確認します
	/// </summary>
	/// <param name="difficulty">難易度</param>
	/// <returns>
	/// TRUE：アンロックされている
	/// </returns>
	public bool DifficultyIsUnlocked(StageDifficulty difficulty) {
		// Unlike CheckAndFlagUnlock, this also rejects negative values before indexing.
		if ((int)difficulty < 0 || (int)StageDifficulty.Count <= (int)difficulty) {
			return false;
		}
		return difficultyUnlock[(int)difficulty];
	}
	
	#endregion
	#region VOLUME: 音量設定関数

	/// <summary>
	/// 音量設定を 1.0f - 0.0f の値に換算します
	/// </summary>
	/// <returns>音量値</returns>
	public float GetVolumeBgmRate() {
		// The setting runs from 0 to 10, so 10 gives 1.0 and 5 gives 0.5.
		return volumeBgm / 10.0f;
	}

	/// <summary>
	/// 音量設定を 1.0f - 0.0f の値に換算します
	/// </summary>
	/// <returns>音量値</returns>
	public float GetVolumeSeRate() {
		return volumeSe / 10.0f;
	}

	#endregion
	#region ACHIEVEMENT / UNLOCK / WALLPAPER: 隠し要素の解除条件

	/// <summary>
	/// 指定したアチーブメントのクリア条件を満たしているかどうかを判定します。
	/// また、アチーブメントにフラグを立てます。フラグは消えることはありません。
	/// </summary>
	/// <returns>
	/// TRUE: クリア条件を達成した。
	/// FALSE: クリア条件を達成していない。
	/// </returns>
	/// <param name="id">アチーブメント ID</param>
	public bool CheckAndFlagAchievement(int id) {
		// Returns true only on the first call that finds the condition met. Later calls return
		// false, and because a false result is written only over a false flag, a set flag is never
		// cleared.
		if (achievements[id]) {
			// 取得済みのアチーブメント
			return false;
		}
		else {
			// アチーブメント取得条件を満たしているか判定する
			bool achieved = CheckAchievement(id);
	
			if(achieved) DebugEx.Log(DebugFlags.Flags.Save, "Achieved #{0}", id);
			
			// アチーブメントの取得フラグを更新する
			achievements[id] = achieved;
			
			return achieved;
		}
	}
	
	/// <summary>
	/// 指定した難易度のアンロック条件を満たしているかどうかを判定し、フラグを立てます。
	/// フラグは消えることはありません。
	/// </summary>
	/// <returns>
	/// TRUE: アンロック条件を達成した。
	/// FALSE: アンロック条件を達成していない。
	/// </returns>
	/// <param name="difficulty">難易度 ID</param>
	public bool CheckAndFlagUnlock(StageDifficulty difficulty) {
		// Only the upper bound is checked here, so callers must pass a non-negative difficulty.
		if ((int)difficulty >= (int)StageDifficulty.Count) {
			return false;
		}

		if (difficultyUnlock[(int)difficulty]) {
			// 解除済み
			return false;
		} else {
			bool unlocked = CheckUnlock(difficulty);
			
			if(unlocked) DebugEx.Log(DebugFlags.Flags.Save, "Unlocked #{0}", difficulty);
			
			// Written only while the flag is still false, so an unlocked difficulty stays
			// unlocked.
			difficultyUnlock[(int)difficulty] = unlocked;
			
			return unlocked;
		}
	}
	
	/// <summary>
	/// アチーブメントの取得状況を確認
	/// </summary>
	/// <param name="id">アチーブメント ID</param>
	public bool CheckAchievement(int id) {
		switch (id) {
		case 1:
			// Each case compares one extraIntData counter against a fixed threshold. Counters are
			// updated elsewhere through AddExtraData and the flag setters below.
			return (extraIntData[(int)ExtraDataItem.PlayCountInArcadeMode] >= 1);
		case 2:
			return (extraIntData[(int)ExtraDataItem.BestRecordInArcadeNormal] >= 1000);
		case 3:
			return (extraIntData[(int)ExtraDataItem.BestRecordInArcadeNormal] >= 3000);
		case 4:
			return (extraIntData[(int)ExtraDataItem.BestRecordInArcadeNormal] >= 5000);
		case 5:
			return (extraIntData[(int)ExtraDataItem.BestRecordInArcadeHard] >= 2000);
		case 6:
			return (extraIntData[(int)ExtraDataItem.BestRecordInArcadeHard] >= 4000);
		case 7:
			return (extraIntData[(int)ExtraDataItem.BestRecordInArcadeHard] >= 6000);
		case 8:
			return (extraIntData[(int)ExtraDataItem.BestRecordInArcadeVeryHard] >= 2000);
		case 9:
			return (extraIntData[(int)ExtraDataItem.BestRecordInArcadeVeryHard] >= 5000);
		case 10:
			return (extraIntData[(int)ExtraDataItem.BestRecordInArcadeVeryHard] >= 10000);
		case 11:	// 隠しヒーロー
			return (extraIntData[(int)ExtraDataItem.TotalGhoulBeats] >= 50);
		case 12:	// 壁紙コレクター
			// Any one of the four wallpapers is enough. In the trial state, CheckWallPaperUnlock
			// always returns false, so this achievement cannot be met there.
			for (int i = 0; i < 4; ++i) {
				if (CheckWallPaperUnlock(i)) {
					return true;
				}
			}
			return false;
		case 13:	// ソーシャル好き
			return (extraIntData[(int)ExtraDataItem.IsSNSPosted] >= 1);
		default:
			return false;
		}
	}

	/// <summary>
	/// 指定した難易度が解除されているか確認します
	/// </summary>
	/// <param name="difficulty">難易度 ID</param>
	/// <returns>
	/// TRUE: 解除されている。
	/// FALSE: 解除されていない。
	/// </returns>
	public bool CheckUnlock(StageDifficulty difficulty) {
		switch (difficulty) {
		case StageDifficulty.Normal:
			return true;

		case StageDifficulty.Hard:
			// Hard needs a best Normal arcade score of 3000, and Very Hard needs a best Hard score
			// of 5000.
			return extraIntData[(int)ExtraDataItem.BestRecordInArcadeNormal] >= 3000;
		
		case StageDifficulty.VeryHard:
			return extraIntData[(int)ExtraDataItem.BestRecordInArcadeHard] >= 5000;

		default:
			return false;
		}
	}

	/// <summary>
	/// 指定した壁紙が解除されているか確認します
	/// </summary>
	/// <param name="id">壁紙 ID</param>
	/// <returns>
	/// TRUE: 解除されている。
	/// FALSE: 解除されていない。
	/// </returns>
	public bool CheckWallPaperUnlock(int id) {
		// The trial check comes before the id switch, so in the trial state every wallpaper reads
		// as locked whatever the records show.
		if (IsTrialVersion()) {
			return false; // 体験版では常に解除されていないことにする
		}
		
		switch ((AppConst.WallPaper)id) {
		case AppConst.WallPaper.Forest:		// 森の迷宮
			return (extraIntData[(int)ExtraDataItem.BestRecordInArcadeNormal] >= 3000);
		case AppConst.WallPaper.Desert:		// 砂漠の蜃気楼
			return (extraIntData[(int)ExtraDataItem.BestRecordInArcadeHard] >= 3000);
		case AppConst.WallPaper.Ocean:		// 深海のさかな
			return (extraIntData[(int)ExtraDataItem.BestRecordInArcadeVeryHard] >= 3000);
		case AppConst.WallPaper.Luminous:	// 光のその先へ
			return (extraIntData[(int)ExtraDataItem.TotalMileage] >= 300000);
		default:
			return false; // 想定外ＩＤに対しては常に解除されていないことにする
		}
	}

	#endregion
	#region PLAY STATUS: プレイ状況の記録

	/// <summary>
	/// ゲーム開始時に最初に呼ぶ、ステージプレイ時の情報を記録する変数を
	/// リセットする関数
	/// </summary>
	public void ClearStageData() {
		stageDamageCount = 0;
		stageTransformCount = 0;
		stageJumpCount = 0;
		stageGameOverCount = 0;
		stagePerfectLength = 0;
		stageRunLength = 0;
		stageBeatGhouls = 0;
		// Only the per-stage counters are reset. Stage world, area, name and difficulty keep their
		// values.
		stageFinishStyle = GamePlayer.Style.Flame;
	}

	/// <summary>
	/// 指定した行と列の場所に計算結果を足し込みます
	/// </summary>
	/// <param name="item">行 ID</param>
	/// <param name="addition">値</param>
	public void AddExtraData(ExtraDataItem item, int addition) {
		// No clamping is applied, so each caller keeps its counter within range. AddGhoulBeats
		// clamps its own.
		extraIntData[(int)item] += addition;
		
		DebugEx.Log(DebugFlags.Flags.Default, 
		            "extra data [{0}] addtion={1} : value={2}", 
		            item, 
		            addition, 
		            extraIntData[(int)item]);
	}

	/// <summary>
	/// 最新のプレイ日時と前回のプレイ日時の差を返します
	/// </summary>
	public System.TimeSpan TimeSpanOfPlayTime() {
		// Slot 0 holds the latest play and slot 1 the one before. Called after
		// UpdateMostRecentryPlayTime, this gives the gap between the current play and the previous
		// one.
		System.DateTime nowtime = SecondToDateTime(extraIntData[(int)ExtraDataItem.MostRecentryPlayTime0]);
		System.DateTime lasttime = SecondToDateTime(extraIntData[(int)ExtraDataItem.MostRecentryPlayTime1]);
		return nowtime - lasttime;
	}

	/// <summary>
	/// 最後にプレイした日時を更新し、
	/// あわせて以下の「ゲームをプレイした回数」を数え上げます
	///	
	///  - 朝（AM４時～AM９時）
	///  - 夜（PM６時～AM１時）
	///  - 前日からの連続プレイ
	///  - 同じ日のプレイ
	/// 
	/// </summary>
	public void UpdateMostRecentryPlayTime() {
		System.DateTime now = System.DateTime.Now;
		int nowInSecond = DateTimeToSecond(now);
		
		System.DateTime lasttime;

		// Moves the old latest time into the previous slot before writing now. On a first play,
		// slot 0 is 0, so the previous time reads as 2010-01-01 and counts as a day change.
		extraIntData[(int)ExtraDataItem.MostRecentryPlayTime1] = extraIntData[(int)ExtraDataItem.MostRecentryPlayTime0];
		extraIntData[(int)ExtraDataItem.MostRecentryPlayTime0] = nowInSecond;

		lasttime = SecondToDateTime(extraIntData[(int)ExtraDataItem.MostRecentryPlayTime1]);

		// 現在の時間と最後にプレイした日にちが１日以上経過していたとき
		DebugEx.Log(DebugFlags.Flags.Save, "now date:{0}", now.Date);
		DebugEx.Log(DebugFlags.Flags.Save, "last date:{0}", lasttime.Date);
		
		// A day change counts a morning or night play by the current hour only; a play on the
		// next calendar day also counts a daily visit.
		if (now.Date != lasttime.Date) {
			// For example, a last play at 23:30 and a play now at 06:00 the next day counts one
			// morning play and one daily visit, and resets the same-day count to 1.
			if (DateTimeIsMorning(now)) {
				AddExtraData(ExtraDataItem.PlayCountInMorning, 1);
			} else if (DateTimeIsNight(now)) {
				AddExtraData(ExtraDataItem.PlayCountAtNight, 1);
			}
			
			// A Day Visit
			if((now.Date - lasttime.Date).Days == 1) {
				AddExtraData(ExtraDataItem.PlayCountInDaily, 1);
			}
			
			// Missing Days を再設定する
			extraIntData[(int)ExtraDataItem.PlayCountInDay] = 1;
		}
		else {
			// 日付けは跨いでいないが、時間帯が跨いでいた
			if (DateTimeIsMorning(now) && !DateTimeIsMorning(lasttime)) {
				// A morning or night play is counted only when entering that window from outside
				// it. A last play at 00:30 and a play now at 19:00 on the same date are both
				// night, so nothing is added and only the same-day count grows.
				AddExtraData(ExtraDataItem.PlayCountInMorning, 1);
			}
			else if (DateTimeIsNight(now) && !DateTimeIsNight(lasttime)) {
				AddExtraData(ExtraDataItem.PlayCountAtNight, 1);
			}
			
			AddExtraData(ExtraDataItem.PlayCountInDay, 1);
		}
		
		DebugEx.Log(DebugFlags.Flags.Save, "Update Play Time : {0} int-{1}", System.DateTime.Now, nowInSecond);
	}

	private bool DateTimeIsMorning(System.DateTime datetime) {
		// The morning window is 04:00 to 08:59.
		return (4 <= datetime.Hour) && (datetime.Hour < 9);
	}

	private bool DateTimeIsNight(System.DateTime datetime) {
		// The night window wraps past midnight and runs from 18:00 to 00:59.
		return (18 <= datetime.Hour) || (datetime.Hour < 1);
	}
	
	///---

	/// <summary>
	/// 指定した日時を秒に変換します。
	/// </summary>
	/// <returns>引数で指定した日時と 2010 年 1 月 1 日の時間差</returns>
	/// <param name="datetime">日時</param>
	public static int DateTimeToSecond(System.DateTime datetime) {
		long epoch = new System.DateTime(2010, 1, 1).Ticks;
		// A tick is 100 ns, so dividing by 10,000,000 gives whole seconds, with any remainder
		// dropped. Times before 2010 are clamped to 0.
		return Mathf.Max((int)((datetime.Ticks - epoch) / 10000000), 0);
	}
	
	/// <summary>
	/// 秒を日時に変換します
	/// </summary>
	/// <returns>2010年1月1日に引数で指定した秒を加えた日時</returns>
	/// <param name="sec">秒</param>
	public static System.DateTime SecondToDateTime(int sec) {
		long epoch = new System.DateTime(2010, 1, 1).Ticks;
		// The L suffix makes the multiply run in long, so large second counts do not overflow
		// before the epoch is added.
		return new System.DateTime(sec * 10000000L + epoch);
	}

	#endregion
	#region TRIAL VERSION: 体験版関連情報をまとめた関数

	/// <summary>
	/// 体験版か完成版か
	/// </summary>
	/// <returns>
	/// TRUE: 体験版、FALSE: 完成版
	/// </returns>
	public bool IsTrialVersion() {
		// The trial state needs the build flag on and the full-version entry still 0. Setting that
		// entry to any nonzero value ends it.
		return AppConst.trialVersionEnabled && extraIntData[(int)ExtraDataItem.FullVersionUnlocked] == 0;
	}

	/// <summary>
	/// 現在の体験版の設定を元に、広告の収益アクセスコードを返す。
	/// </summary>
	/// <returns>広告の収益アクセスコードを示す文字列。</returns>
	public string GetAdStoreAccessCode() {
		// Chooses among four codes by trial state and the ad test preference.
		if (IsTrialVersion()) {
			return DebugPrefs.enableAdstoreTest ? "YOUR_ADSTORE_TRIAL_TEST_CODE"
				: "YOUR_ADSTORE_TRIAL_CODE";
		} else {
			return DebugPrefs.enableAdstoreTest ? "YOUR_ADSTORE_FULL_TEST_CODE"
				: "YOUR_ADSTORE_FULL_CODE";
		}
	}

	/// <summary>
	/// 現在の体験版の設定を元に、URLスキームを返す。
	/// </summary>
	/// <returns>URLスキームを示す文字列。</returns>
	public string GetUrlScheme() {
		return IsTrialVersion() ? "wizardcharisolite:" : "wizardchariso:";
	}

	#endregion

	#region ARCADE RECORD: ゲーム難易度に依存するアーケード記録を取得する関数

	/// <summary>
	/// 指定した難易度に応じたアーケードスコア配列の参照を取得します
	/// </summary>
	/// <param name="difficulty">難易度</param>
	/// <returns>スコア配列の参照</returns>
	public int[] getArcadeRecordRef(StageDifficulty difficulty) {
		if ((int)difficulty < 0 || (int)StageDifficulty.Count <= (int)difficulty) {
			return new int[0];
		}

		// The order must follow the StageDifficulty values Normal, Hard, VeryHard, because the
		// difficulty is used directly as the index.
		int[][] refs = new int[][] {
			arcadeRecordNormal,
			arcadeRecordHard,
			arcadeRecordVeryHard
		};
		
		// The stored array itself is returned, so writes through it change the saved records. The
		// empty array for an invalid difficulty is a new array, and writes to it are lost.
		return refs[(int)difficulty];
	}
	
	/// <summary>
	/// 指定した難易度に応じた日付配列の参照を取得します
	/// </summary>
	/// <param name="difficulty">難易度</param>
	/// <returns>日付配列の参照</returns>
	public int[] getArcadeRecordDateRef(StageDifficulty difficulty) {
		if ((int)difficulty < 0 || (int)StageDifficulty.Count <= (int)difficulty) {
			return new int[0];
		}

		int[][] refs = new int[][] {
			arcadeRecordDateNormal,
			arcadeRecordDateHard,
			arcadeRecordDateVeryHard
		};
		
		return refs[(int)difficulty];
	}

	#endregion
	#region ARCADE RECORD (property)

	/// <summary>
	/// いま現在の設定に応じたアーケードスコア配列の参照
	/// </summary>
	private int[] arcadeRecordRef {
		get {
			// stageDifficultyを確認している。
			// 違う判定基準(引数)を与えたい場合は、getArcadeRecordRef()を使うことで判定ができる。
			if ((int)stageDifficulty < 0 || (int)StageDifficulty.Count <= (int)stageDifficulty) {
				return new int[0];
			}

			int[][] refs = new int[][] {
				arcadeRecordNormal,
				arcadeRecordHard,
				arcadeRecordVeryHard
			};
			
			return refs[(int)stageDifficulty];
		}
	}
	
	/// <summary>
	/// いま現在の設定に応じた日付配列の参照
	/// </summary>
	private int[] arcadeRecordDateRef {
		get {
			// stageDifficultyを確認している。
			// 違う判定基準(引数)を与えたい場合は、getArcadeRecordDateRef()を使うことで判定ができる。
			if ((int)stageDifficulty < 0 || (int)StageDifficulty.Count <= (int)stageDifficulty) {
				return new int[0];
			}

			int[][] refs = new int[][] {
				arcadeRecordDateNormal,
				arcadeRecordDateHard,
				arcadeRecordDateVeryHard
			};
			
			return refs[(int)stageDifficulty];
		}
	}
	#endregion

	#region UID: ランキングUID

	/// <summary>
	/// データベースに保存するプレイヤーのUIDを決定する。
	/// もしUIDをまだ得ていないとき、ランキングサーバからUIDを取得する。
	/// </summary>
	void SetRankingUID() {
		// With no UID yet, the request is asynchronous. The UID is set in memory by the callback
		// and reaches the file only on a later Save.
		if (rankingUid.Equals(string.Empty)) {
			NetRankingManager.GetID(rankingUidGetDelegate);
		} else {
			NetRankingManager.SetID(rankingUid);			
			DebugEx.Log(DebugFlags.Flags.Save, "{0}", "Set Ranking UID -> " + rankingUid);
		}
	}

	/// <summary>
	/// ランキングサーバからランキングUIDを受け取った時のデリゲート。
	/// 引数 res には成功時または失敗時のレスポンスが含まれます。
	///   result == ResponseResult.Success → res.response にはUIDが含まれています。
	///   result == ResponseResult.Failure → response にはエラーメッセージが含まれています。
	/// </summary>
	/// <param name="res">
	/// A <see cref="NetRankingManager.RankingResponse"/>
	/// </param>
	private void rankingUidGetDelegate(NetRankingManager.RankingResponse res) {
		// res に null が入ってくるということは
		// すでに共通トラップ側でエラー処理が実行された結果なので終了。
		if (res == null) {
			return;
		}

		// On failure rankingUid stays empty, so the next Load requests it again.
		if (res.result == NetRankingManager.RankingResponse.Result.Success) {
			// ランキングUIDを保存
			rankingUid = res.response;

			DebugEx.Log(DebugFlags.Flags.Save, "{0}", "Get Ranking UID -> " + rankingUid);
		}
	}

	#endregion
	
	#region TUTORIAL: チュートリアル関連情報をまとめた関数

	/// <summary>
	/// チュートリアルの通過状況を更新します
	/// </summary>
	/// <param name="id">チュートリアル ID</param>
	/// <returns>
	/// <br/>TRUE: 既に通過していた
	/// <br/>FALSE: 初めて通過した
	/// </returns>
	public bool CheckAndFlagTutorialPassed(int id) {
		// Returns false exactly once per id, on the first pass, which marks it. Every later call
		// returns true.
		if (tutorialPassed[id]) {
			return true;
		}
		
		DebugEx.Log(DebugFlags.Flags.Save, "Tutorial #{0}", id);
		tutorialPassed[id] = true;
		return false;
	}

	#endregion

	#region ACHIEVEMENT: 達成条件を満たすとき行われるべき演算

	/// <summary>
	/// グール兵を倒した累計を上限内に収める
	/// </summary>
	public void AddGhoulBeats() {
		// Adds one beat and keeps the stored total within 0 to 99999.
		extraIntData[(int)ExtraDataItem.TotalGhoulBeats] = Mathf.Clamp(extraIntData[(int)ExtraDataItem.TotalGhoulBeats] + 1, 0, 99999);
	}
	
	/// <summary>
	/// 壁紙が出現した場合のフラグを記録する
	/// </summary>
	/// <param name="tf">出現</param>
	public void SetWallPaperObtainedFlag(bool tf) {
		// Stored as 0 or 1 in the shared table, so it is saved with the other extra data.
		extraIntData[(int)ExtraDataItem.IsWallPaperObtained] = tf ? 1 : 0;
	}
	
	/// <summary>
	/// SNS に投稿した場合のフラグを記録する
	/// </summary>
	/// <param name="tf">投稿</param>
	public void SetSNSPostedFlag(bool tf) {
		extraIntData[(int)ExtraDataItem.IsSNSPosted] = tf ? 1 : 0;
	}

	#endregion
	
	/// <summary>
	/// for the singleton.
	/// </summary>
	public static SaveData main {
		get {
			// Null until an instance has run Awake.
			return _main;
		}
	}
}

#endregion
