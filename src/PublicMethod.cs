using System;

/// <summary>
/// 共通メソッド（StringBuild は MyStringBuild のもの）
/// </summary>
public class PublicMethod : MyStringBuild {

    /// <summary>
    /// URL 用にエスケープします。
    /// </summary>
    /// <param name="_text">エスケープしたい文字列</param>
    /// <returns>エスケープした文字列</returns>
    public static string MyEscapeURL(string _text)
    {
        return Uri.EscapeDataString(_text);
    }

}
