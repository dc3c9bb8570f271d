/*
 * Static helpers for scene queries and transform motion. One coroutine switches a Transform's
 * collider off for a while, and two methods check the loaded scene's name. The Move_Y coroutines
 * glide a sprite's local y to an absolute value over time, while X_Move and Y_Move shift a local
 * position by an offset at once. The coroutines only act when run through a MonoBehaviour's
 * StartCoroutine; the instant moves change the transform straight away.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// アクション系統
/// </summary>
public static class MyAction
{

	/// <summary>
	///　コライダーのＯＮＯＦＦ
	/// </summary>
	/// <param name="_hit"></param>
	/// <param name="_time"></param>
	/// <returns></returns>
	public static IEnumerator OneTimeColliderOff(Transform _hit, float _time = 1f)
	{
		// The collider stays disabled for _time seconds of scaled time (WaitForSeconds) and is
		// re-enabled afterwards; if the coroutine is stopped during the wait, it stays off.
		_hit.collider.enabled = false;
		yield return new WaitForSeconds(_time);
		_hit.collider.enabled = true;
	}

	/// <summary>
	/// 現在のシーン名を取得
	/// </summary>
	/// <returns></returns>
	public static string GetSceneName()
	{
		return Application.loadedLevelName;
	}

	/// <summary>
	/// シーンがステージかを検討
	/// </summary>
	/// <returns></returns>
	public static bool isInStage()
	{
		// A scene counts as a stage when its name starts with "st", so "st1" gives true and
		// "Title" false; Substring throws ArgumentOutOfRangeException for a name shorter than two
		// characters.
		if (GetSceneName().Substring(0, 2) == "st") { return true; }
		return false;
	}

	#region Y_Moveエフェクト
	//通過描き用
	public static IEnumerator Move_Y(UISprite _sprite, float _time, float _moveValue, Action cb = null)
	{
		float pos = 0;
		float addTime = 0f;
		Vector3 orignPos = _sprite.transform.localPosition;

		float startPos = _sprite.transform.localPosition.y;

		// In every Move_Y overload _moveValue is an absolute target y, not an offset: with start y
		// 10, target 50 and _time 1, half a second in gives Lerp(10, 50, 0.5) = 30. Lerp clamps t
		// to 1, so with _time 0 the first pass divides by zero, t becomes infinity, clamps to 1,
		// and the sprite jumps to the target.
		while (addTime <= _time)
		{
			addTime += Time.deltaTime;

			pos = Mathf.Lerp(startPos, _moveValue, addTime / _time);

			_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);

			yield return null;
		}
		// The loop exits only after addTime exceeds _time, so pos already holds the clamped
		// target; x and z come from the position captured at the start, so changes to them during
		// the move are overwritten.
		_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);

		if (cb != null) { cb(); }
	}

	public static IEnumerator Move_Y(UI2DSprite _sprite, float _time, float _moveValue, Action cb = null)
	{
		float pos = 0;
		float addTime = 0f;
		Vector3 orignPos = _sprite.transform.localPosition;

		float startPos = _sprite.transform.localPosition.y;

		while (addTime <= _time)
		{
			addTime += Time.deltaTime;

			pos = Mathf.Lerp(startPos, _moveValue, addTime / _time);

			_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);

			yield return null;
		}
		_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);

		if (cb != null) { cb(); }
	}

	public static IEnumerator Move_Y(SpriteRenderer _sprite, float _time, float _moveValue, Action cb = null)
	{
		float pos = 0;
		float addTime = 0f;
		Vector3 orignPos = _sprite.transform.localPosition;

		float startPos = _sprite.transform.localPosition.y;

		while (addTime <= _time)
		{
			addTime += Time.deltaTime;

			pos = Mathf.Lerp(startPos, _moveValue, addTime / _time);

			_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);

			yield return null;
		}
		_sprite.transform.localPosition = new Vector3(orignPos.x, pos, orignPos.z);
		if (cb != null) { cb(); }
	}
	/// <summary>
	/// X軸
	/// </summary>
	/// <param name="_object"></param>
	/// <param name="_value"></param>
	public static void X_Move(GameObject _object, float _value = 0f)
	{
		Vector3 orignPos = _object.transform.localPosition;
		// Adds _value to the local x immediately, in the parent's space; the default 0 leaves the
		// position unchanged.
		_object.transform.localPosition = new Vector3(orignPos.x + _value, orignPos.y, orignPos.z);
	}

	public static void X_Move(tk2dSprite _object, float _value = 0f)
	{
		Vector3 orignPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(orignPos.x + _value, orignPos.y, orignPos.z);
	}

	public static void X_Move(UISprite _object, float _value = 0f)
	{
		Vector3 orignPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(orignPos.x + _value, orignPos.y, orignPos.z);
	}


	//Y軸
	public static void Y_Move(GameObject _object, float _value = 0f)
	{
		Vector3 orignPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(orignPos.x, orignPos.y + _value, orignPos.z);
	}

	public static void Y_Move(tk2dSprite _object, float _value = 0f)
	{
		Vector3 orignPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(orignPos.x, orignPos.y + _value, orignPos.z);
	}

	public static void Y_Move(UISprite _object, float _value = 0f)
	{
		Vector3 orignPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(orignPos.x, orignPos.y + _value, orignPos.z);
	}

	public static void Y_Move(UIInput _object, float _value = 0f)
	{
		Vector3 orignPos = _object.transform.localPosition;
		_object.transform.localPosition = new Vector3(orignPos.x, orignPos.y + _value, orignPos.z);
	}



	#endregion
}
