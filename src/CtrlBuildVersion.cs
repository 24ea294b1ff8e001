/*
 * Shows the serialized build version, prefixed with "ver.", on the SpriteText of the same object
 * once in Start, so later changes to buildVersion leave the shown text unchanged.
 */
using UnityEngine;
using System;

public class CtrlBuildVersion : MonoBehaviour
{
    [SerializeField]
    private string _buildVersion = "Build Version"; // ビルドバージョン

    private SpriteText _spriteText; // 表示テキスト


    /// <summary>
    /// ビルドバーションプロパティ
    /// </summary>
    public string buildVersion {
        get { return _buildVersion; }
        set { _buildVersion = value; }
    }

    // Use this for initialization
    void Start ()
    {
        _spriteText = GetComponent<SpriteText>();
        _spriteText.Text = "ver." + _buildVersion;
	}
}
