using UnityEngine;

/// <summary>
/// シーン上の T を Instance で取得する
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// 未取得・破棄済み（シーン切替後）なら探し直す
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
}
