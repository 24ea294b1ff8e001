using UnityEngine;

/// <summary>
/// Mathf 拡張
/// </summary>
public static class MathEx
{
    /// <summary>
    /// floatを指定単位で切り上げ
    /// </summary>
    public static float Ceil(float value, float step)
    {
        // Rounds up to a multiple of step, e.g. value 7.2, step 0.5 gives 7.5; step must be
        // nonzero.
        return Mathf.Ceil(value / step) * step;
    }

    /// <summary>
    /// floatを指定単位で切り捨て
    /// </summary>
    public static float Floor(float value, float step)
    {
        return Mathf.Floor(value / step) * step;
    }

    /// <summary>
    /// a を b で余剰する
    /// </summary>
    public static int Mod(int a, int b)
    {
        // The result takes the sign of b, so Mod(-1, 4) is 3 rather than the -1 that % gives.
        return a - Mathf.FloorToInt((float)a / b) * b;
    }

    /// <summary>
    /// a を b で余剰する
    /// </summary>
    public static float Mod(float a, float b)
    {
        // Same floored remainder for floats, e.g. Mod(-0.5f, 2f) is 1.5f.
        return a - Mathf.FloorToInt(a / b) * b;
    }

    /// <summary>
    /// a を b で除算し、除算結果を返す
    /// 小数点の余剰部をremainderに出力
    /// </summary>
    public static int DivRem(float a, float b, out float remainder)
    {
        float div = a / b;
        // Flooring makes negative quotients round toward minus infinity, e.g. a -5, b 2 returns -3
        // with remainder 1.
        int intDiv = Mathf.FloorToInt(div);
        remainder = b * (div - intDiv);
        return intDiv;
    }

    /// <summary>
    /// 指定パラメータを大きい場合、指定値を代入する
    /// </summary>
    public static void SetIfGreaterThan<T>(ref T dst, T value) where T : System.IComparable<T>
    {
        // Keeps the larger of the two, so dst only ever grows.
        if (dst.CompareTo(value) < 0)
        {
            dst = value;
        }
    }

    /// <summary>
    /// 指定パラメータが小さい場合、指定値を代入する
    /// </summary>
    public static void SetIfLessThan<T>(ref T dst, T value) where T : System.IComparable<T>
    {
        // Keeps the smaller of the two, so dst only ever shrinks.
        if (dst.CompareTo(value) > 0)
        {
            dst = value;
        }
    }
}
