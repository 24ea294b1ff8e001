/*
 * Loads effect prefabs from the Effects folder of Resources when they are first needed,
 * instantiates them and returns the requested effect component of the new copy. Glitter, explosion
 * and text prefabs are stored back into their fields through the ref argument, so later calls skip
 * the load. Each Create method returns null when its prefab cannot be loaded, and every caller
 * must expect that.
 */
using UnityEngine;
using System;


/// <summary>
/// エフェクト生成ファクトリー
/// </summary>
public class EffectFactory
{
    /// <summary>
    /// Placed in front of every prefab name passed to Resources.Load.
    /// </summary>
    private const string _prefabPath = "Effects/"; // プレハブの検索パス


    private GameObject _prefabGlitter;         // Glitter用プレハブ
    private GameObject _prefabExplosion;       // Explosion用プレハブ

    private GameObject _prefabSquareFlame;     // Square用プレハブ
    private GameObject _prefabSquareWater;     // Square用プレハブ
    private GameObject _prefabSquareHurricane; // Square用プレハブ
    private GameObject _prefabSquareLand;      // Square用プレハブ

    private GameObject _prefabText;            // テキスト用プレハブ


    /// <summary>
    /// キラキラエフェクト生成
    /// </summary>
    /// <returns></returns>
    public EffGlitter CreateGlitter()
    {
        // プレハブのロード
        // プレハブが存在しなかった場合
        if( LoadPrefab(ref _prefabGlitter, "effGlitter" ) == false ){
            return null;
        }

        DebugEx.Log(2, "{0}", "return:" + _prefabGlitter);
        // GetComponent returns null if the instantiated prefab has no EffGlitter, so the new copy
        // exists even when the result is null.
        return (UnityEngine.Object.Instantiate(_prefabGlitter) as GameObject).GetComponent<EffGlitter>();
    }

    /// <summary>
    /// 爆発エフェクト生成
    /// </summary>
    /// <returns>エフェクトオーブジェクト</returns>
    public EffExplosion CreateExplosion()
    {
        // プレハブのロード
        // プレハブが存在しなかった場合
        if( LoadPrefab(ref _prefabExplosion, "effExplosion" ) == false ){
            return null;
        }

        DebugEx.Log(2, "{0}", "return:" + _prefabExplosion);
        return (UnityEngine.Object.Instantiate(_prefabExplosion) as GameObject).GetComponent<EffExplosion>();
    }

    /// <summary>
    /// スクエアエフェクト生成
    /// </summary>
    /// <returns></returns>
    public EffSquare CreateSquare(GamePlayer.Style style)
    {
        // プレハブのロード
        string prefabName = "effSquare";
        GameObject target;
        // The style picks the prefab name suffix, and any unlisted style falls back to Flame.
        // Example: Water loads "Effects/effSquare2_Water".
        switch (style) {
            case GamePlayer.Style.Flame:
                prefabName += "1_Flame";
                target = _prefabSquareFlame;
                break;
            case GamePlayer.Style.Water:
                prefabName += "2_Water";
                target = _prefabSquareWater;
                break;
            case GamePlayer.Style.Hurricane:
                prefabName += "3_Hurricane";
                target = _prefabSquareHurricane;
                break;
            case GamePlayer.Style.Land:
                prefabName += "4_Land";
                target = _prefabSquareLand;
                break;
            default:
                prefabName += "1_Flame";
                target = _prefabSquareFlame;
                break;
        }

        // プレハブが存在しなかった場合
        if( LoadPrefab(ref target, prefabName ) == false ){
            return null;
        }

        DebugEx.Log(2, "{0}", "return:" + target);
        return (UnityEngine.Object.Instantiate(target) as GameObject).GetComponent<EffSquare>();
    }

    /// <summary>
    /// テキストエフェクト生成
    /// </summary>
    /// <returns></returns>
    public EffText CreateText()
    {
        // プレハブのロード
        // プレハブが存在しなかった場合
        if( LoadPrefab(ref _prefabText, "effText" ) == false ){
            return null;
        }

        DebugEx.Log(2, "{0}", "return:" + _prefabText);
        return (UnityEngine.Object.Instantiate(_prefabText) as GameObject).GetComponent<EffText>();
    }



    /// <summary>
    /// プレハブのLoad処理
    /// </summary>
    /// <param name="prefab">プレハブを格納している変数</param>
    /// <param name="name">プレハブの名前</param>
    /// <returns></returns>
    private bool LoadPrefab(ref GameObject prefab, string name)
    {
        // Loads only when the slot is empty. A failed load leaves the slot null, so the next call
        // tries again.
        if( prefab == null ){
            // プレハブ読込
            prefab = Resources.Load(_prefabPath + name, typeof( GameObject )) as GameObject;
        }


        if( prefab != null ){
            DebugEx.Log(2, "{0}", prefab.name);
        }
        // True means the slot now holds a prefab, either from an earlier call or from this load.
        return (prefab != null);
    }
}
