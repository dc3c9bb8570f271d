/*
 * Keeps named ints in one static dictionary shared by all callers; a key never set returns the
 * caller's default.
 */
using System.Collections.Generic;

/// <summary>
/// 起動中だけ保持する値（保存はしない）
/// </summary>
public static class Session
{
	private static Dictionary<string, int> intValues = new Dictionary<string, int>();

	public static int GetInt(string _key, int _default)
	{
		int value;
		if (intValues.TryGetValue(_key, out value))
		{
			return value;
		}
		return _default;
	}

	public static void SetInt(string _key, int _value)
	{
		intValues[_key] = _value;
	}
}
