// Stage 13 (fire, cat's water, dial code, carbon paper, ball pack, memo).
using System.Linq;
using UnityEngine;
using Xunit;

public class St13Tests : Play
{
    static readonly string[] Opening = { "wait 2", "tap WordsAdbance", "wait 1", "tap WordsAdbance", "wait 1", "tap WordsClose" };
    /// <summary>
    /// Takes the glass into the first inventory slot.
    /// </summary>
    static readonly string[] Glass = { "tap st13_glassitem", "wait 1", "tap Item0", "wait 1" };
    // 部屋0 → 部屋1: 火を消してダイヤルと炭を取る
    static readonly string[] Fire = { "tap BtnRight", "tap Gimmic_UpFirePlace", "wait 1", "tap OwnItemBox1", "tap Fire", "wait 1",
        "tap st13_dial_ssitem", "wait 1", "tap Item1", "wait 1", "tap st13_sumissitem", "wait 1", "tap Item2", "wait 1", "tap BtnClose", "wait 1" };
    /// <summary>
    /// Chooses the dial (inventory slot 2), sets it on the phone, then taps it again to open the
    /// dial.
    /// </summary>
    static readonly string[] Phone = { "tap Gimmic_UpPhone", "wait 1", "tap OwnItemBox2", "tap Set_dial", "wait 1", "tap Set_dial", "wait 1" };

    /// <summary>
    /// Taps one dial button per digit of the string, in order.
    /// </summary>
    static string[] Dial(string digits) => digits.Select(d => "tap PushDial" + d).ToArray();

    /// <summary>The words window shows the line, or the part of it typed out so far.</summary>
    static bool Shows(string line) => Get<UILabel>("WordsText").text is string t && t.Length > 0 && line.StartsWith(t);

    [Fact]
    public void PlayedFromStartToTheJointPanel()
    {
        Start("st13");
        Do(Opening);
        Do(Glass);
        Do(Fire);
        // The cat's dish and the next room are visited before the carbon paper is used on the
        // note.
        Do("tap BtnRight", "tap BtnRight", "tap st11_cat_dish", "wait 1", "tap WordsClose", "tap BtnRight", "wait 1");
        Do("tap Gimmic_UpNote", "wait 1", "tap OwnItemBox3", "tap WriteHint", "wait 1", "tap BtnClose", "wait 1");
        Do("tap BtnLeft", "tap st6_candyssitem", "wait 1", "tap Upcandy", "wait 1", "tap Item4", "wait 1");
        Do("tap BtnLeft", "tap BtnLeft", "tap BtnLeft");
        Do(Phone);
        Do(Dial("5820417"));
        Do("wait 1", "tap BtnClose", "wait 1", "tap BtnClose", "wait 1", "tap BtnRight", "tap BtnRight",
            "tap Gimmic_UpShelfS", "wait 1", "tap st13_memo_ssitem", "wait 1", "tap Item3", "wait 1");

        // Taking the ball saves Collection4.
        Assert.True(Printed("saved Collection4 = true"));
        Cleared(13);
    }

    [Fact]
    public void WrongCodeShowsItsLineThenTheCodeStartsOver()
    {
        Start("st13");
        Do(Opening);
        Do(Glass);
        Do(Fire);
        Do("tap BtnLeft");
        Do(Phone);
        var shelf = Get<SpriteRenderer>("Gimmic_UpShelfS");
        Do(Dial("582041"));
        // Six digits give no response yet. The code is checked once the seventh digit is dialled.
        Assert.False(Shows("つながらないわ。番号が違うみたい。"));
        Do(Dial("6"));
        Assert.True(Shows("つながらないわ。番号が違うみたい。"));
        // The wrong code blocks taps and leaves the shelf locked. After 1 s taps are allowed again
        // and dialling restarts from the first digit.
        Assert.True(Get<Collider>("DefenceCollider").enabled);
        Assert.False(shelf.collider.enabled);

        Do("wait 1");
        Assert.False(Get<Collider>("DefenceCollider").enabled);
        Do(Dial("5820417"));
        Assert.True(Shows("電話がつながったわ！棚のロックが外れたみたい。"));
        Assert.True(shelf.collider.enabled);
        Assert.Null(Find("ShelfLock"));
        // Once the code is right, the dial buttons stop taking taps.
        Assert.False(Get<Collider>("PushDial5").enabled);
    }

    [Fact]
    public void WaterBeforeTheFireIsOutOnlyHintsAndTheCatStaysAway()
    {
        Start("st13");
        Do(Opening);
        Do(Glass);
        Do("tap BtnRight", "tap BtnRight", "tap BtnRight", "tap OwnItemBox1", "tap st11_cat_dish", "wait 2");
        // Water offered before the fire is out only gives a hint.
        Assert.True(Shows("先に暖炉の火を何とかしたほうがよさそうね。"));
        Do("tap WordsClose", "tap BtnRight", "wait 1");
        // The glass stays in slot 1, since the hint does not use it.
        Assert.Equal("st13_glass", Get<UISprite>("OwnItem1").spriteName);
        var cat = Get<SpriteRenderer>("Gimmic_UpCat");
        // The cat stays invisible and untappable, and no ball is offered.
        Assert.Equal(0f, cat.color.a);
        Assert.False(cat.collider.enabled);
        Assert.Null(Find("st6_candyssitem"));
    }

    [Fact]
    public void ACollectedBallIsNotOfferedAgain()
    {
        Start("st13", "Collection4", "true");
        // Collection4 already owned removes the ball from the stage.
        Assert.Null(Find("Upcandy"));
        Start("st13");
        Assert.NotNull(Find("Upcandy"));
    }
}
