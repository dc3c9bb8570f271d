/*
 * Shared visual, audio and persistence helpers. A PlayerPrefs pair records and checks a review
 * flag under "AnswerReview", and small utilities parse a number from an object name and call
 * collider extension methods across params arrays. The rest are coroutines, to be run through
 * StartCoroutine, that briefly swap a sprite's state, blink it, scale it on tap, or interpolate
 * alpha, colour or an AudioController category volume each frame by Time.deltaTime. The
 * interpolating ones then snap to the exact target and invoke an optional callback, and they take
 * alpha and colour targets on a 0–255 scale divided by 255.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MyEffect
{
	public static void SetReviewMemory()
	{
		// Writes the value that isReviewed compares against; TitleManager writes the same key and
		// value directly.
		PlayerPrefs.SetString("AnswerReview", "ReviewOK");
	}

	public static bool isReviewed()
	{
		string idString = PlayerPrefs.GetString("AnswerReview", string.Empty);
		// An unset key returns the empty default, so only the exact string "ReviewOK" counts as
		// reviewed.
		return idString == "ReviewOK";

	}

	/// <summary>
	/// 値をすべて0に
	/// </summary>
	/// <param name="_value"></param>
	public static void ResetValue(params object[] _value)
	{
		for (int i = 0; i < _value.Length; i++)
		{
			_value[i] = 0;
		}
	}


	public static int GetObjectNo(Transform _hit, int _no)
	{
		// Parses the tail of the object's name from index _no on: a name "Item12" with _no 4 gives
		// 12. int.Parse throws FormatException if that tail is not an integer, and Substring
		// throws if _no is past the end of the name.
		return int.Parse(_hit.name.Substring(_no));
	}

	public static void ResetValue(params string[] _value)
	{
		for (int i = 0; i < _value.Length; i++)
		{
			_value[i] = string.Empty;
		}
	}

	/// <summary>
	/// Collider切り
	/// </summary>
	/// <param name="_sprite"></param>
	public static void InvailCollider(params GameObject[] _sprite)
	{
		// Calls InVailCollider on each element in order; a null element throws before later ones
		// are reached.
		for (int i = 0; i < _sprite.Length; i++)
		{
			_sprite[i].InVailCollider();
		}
	}

	public static void InvailCollider(params tk2dSprite[] _sprite)
	{
		for (int i = 0; i < _sprite.Length; i++)
		{
			_sprite[i].InVailCollider();
		}
	}
	public static void InvailCollider(params UISprite[] _sprite)
	{
		for (int i = 0; i < _sprite.Length; i++)
		{
			_sprite[i].InVailCollider();
		}
	}



	//エフェクト系統




	#region Flush_Effect
	/// <summary>
	/// proイメージ　タップイフェクト
	/// </summary>
	/// <param name="_sprite"></param>
	/// <param name="_time"></param>
	/// <returns></returns>
	public static IEnumerator PushEffect(SpriteRenderer _sprite, float _time = 0.1f)
	{
		// A null sprite ends the coroutine at once without waiting.
		if (_sprite == null) { yield break; }

		// Invaild is applied for _time seconds (default 0.1) and then Vaild is called; stopping
		// the coroutine during the wait leaves the sprite in the Invaild state.
		_sprite.Invaild();
		yield return new WaitForSeconds(_time);
		_sprite.Vaild();
	}

	public static IEnumerator PushEffect(tk2dSprite _sprite, float _time = 0.1f)
	{
		if (_sprite == null) { yield break; }

		_sprite.Invaild();
		yield return new WaitForSeconds(_time);
		_sprite.Vaild();
	}

	public static IEnumerator PushShowEffect(SpriteRenderer _sprite, float _time = 0.1f)
	{
		// Opposite order to PushEffect: the sprite is shown for _time seconds and then hidden.
		if (_sprite == null) { yield break; }
		_sprite.Show();
		yield return new WaitForSeconds(_time);
		_sprite.Hide();
	}

	//ＨＰ減る時のエフェクト
	public static IEnumerator RedFlush(tk2dSprite _sprite, int _flushCount = 10)
	{
		// The sprite is activated if needed so the blinking can be seen and tinted to RGB (197,
		// 17, 17)/255. It is then switched between Hide and Show every 0.05 s depending on
		// isRenderer, and the default 10 switches take about 0.5 s.
		if (!_sprite.ActiveSelf()) { _sprite.SetActive(true); }
		_sprite.color = new Color(197f / 255f, 17f / 255f, 17f / 255f);

		for (int i = 0; i < _flushCount; i++)
		{
			if (_sprite.isRenderer())
			{
				_sprite.Hide();
			}
			else
			{
				_sprite.Show();
			}
			yield return new WaitForSeconds(0.05f);
		}

		// After the loop the sprite is left in the Show state before being deactivated, so a later
		// activation does not begin hidden.
		_sprite.Show();

		if (_sprite.ActiveSelf()) { _sprite.SetActive(false); }
	}

	public static IEnumerator WhiteFlush(tk2dSprite _sprite, int _flushCount = 10)
	{
		if (!_sprite.ActiveSelf()) { _sprite.SetActive(true); }
		// Same blink sequence as RedFlush, but tinted white.
		_sprite.color = Color.white;

		for (int i = 0; i < _flushCount; i++)
		{
			if (_sprite.isRenderer())
			{
				_sprite.Hide();
			}
			else
			{
				_sprite.Show();
			}
			yield return new WaitForSeconds(0.05f);
		}

		_sprite.Show();

		if (_sprite.ActiveSelf()) { _sprite.SetActive(false); }
	}

	public static IEnumerator RandomFlushEffect(tk2dSprite _sprite, int _rate = 30)
	{
		int no = 0;
		// Random.Range(0, 100) with int bounds returns 0 to 99, never a negative, so the loop runs
		// until the coroutine is stopped. Each frame the sprite is hidden with probability _rate
		// percent: the default 30 hides it when no is 0–29 and shows it for 30–99.
		while (no > -1)
		{
			Debug.Log("move ============== ");
			no = UnityEngine.Random.Range(0, 100);
			if (no >= _rate)
			{
				_sprite.Show();
			}
			else
			{
				_sprite.Hide();
			}
			yield return null;
		}
	}
	#endregion

	/// <summary>
	/// タップ用スケーリングエフェクト
	/// </summary>
	/// <param name="_sprite"></param>
	/// <returns></returns>
	public static IEnumerator TapScaleEffect(tk2dSprite _sprite)
	{
		// The original scale is captured before enlarging, and InVailCollider and VailCollider
		// bracket the 0.1 s window. x and y grow by 1.1, so 2 × 3 becomes 2.2 × 3.3, while z is
		// forced to 1 both during and after.
		Vector3 originScale = _sprite.scale;
		_sprite.InVailCollider();
		_sprite.scale = new Vector3(_sprite.scale.x * 1.1f, _sprite.scale.y * 1.1f, 1f);
		yield return new WaitForSeconds(0.1f);
		_sprite.scale = new Vector3(originScale.x, originScale.y, 1f);
		_sprite.VailCollider();
	}

	//サウンドフェード

	public static IEnumerator SoundFade(string _name, float _time, float _targetV = 0, Action cb = null)
	{
		float addTime = 0;

		// Fades the AudioController category named _name from its current volume to _targetV: with
		// start 1, target 0 and _time 2, one second in sets 0.5. After the loop the exact target
		// is set, then cb runs.
		float startVolume = AudioController.GetCategoryVolume(_name);

		while (addTime <= _time)
		{
			addTime += Time.deltaTime;
			float v = Mathf.Lerp(startVolume, _targetV, addTime / _time);
			AudioController.SetCategoryVolume(_name, v);
			yield return null;
		}
		AudioController.SetCategoryVolume(_name, _targetV);

		if (cb != null) { cb(); }
	}

	/// <summary>
	/// _time 時間で透明度を変える
	/// </summary>
	/// <param name="_sprite"></param>
	/// <param name="_time"></param>
	public static IEnumerator AlphaFade(SpriteRenderer _sprite, float _time, float _targetA = 255, Action cb = null)
	{
		float addTime = 0;

		// startA is read on the 0–1 scale but _targetA is on 0–255, so 255 means opaque and 0
		// fully transparent; fading from alpha 1 towards 0 over 0.3 s gives 0.5 at 0.15 s. RGB are
		// re-read each frame, so colour changes made meanwhile are kept.
		float startA = _sprite.color.a;

		while (addTime <= _time)
		{
			addTime += Time.deltaTime;
			float a = Mathf.Lerp(startA, _targetA / 255f, addTime / _time);
			_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, a);
			yield return null;
		}
		_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, _targetA / 255f);

		if (cb != null) { cb(); }
	}

	/// <summary>
	/// Declared with this, so it can also be called as an extension on a tk2dSprite; the body
	/// matches the SpriteRenderer version.
	/// </summary>
	public static IEnumerator AlphaFade(this tk2dSprite _sprite, float _time, float _targetA = 255, Action cb = null)
	{
		float addTime = 0;

		float startA = _sprite.color.a;

		while (addTime <= _time)
		{
			addTime += Time.deltaTime;
			float a = Mathf.Lerp(startA, _targetA / 255f, addTime / _time);
			_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, a);
			yield return null;
		}
		_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, _targetA / 255f);

		if (cb != null) { cb(); }
	}

	public static IEnumerator AlphaFade(this UI2DSprite _sprite, float _time, float _targetA = 255, Action cb = null)
	{
		float addTime = 0;

		float startA = _sprite.color.a;

		while (addTime <= _time)
		{
			addTime += Time.deltaTime;
			float a = Mathf.Lerp(startA, _targetA / 255f, addTime / _time);
			_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, a);
			yield return null;
		}
		_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, _targetA / 255f);

		if (cb != null) { cb(); }
	}


	public static IEnumerator AlphaFade(UISprite _sprite, float _time, float _targetA = 255, Action cb = null)
	{
		float addTime = 0;

		float startA = _sprite.color.a;

		while (addTime <= _time)
		{
			addTime += Time.deltaTime;
			float a = Mathf.Lerp(startA, _targetA / 255f, addTime / _time);
			_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, a);
			yield return null;
		}
		_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, _targetA / 255f);

		if (cb != null) { cb(); }
	}


	public static IEnumerator AlphaFade(UILabel _sprite, float _time, float _targetA = 255, Action cb = null)
	{
		float addTime = 0;

		float startA = _sprite.color.a;
		while (addTime <= _time)
		{
			addTime += Time.deltaTime;
			float a = Mathf.Lerp(startA, _targetA / 255f, addTime / _time);
			_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, a);
			yield return null;
		}
		_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, _targetA / 255f);

		if (cb != null) { cb(); }
	}


	/// <summary>
	/// _time時間で色を変える
	/// </summary>
	/// <param name="_sprite"></param>
	/// <param name="_time"></param>
	/// <param name="_targetR"></param>
	/// <param name="_targetG"></param>
	/// <param name="_targetB"></param>
	/// <returns></returns>
	public static IEnumerator ColorFade(SpriteRenderer _sprite, float _time, float _targetR = 255, float _targetG = 255, float _targetB = 255, Action cb = null)
	{
		float addTime = 0;

		// Only RGB are interpolated, and alpha is kept from the current colour each frame. Targets
		// are on 0–255: the defaults of 255 fade towards white, and a target of 128 ends at about
		// 0.502.
		float startR = _sprite.color.r;
		float startG = _sprite.color.g;
		float startB = _sprite.color.b;

		while (addTime <= _time)
		{
			addTime += Time.deltaTime;
			float r = Mathf.Lerp(startR, _targetR / 255f, addTime / _time);
			float g = Mathf.Lerp(startG, _targetG / 255f, addTime / _time);
			float b = Mathf.Lerp(startB, _targetB / 255f, addTime / _time);

			_sprite.color = new Color(r, g, b, _sprite.color.a);
			yield return null;
		}
		_sprite.color = new Color(_targetR / 255f, _targetG / 255f, _targetB / 255f, _sprite.color.a);

		if (cb != null) { cb(); }
	}

	public static IEnumerator ColorFade(tk2dSprite _sprite, float _time, float _targetR = 255, float _targetG = 255, float _targetB = 255, Action cb = null)
	{
		float addTime = 0;

		float startR = _sprite.color.r;
		float startG = _sprite.color.g;
		float startB = _sprite.color.b;

		while (addTime <= _time)
		{
			addTime += Time.deltaTime;
			float r = Mathf.Lerp(startR, _targetR / 255f, addTime / _time);
			float g = Mathf.Lerp(startG, _targetG / 255f, addTime / _time);
			float b = Mathf.Lerp(startB, _targetB / 255f, addTime / _time);

			_sprite.color = new Color(r, g, b, _sprite.color.a);
			yield return null;
		}
		_sprite.color = new Color(_targetR / 255f, _targetG / 255f, _targetB / 255f, _sprite.color.a);

		if (cb != null) { cb(); }
	}

	public static IEnumerator ColorFade(UISprite _sprite, float _time, float _targetR = 255, float _targetG = 255, float _targetB = 255, Action cb = null)
	{
		float addTime = 0;

		float startR = _sprite.color.r;
		float startG = _sprite.color.g;
		float startB = _sprite.color.b;

		while (addTime <= _time)
		{
			addTime += Time.deltaTime;
			float r = Mathf.Lerp(startR, _targetR / 255f, addTime / _time);
			float g = Mathf.Lerp(startG, _targetG / 255f, addTime / _time);
			float b = Mathf.Lerp(startB, _targetB / 255f, addTime / _time);

			_sprite.color = new Color(r, g, b, _sprite.color.a);
			yield return null;
		}
		_sprite.color = new Color(_targetR / 255f, _targetG / 255f, _targetB / 255f, _sprite.color.a);

		if (cb != null) { cb(); }
	}

	public static IEnumerator ColorFade(UILabel _sprite, float _time, float _targetR = 255, float _targetG = 255, float _targetB = 255, Action cb = null)
	{
		float addTime = 0;

		float startR = _sprite.color.r;
		float startG = _sprite.color.g;
		float startB = _sprite.color.b;

		while (addTime <= _time)
		{
			addTime += Time.deltaTime;
			float r = Mathf.Lerp(startR, _targetR / 255f, addTime / _time);
			float g = Mathf.Lerp(startG, _targetG / 255f, addTime / _time);
			float b = Mathf.Lerp(startB, _targetB / 255f, addTime / _time);

			_sprite.color = new Color(r, g, b, _sprite.color.a);
			yield return null;
		}
		_sprite.color = new Color(_targetR / 255f, _targetG / 255f, _targetB / 255f, _sprite.color.a);

		if (cb != null) { cb(); }
	}

	/// <summary>
	/// _time秒間後Collider ON
	/// </summary>
	/// <param name="_sprite"></param>
	/// <param name="_time"></param>
	/// <returns></returns>
	public static IEnumerator OneTimeColliderOff(tk2dSprite _sprite, float _time)
	{
		// Tints the sprite grey and disables whichever of the 3D and 2D colliders exist, each
		// null-checked. After _time seconds both are re-enabled and the colour is set to white,
		// not to the colour it had before.
		_sprite.color = Color.gray;
		if (_sprite.collider != null) { _sprite.collider.enabled = false; }
		if (_sprite.collider2D != null) { _sprite.collider2D.enabled = false; }

		yield return new WaitForSeconds(_time);

		if (_sprite.collider != null) { _sprite.collider.enabled = true; }
		if (_sprite.collider2D != null) { _sprite.collider2D.enabled = true; }

		_sprite.color = Color.white;
	}

	public static IEnumerator OneTimeColliderOff(UISprite _sprite, float _time)
	{
		_sprite.color = Color.gray;
		if (_sprite.collider != null) { _sprite.collider.enabled = false; }
		if (_sprite.collider2D != null) { _sprite.collider2D.enabled = false; }

		yield return new WaitForSeconds(_time);

		if (_sprite.collider != null) { _sprite.collider.enabled = true; }
		if (_sprite.collider2D != null) { _sprite.collider2D.enabled = true; }

		_sprite.color = Color.white;
	}
}
