/*
 * Extension methods that switch a component's game object, colliders, drawing, colour and
 * animation, and fit item sprites into a square box. Colour changes go through one reader and one
 * writer that branch on the concrete type, while drawing goes to a Renderer flag or else a
 * Behaviour's enabled flag. Vaild and Invaild pair an RGB change that keeps alpha with the
 * collider switch, so the object greys out and its colliders stop taking raycasts.
 */
using UnityEngine;

/// <summary>
/// Component / GameObject 用の拡張メソッド
/// </summary>
public static class MyExtention
{
	#region アクティブ
	public static void SetActive(this Component _com, bool _active)
	{
		_com.gameObject.SetActive(_active);
	}

	public static bool ActiveSelf(this Component _com)
	{
		return _com.gameObject.activeSelf;
	}
	#endregion

	#region Collider
	/// <summary>
	/// Collider ON（3D・2D 両方）
	/// </summary>
	public static void VailCollider(this Component _com)
	{
		SwitchCollider(_com, true);
	}

	public static void VailCollider(this GameObject _obj)
	{
		SwitchCollider(_obj.transform, true);
	}

	/// <summary>
	/// Collider OFF（3D・2D 両方）
	/// </summary>
	public static void InVailCollider(this Component _com)
	{
		SwitchCollider(_com, false);
	}

	public static void InVailCollider(this GameObject _obj)
	{
		SwitchCollider(_obj.transform, false);
	}

	/// <summary>
	/// Each kind is switched only if present, so an object with just a 2D collider, or with none,
	/// passes without error.
	/// </summary>
	private static void SwitchCollider(Component _com, bool _enabled)
	{
		if (_com.collider != null) { _com.collider.enabled = _enabled; }
		if (_com.collider2D != null) { _com.collider2D.enabled = _enabled; }
	}
	#endregion

	#region ボタン有効・無効
	/// <summary>
	/// ボタン有効：白に戻して Collider ON（アルファはそのまま）
	/// </summary>
	public static void Vaild(this Component _com)
	{
		// Only RGB changes: a sprite at (0.5, 0.5, 0.5, 0.3) becomes (1, 1, 1, 0.3), so a
		// half-faded button stays faded.
		SetRGB(_com, Color.white);
		VailCollider(_com);
	}

	/// <summary>
	/// ボタン無効：グレーにして Collider OFF（アルファはそのまま）
	/// </summary>
	public static void Invaild(this Component _com)
	{
		SetRGB(_com, Color.gray);
		InVailCollider(_com);
	}
	#endregion

	#region 表示・非表示
	public static void Show(this Component _com)
	{
		SetDraw(_com, true);
	}

	public static void Hide(this Component _com)
	{
		SetDraw(_com, false);
	}

	/// <summary>
	/// 描画されているか
	/// </summary>
	public static bool isRenderer(this Component _com)
	{
		Component target = DrawTarget(_com);
		Renderer renderer = target as Renderer;
		if (renderer != null) { return renderer.enabled; }
		// A target that is not a Renderer is cast to Behaviour, so NGUI widgets and tk2d sprites
		// report their own enabled flag.
		return ((Behaviour)target).enabled;
	}

	// Renderer は renderer.enabled、NGUI・tk2d は Behaviour.enabled
	private static void SetDraw(Component _com, bool _show)
	{
		Component target = DrawTarget(_com);
		Renderer renderer = target as Renderer;
		if (renderer != null)
		{
			renderer.enabled = _show;
		}
		else
		{
			((Behaviour)target).enabled = _show;
		}
	}

	// Transform の場合は同じオブジェクトの描画コンポーネント
	private static Component DrawTarget(Component _com)
	{
		// Any other component is its own draw target; a Transform stands for its object, where a
		// Renderer is preferred and the tk2dSprite is used only when no Renderer exists.
		if (!(_com is Transform)) { return _com; }

		Renderer renderer = _com.GetComponent<Renderer>();
		if (renderer != null) { return renderer; }
		return _com.GetComponent<tk2dSprite>();
	}
	#endregion

	#region 色
	/// <summary>
	/// 透明にする（フェードイン前）
	/// </summary>
	public static void InVisible(this Component _com)
	{
		Color c = GetColor(_com);
		SetColor(_com, new Color(c.r, c.g, c.b, 0f));
	}

	/// <summary>
	/// 白にする（アルファはそのまま）
	/// </summary>
	public static void White(this Component _com)
	{
		SetRGB(_com, Color.white);
	}

	private static void SetRGB(Component _com, Color _rgb)
	{
		Color c = GetColor(_com);
		SetColor(_com, new Color(_rgb.r, _rgb.g, _rgb.b, c.a));
	}

	private static Color GetColor(Component _com)
	{
		if (_com is UISprite) { return ((UISprite)_com).color; }
		if (_com is UI2DSprite) { return ((UI2DSprite)_com).color; }
		if (_com is UILabel) { return ((UILabel)_com).color; }
		if (_com is tk2dSprite) { return ((tk2dSprite)_com).color; }
		// Types are tested in this order and anything left is cast to SpriteRenderer, so a
		// component of an unlisted type throws InvalidCastException.
		return ((SpriteRenderer)_com).color;
	}

	private static void SetColor(Component _com, Color _color)
	{
		// Tests the same types in the same order as GetColor, so SetRGB and InVisible write back
		// to the component they read.
		if (_com is UISprite) { ((UISprite)_com).color = _color; }
		else if (_com is UI2DSprite) { ((UI2DSprite)_com).color = _color; }
		else if (_com is UILabel) { ((UILabel)_com).color = _color; }
		else if (_com is tk2dSprite) { ((tk2dSprite)_com).color = _color; }
		else { ((SpriteRenderer)_com).color = _color; }
	}
	#endregion

	#region アニメーション
	public static void PlayAnime(this Component _com)
	{
		_com.animation.Play();
	}

	public static void PlayAnime(this GameObject _obj)
	{
		_obj.animation.Play();
	}
	#endregion

	#region 位置・サイズ
	/// <summary>
	/// アイテム画像を枠（_size px）に収める。長い辺を _size にして縦横比はそのまま
	/// </summary>
	public static void FitItemBox(this Component _com, int _size)
	{
		UISprite sprite = (UISprite)_com;

		// Only a sprite with both sides zero becomes a _size square.
		if (sprite.width == 0 && sprite.height == 0)
		{
			sprite.width = _size;
			sprite.height = _size;
		}
		else if (sprite.width >= sprite.height)
		{
			// Height is scaled first because it needs the old width; integer division truncates:
			// 150x100 into 64 gives height 6400/150 = 42 and width 64.
			sprite.height = sprite.height * _size / sprite.width;
			sprite.width = _size;
		}
		else
		{
			// A taller sprite mirrors this: 50x120 into 64 gives width 3200/120 = 26 and height
			// 64.
			sprite.width = sprite.width * _size / sprite.height;
			sprite.height = _size;
		}
	}

	public static void SetXPos(this Component _com, float _x)
	{
		Vector3 pos = _com.transform.localPosition;
		// Sets local x, so the move is relative to the parent.
		_com.transform.localPosition = new Vector3(_x, pos.y, pos.z);
	}

	/// <summary>
	/// ライトをタップ位置へ（奥行き z はライトのまま）
	/// </summary>
	public static void SetLightPos(this Light _light, Vector3 _pos)
	{
		_light.transform.position = new Vector3(_pos.x, _pos.y, _light.transform.position.z);
	}
	#endregion
}
