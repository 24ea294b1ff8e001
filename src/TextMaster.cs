using UnityEngine;
using System.IO;
using System.Collections.Generic;

#region TextMaster

/// <summary>
/// テキストデータを保持、管理するクラス。
/// アプリケーション上で使われる全ての文章を保持する。
/// 起動時に、バイナリデータからテキストをロードして、
/// Dictionaryにキーと値で保持している
/// </summary>
public class TextMaster
{
	/// <summary>
	/// テキストID → 本文 の辞書
	/// </summary>
	private Dictionary<int, string> _texts;

	/// <summary>
	/// Constructs a new instance.
	/// </summary>
	private TextMaster()
	{
		// Holds text ID to text; loaded once at startup and read through the static getters.
		_texts = new Dictionary<int, string>();
	}
			
	/// <summary>
	/// The instance of this class.
	/// </summary>
	private static TextMaster _instance = null;
	
	/// <summary>
	/// テキストマスターテーブルをアセットから更新する
	/// </summary>
	/// <param name="path">
	/// A <see cref="System.String"/>
	/// </param>
	public void Load(string path) {
		TextAsset asset = Resources.Load(path) as TextAsset;
		if(asset == null) {
			Debug.Log("text table cannot be loaded. : " + path);
			return;
		}
		Load(asset);
	}
	
	/// <summary>
	/// テキストマスターテーブルをアセットから更新する
	/// </summary>
	/// <param name="asset">
	/// A <see cref="TextAsset"/>
	/// </param>
	public void Load(TextAsset asset) {
		// データの終端、または同名のキーが現れた時点で読み込みを終了する。
		using(Stream stream = new MemoryStream(asset.bytes)) {
			using(BinaryReader reader = new BinaryReader(stream)) {
				// Records after the leading byte are a 16-bit ID followed by a length-prefixed
				// string.
				reader.ReadByte(); // データは今のところ未使用	
				
				try {
					// Ends at end of data or when Dictionary.Add throws on a repeated ID, keeping
					// entries read before it.
					while (true) {
						int id = reader.ReadInt16();
						string text = reader.ReadString();
						// Key = id. Value = text.
						_instance._texts.Add(id, text);
					}
				}
				catch(System.Exception) {
					
				}
			}
		}
	}

	/// <summary>
	/// 指定したテキストIDで検索して、本文(string)を返却。
	/// </summary>
	/// <param name="id">
	/// A <see cref="System.Int32"/>
	/// </param>
	public static string GetText(int id) {
		if(_instance == null) {
			// Returns null before any instance exists, but an empty string for an unknown ID.
			return null;
		}
		
		string text = null;
		if(_instance._texts.TryGetValue(id, out text)) {
			return text;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// 指定したテキストIDの本文を、引数で書式化して返却。
	/// </summary>
	/// <returns>
	/// The text format.
	/// </returns>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	/// <param name='args'>
	/// Arguments.
	/// </param>
	public static string GetTextFormat(int id, params object[] args) {
		if(_instance == null) {
			return null;
		}
		
		string text = null;
		if(_instance._texts.TryGetValue(id, out text)) {
			// string.Format throws if the text has placeholders beyond the arguments given.
			return string.Format(text, args);
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static TextMaster instance {
		get {
			if(_instance == null) {
				_instance = new TextMaster();
			}
			return _instance;
		}
	}
	
}
#endregion
