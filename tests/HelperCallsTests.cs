// The effect and helper calls (MyEffect, Effect, MyAction, EscapeGameMethod, PublicMethod) on bare objects.
using UnityEngine;
using Xunit;

public class HelperCallsTests : Play
{
    /// <summary>
    /// Has no behaviour of its own. It exists so the tests have a MonoBehaviour to call
    /// StartCoroutine on when a helper returns a coroutine instead of running on its target.
    /// </summary>
    class Host : MonoBehaviour { }

    readonly Host host;

    public HelperCallsTests()
    {
        // xUnit builds a new instance for each test, so this reset and the output routing below
        // run before every test. Assertions on printed text read the Lines list that Engine.Output
        // now fills.
        Engine.Reset();
        PlayerPrefs.FilePath = null;
        Engine.Output = Lines.Add;
        host = new GameObject("host").AddComponent<Host>();
    }

    /// <summary>
    /// Every call creates a fresh GameObject with that name and adds T to it, so tests never share
    /// a target.
    /// </summary>
    static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    [Fact]
    public void DoorMarkFadesInThenTakesTaps()
    {
        // GameManager.OpenDoor: the next mark fades in and gets its collider in the callback.
        var mark = Make<tk2dSprite>("gotoNextMark");
        mark.gameObject.AddComponent<Collider>().enabled = false;
        mark.color = new Color(1, 1, 1, 0);
        // The alpha target is on a 0–255 scale, as the 128 → 128/255 check further down shows. The
        // callback is what turns the collider on.
        host.StartCoroutine(mark.AlphaFade(0.4f, 255f, () => mark.VailCollider()));
        // At 0.2 s of the 0.4 s fade the alpha is around the middle of its range, and the collider
        // is still off because the callback has not run yet.
        Engine.Run(0.2f);
        Assert.InRange(mark.color.a, 0.3f, 0.7f);
        Assert.False(mark.collider.enabled);
        // The total of 0.5 s is past the 0.4 s fade, so the alpha has reached exactly 1 and the
        // callback has enabled the collider.
        Engine.Run(0.3f);
        Assert.Equal(1f, mark.color.a);
        Assert.True(mark.collider.enabled);
    }

    [Fact]
    public void FadesEndAtTheirTargetBeforeTheCallback()
    {
        var fade = Make<UISprite>("fade");
        fade.color = new Color(0.2f, 0.4f, 0.6f, 1);
        float alphaAtCallback = -1;
        // The callback records the alpha at the moment it runs, which proves the fade has landed
        // on exactly 0 before calling back. The RGB channels must stay at 0.2, 0.4, 0.6.
        host.StartCoroutine(MyEffect.AlphaFade(fade, 0.5f, 0f, () => alphaAtCallback = fade.color.a));
        var clear = Make<UI2DSprite>("ClearBtn");
        clear.color = new Color(1, 1, 1, 0);
        host.StartCoroutine(clear.AlphaFade(0.3f, 128f));
        var sr = Make<SpriteRenderer>("sr");
        sr.color = new Color(1, 1, 1, 0.5f);
        // The sprite is expected to end up red (1, 0, 0) while keeping its 0.5 alpha, so ColorFade
        // changes only RGB.
        host.StartCoroutine(MyEffect.ColorFade(sr, 0.3f, 255, 0, 0));
        host.StartCoroutine(MyEffect.SoundFade("BGM", 0.2f, 0.3f));
        // 0.6 s outlasts the longest duration here, 0.5 s, so all four coroutines have finished.
        Engine.Run(0.6f);
        Assert.Equal(0f, alphaAtCallback);
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0).ToString(), fade.color.ToString());
        Assert.Equal(128f / 255f, clear.color.a);
        Assert.Equal(new Color(1, 0, 0, 0.5f).ToString(), sr.color.ToString());
        Assert.Equal(0.3f, AudioController.GetCategoryVolume("BGM"));
    }

    [Fact]
    public void FlushesToggleAndEndShown()
    {
        var hp = Make<tk2dSprite>("damage");
        hp.SetActive(false);
        host.StartCoroutine(MyEffect.RedFlush(hp, 4));
        // These checks run before any frame: RedFlush's first step (activate, hide the renderer,
        // tint red to 197/255) happens inside StartCoroutine itself.
        Assert.True(hp.ActiveSelf());
        Assert.False(hp.isRenderer());
        Assert.Equal(197f / 255f, hp.color.r);
        Engine.Run(0.1f);
        Assert.True(hp.isRenderer());
        // At 0.6 s in total the flushing has stopped with the renderer left on, but the object has
        // been deactivated again.
        Engine.Run(0.5f);
        Assert.True(hp.isRenderer());
        Assert.False(hp.ActiveSelf());

        var ok = Make<tk2dSprite>("tnkeyOkBtn");
        ok.gameObject.AddComponent<Collider>();
        // The press shows at once: gray and untappable. After 0.1 s it returns to white with its
        // collider on.
        host.StartCoroutine(MyEffect.PushEffect(ok, 0.1f));
        Assert.Equal(Color.gray.ToString(), ok.color.ToString());
        Assert.False(ok.collider.enabled);
        Engine.Run(0.2f);
        Assert.Equal(Color.white.ToString(), ok.color.ToString());
        Assert.True(ok.collider.enabled);

        // Effect's loop fades in, holds, fades out, then starts again.
        var glow = Make<tk2dSprite>("glow");
        glow.color = new Color(1, 1, 1, 0);
        var effect = Make<Effect>("Effect");
        effect.StartCoroutine(effect.LoopSolftFlushEffect(glow, 255f, 0f, 0.3f, 0.6f));
        Engine.Run(0.5f);
        Assert.Equal(1f, glow.color.a);
        float low = 1;
        // The 30 frames must cover the fade-out and part of the next fade-in. The lowest alpha
        // reaching 0 shows the fade-out completed, and the final alpha lying between 0.3 and 0.99
        // shows the loop began fading in again.
        for (int i = 0; i < 30; i++) { Engine.Frame(); low = System.Math.Min(low, glow.color.a); }
        Assert.Equal(0f, low);
        Assert.InRange(glow.color.a, 0.3f, 0.99f);
    }

    [Fact]
    public void MoveYReachesItsAbsoluteTargetWhileXYMovesAreRelative()
    {
        var cushion = Make<UISprite>("cushion");
        cushion.transform.localPosition = new Vector3(1, 2, 3);
        Vector3 atCallback = default;
        // 0.26 is an absolute y target. Here y goes from 2 to 0.26 in 0.3 s, with x and z
        // untouched. At 0.15 s, a linear move would give y ≈ 1.13.
        host.StartCoroutine(MyAction.Move_Y(cushion, 0.3f, 0.26f, () => atCallback = cushion.transform.localPosition));
        Engine.Run(0.15f);
        Assert.InRange(cushion.transform.localPosition.y, 0.5f, 1.5f);
        Engine.Run(0.3f);
        Assert.Equal("(1, 0.26, 3)", atCallback.ToString());
        // X_Move and Y_Move add to the current position. x goes 1 + 5 = 6, and y goes 0.26 − 1 =
        // −0.74.
        MyAction.X_Move(cushion.gameObject, 5);
        MyAction.Y_Move(cushion, -1);
        Assert.Equal("(6, -0.74, 3)", cushion.transform.localPosition.ToString());
    }

    [Fact]
    public void AnswerCheckerComparesOrderAndLength()
    {
        // AnswerChecker is static but reads the answer set on this component. Its checks show that
        // it compares element by element, in order, with equal length. The string "1" does not
        // match the int 1.
        Make<EscapeGameMethod>("method").answer = new object[] { 1, 2, 3 };
        Assert.True(EscapeGameMethod.AnswerChecker(null, 1, 2, 3));
        Assert.False(EscapeGameMethod.AnswerChecker(null, 1, 3, 2));
        Assert.False(EscapeGameMethod.AnswerChecker(null, 1, 2));
        Assert.False(EscapeGameMethod.AnswerChecker(null, 1, 2, 3, 4));
        Assert.False(EscapeGameMethod.AnswerChecker(null, "1", "2", "3"));
        // The expected 12 is the trailing number of the object's name.
        Assert.Equal(12, MyEffect.GetObjectNo(new GameObject("patternBtn12").transform, 10));
    }

    [Fact]
    public void StringBuildJoinsAndTheReportSubjectIsEscaped()
    {
        // The arguments are joined as text in order, with the number 2 becoming "2".
        Assert.Equal("st9_memo_2_ss2", PublicMethod.StringBuild("st9_memo_", 2, "_ss2"));
        // Space, & and = are percent-encoded as %20, %26 and %3D.
        Assert.Equal("a%20b%26c%3Dd", PublicMethod.MyEscapeURL("a b&c=d"));
        var ui = new GameObject("UIManager");
        ui.SetActive(false);
        // OnReport is called directly on a component whose object is inactive, and it still prints
        // its OpenURL line.
        ui.AddComponent<UIManager>().OnReport();
        // The Japanese title is percent-encoded as UTF-8 bytes, so the subject begins with the
        // escapes of its first character, and "ver" and the build number follow.
        var subject = PublicMethod.StringBuild(PublicMethod.MyEscapeURL("脱出多注文店：不具合報告"), "ver", "101");
        Assert.StartsWith("%E8%84%B1", subject);
        Assert.Contains("OpenURL mailto:support@mail.example?subject=" + subject, Lines);
    }
}
