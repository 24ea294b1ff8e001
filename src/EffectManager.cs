/*
 * Keeps one pool per effect type and hands effects out through static methods that all go through
 * the first EffectManager to wake. Each Get method returns the first pooled instance whose
 * GameObject is inactive. If there is none, it has the factory create one and adds it to the pool.
 * An effect becomes reusable only once it deactivates itself. The Get methods need an
 * EffectManager to have run Awake first.
 */
using UnityEngine;
using System.Collections;

public class EffectManager : MonoBehaviour
{
    public enum EffectType
    {
        Null = 0,
        Glitter,
        Explosion,
    }

    /// <summary>エフェクトファクトリー</summary>
    private EffectFactory _factory = new EffectFactory();

    /// <summary>エフェクトリスト（爆発）</summary>
    private ArrayList _listExplosion = new ArrayList();

    /// <summary>エフェクトリスト（キラキラ）</summary>
    private ArrayList _listGlitter = new ArrayList();

    /// <summary>エフェクトリスト（テキスト）</summary>
    private ArrayList _listText = new ArrayList();


    // インスタンス
    private static EffectManager _main = null;

    /// <summary>
    /// ファクトリープロパティ
    /// </summary>
    private static EffectFactory factory {
        get {
            return main._factory;
        }
    }


    /// <summary>
    /// 爆発エフェクトを一つ取得
    /// </summary>
    /// <returns>エフェクトクラス</returns>
    public static EffExplosion GetExplosion()
    {
        EffExplosion eff = null;
        ArrayList list = main._listExplosion;

        //リストの中に使われていないエフェクトがあるかチェック
        for (int i = 0; i < list.Count; i++) {
            // The scan stops at the first inactive entry. With three pooled explosions where only
            // the second is inactive, the second is returned.
            if ( (list[i] as EffExplosion).isActive == true) continue;
            eff = list[i] as EffExplosion;
            break;
        }

        // リストの中に使われていないエフェクトがなかった場合
        if (eff == null) {
            //エフェクトを作り、リストに追加
            eff = factory.CreateExplosion();
            // The new instance joins the pool at once, so later calls treat it as busy while it
            // stays active.
            list.Add(eff);
        }

        return eff;
    }
    public static EffGlitter GetGlitter()
    {
        EffGlitter eff = null;
        ArrayList list = main._listGlitter;

        // リストの中に使われていないエフェクトがあるかチェック
        for (int i = 0; i < list.Count; i++) {
            if ( (list[i] as EffGlitter).isActive == true) continue;
            eff = list[i] as EffGlitter;
            break;
        }

        // リストの中に使われていないエフェクトがなかった場合
        if (eff == null) {
            // エフェクトを作り、リストに追加
            eff = factory.CreateGlitter();
            list.Add(eff);
        }

        Debug.Log("present effect -> glitter:" + eff.isActive);
        return eff;
    }

    public static EffText GetText()
    {
        EffText eff = null;
        ArrayList list = main._listText;

        // リストの中に使われていないエフェクトがあるかチェック
        for (int i = 0; i < list.Count; i++) {
            if ( (list[i] as EffText).isActive == true) continue;
            eff = list[i] as EffText;
            break;
        }

        // リストの中に使われていないエフェクトがなかった場合
        if (eff == null) {
            // エフェクトを作り、リストに追加
            eff = factory.CreateText();
            list.Add(eff);
        }

        return eff;
    }

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // Only the first instance to wake becomes main. Later instances keep their own pools, but
        // the static methods never reach them.
        if (_main == null) _main = this;
    }

    /// <summary>
    /// メインインスタンス
    /// </summary>
    private static EffectManager main {
        get { return _main; }
    }
}
