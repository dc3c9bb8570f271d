using UnityEngine;

/// <summary>
/// NGUI 用の補助
/// </summary>
public static class NGUIExtention
{
	// 拡張メソッドにすると MyExtention.SetActive と衝突するので通常の static
	public static void SetActive(Component _com, bool _active)
	{
		_com.gameObject.SetActive(_active);
	}
}
