// Stage 10: the book turned right, left, right shows the hint; the tenkey (1 9 2) on the
// floor box opens it; the vase inside clears the stage.
using UnityEngine;
using Xunit;

public class St10Tests : Play
{
    static readonly string[] Opening = { "wait 2", "tap WordsAdbance", "tap WordsClose" };

    /// <summary>Records whether the watched object's collider was ever off.</summary>
    class Watch : MonoBehaviour
    {
        public Component Target;
        public bool SawOff;
        void Update() => SawOff |= !Target.collider.enabled;
    }


    /// <summary>Lets the game run until the words read the text (at most 3 s).</summary>
    bool Shows(string text)
    {
        for (int i = 0; i < 90 && Said != text; i++) Engine.Frame();
        return Said == text;
    }

    static string[] Turn(params string[] sides)
    {
        var c = new string[sides.Length * 2];
        for (int i = 0; i < sides.Length; i++)
        {
            c[i * 2] = "tap Book" + sides[i] + "Side";
            c[i * 2 + 1] = "wait 0.6";
        }
        return c;
    }

    [Fact]
    public void HintTenkeyAndVaseClearTheStage()
    {
        Start("st10");
        Do(Opening);
        Do("tap Gimmic_UpBook", "tap BookRightSide");
        Do(Turn("Right", "Left", "Right"));
        Do("wait 1", "tap BtnClose", "tap BtnRight", "tap Gimmic_UpTenkey",
           "tap TenkeyBtnUp0", "tap TenkeyBtnDown1", "tap TenkeyBtn2", "tap TenkeyBtn2", "tap TenkeyOkBtn", "wait 1",
           "tap BtnClose", "tap Gimmic_UpFloorBox", "tap st10_vase_ssitem", "tap Itemst10_vase", "wait 1");
        Cleared(10);
    }

    [Fact]
    public void PageOrderStartsOverOnCloseAndOnAWrongOrder()
    {
        Start("st10");
        Do(Opening);
        Do("tap Gimmic_UpBook", "tap BookRightSide");
        Assert.True(Shows("本に向きを示す文字が書いてあるわ。その通りにめくってみようかしら。"));
        // Two turns, then the book is closed: the order starts over when it is opened again.
        Do(Turn("Right", "Left"));
        Do("wait 1", "tap BtnClose", "tap Gimmic_UpBook", "tap BookRightSide");
        Do(Turn("Right", "Right"));
        Do("tap BookLeftSide");
        Assert.True(Shows("めくる順番が違うみたい。"));
        Assert.Equal(0f, Get<SpriteRenderer>("HintPage").color.a);
        // After the wrong order the next three turns count from the first.
        Do("wait 1");
        Do(Turn("Right", "Left", "Right"));
        Assert.True(Shows("ページに何か浮かんできたわ！"));
        Assert.Equal(1f, Get<SpriteRenderer>("HintPage").color.a);
        Assert.Equal(0f, Get<SpriteRenderer>("DirectCharacter0").color.a);
        // Opened again, the book shows the hint page and no direction characters.
        Do("wait 1", "tap BtnClose", "tap Gimmic_UpBook", "tap BookRightSide");
        Assert.NotNull(Find("HintPage"));
        Assert.Null(Find("DirectCharacter0"));
    }

    [Fact]
    public void TenkeyBlinksChecksThenLocksAndOpensTheFloorBox()
    {
        Start("st10");
        Do(Opening);
        var box = Get<SpriteRenderer>("Gimmic_UpFloorBox");
        var lockOnBox = Get<SpriteRenderer>("Gimmic_UpTenkey");
        Assert.False(box.collider.enabled);
        Do("tap BtnRight", "tap Gimmic_UpTenkey");
        // A press greys the up button and takes its taps away for a moment.
        var up = Get<tk2dSprite>("TenkeyBtnUp0");
        var watch = new GameObject("Watch").AddComponent<Watch>();
        watch.Target = up;
        Do("tap TenkeyBtnUp0");
        Assert.True(watch.SawOff);
        Assert.True(up.collider.enabled);
        Assert.Equal(Color.white, up.color);
        // A wrong code: its line, then the old line back; the box stays shut.
        Do("wait 1", "tap TenkeyOkBtn");
        Assert.True(Printed("SE 不正解音"));
        Assert.True(Shows("違うみたい…。"));
        Assert.True(Shows("答えを入力するみたいね。"));
        Assert.False(box.collider.enabled);
        // The right code lights the lamp; keys and OK stay locked after the press blink ends.
        Do("tap TenkeyBtnDown1", "tap TenkeyBtn2", "tap TenkeyBtn2", "tap TenkeyOkBtn", "wait 0.5");
        Assert.Equal("bg_door_lamp_open", Get<tk2dSprite>("TenkeyLamp").GetCurrentSpriteDef().name);
        Assert.False(Get<SpriteRenderer>("TenkeyOkBtn").collider.enabled);
        Assert.False(up.collider.enabled);
        Assert.False(lockOnBox.collider.enabled);
        Assert.True(box.collider.enabled);
    }
}
