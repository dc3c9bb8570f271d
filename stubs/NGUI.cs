// Stand-in for the NGUI widgets that the scripts use: not NGUI. Blank widgets that keep their
// sprite name, text and colour; UICamera sends a tap to the front-most UI collider's trigger.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName { get; set; }
    public Color color { get; set; } = Color.white;
    public int width, height;
}

public class UI2DSprite : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
}

public class UIFont : UnityEngine.Object { }

public class UILabel : MonoBehaviour
{
    public string text { get; set; } = "";
    public Color color { get; set; } = Color.white;
    public UIFont bitmapFont { get; set; }
}

public class UIPanel : MonoBehaviour { }

/// <summary>A text field: the value is cut to characterLimit when it is more than 0.</summary>
public class UIInput : MonoBehaviour
{
    string text = "";
    public int characterLimit { get; set; }
    public string value
    {
        get { return text; }
        set { text = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value; }
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;
    public List<Action> onClick = new List<Action>();
}

/// <summary>On a tap, the front-most active 2D collider under it gets its UIEventTrigger's onClick.</summary>
public class UICamera : MonoBehaviour
{
    void Update()
    {
        if (!Input.GetMouseButtonDown(0)) return;
        var hit = Physics2D.OverlapPoint(camera.ScreenToWorldPoint(Input.mousePosition));
        var trigger = hit == null ? null : hit.GetComponent<UIEventTrigger>();
        if (trigger == null) return;
        UIEventTrigger.current = trigger;
        foreach (var handler in trigger.onClick.ToArray()) handler();
        UIEventTrigger.current = null;
    }
}
