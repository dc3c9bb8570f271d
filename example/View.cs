// `show`: the screen as the player sees it, front to back.
using System.Linq;
using UnityEngine;

public static class View
{
    /// <summary>
    /// A point counts as on screen when x is from 0 to 6.4 and y from 0 to 9.6, both ends included;
    /// z is not checked, so (3, 5, -10) passes.
    /// </summary>
    public static bool OnScreen(Vector3 p) => p.x >= 0 && p.x <= 6.4f && p.y >= 0 && p.y <= 9.6f;

    /// <summary>What is drawn on the object: its sprite or text and its alpha, or null if nothing is.</summary>
    static (string what, float alpha)? Drawn(GameObject g)
    {
        // Components are tried in the order they were added, and the first enabled drawable one
        // decides, so an object whose label was added before its sprite reports the text.
        foreach (var c in g.GetComponents<Component>())
            switch (c)
            {
                case UISprite s when s.enabled: return ("sprite " + s.spriteName, s.color.a);
                case UI2DSprite s when s.enabled: return ("2D sprite", s.color.a);
                case UILabel l when l.enabled: return ("text \"" + l.text.Replace("\n", " ") + "\"" + (l.bitmapFont != null ? " font " + l.bitmapFont.name : ""), l.color.a);
                case tk2dSprite t when t.enabled: return ("sprite " + t.GetCurrentSpriteDef().name, t.color.a);
                case SpriteRenderer r when r.enabled: return ("sprite " + (r.sprite != null ? r.sprite.name : ""), r.color.a);
            }
        return null;
    }

    static string Taps(GameObject g)
    {
        var p = g.transform.position;
        Transform front = null;
        // A 3D collider is tried before a 2D one: a ray from the object's position along +z, or
        // the 2D collider at that point, names what is in front. No enabled collider gives an
        // empty string.
        if (g.collider != null && g.collider.enabled)
            front = Physics.Raycast(new Ray(p, new Vector3(0, 0, 1)), out var hit, Mathf.Infinity) ? hit.transform : null;
        else if (g.GetComponent<Collider2D>() is Collider2D c2 && c2.enabled)
            front = Physics2D.OverlapPoint(p)?.transform;
        else return "";
        return front == g.transform ? "  takes taps" : "  takes taps (covered by " + front.name + ")";
    }

    public static void Show()
    {
        Engine.Print("screen " + Application.loadedLevelName);
        // Keeps active on-screen objects that draw something and are either visible (alpha above
        // 0) or still take taps while invisible, then orders them by z, smallest first.
        var shown = Engine.Objects.Where(g => g.activeInHierarchy && OnScreen(g.transform.position))
            .Select(g => (g, d: Drawn(g))).Where(x => x.d != null && (x.d.Value.alpha > 0 || Taps(x.g) != ""))
            .OrderBy(x => x.g.transform.position.z);
        foreach (var (g, d) in shown)
            Engine.Print($"  {g.name}: {d.Value.what} alpha {d.Value.alpha:0.##}{Taps(g)}");
    }
}
