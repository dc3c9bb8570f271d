// Stage 9: three paper pieces pinned on the locker, a tilt in room 1 opens it, its step
// set under the memo lets the memo be taken.
using System.Linq;
using UnityEngine;
using Xunit;

public class St9Tests : Play
{
    static readonly string[] Opening = { "wait 2", "tap WordsAdbance", "wait 1", "tap WordsAdbance", "tap WordsClose" };

    // Paper 1 in room 0, paper 3 on page 2 of the book, paper 2 in room 2 (slots 1, 2, 3).
    static readonly string[] Papers =
    {
        "tap st9_memo_1_ss1ssitem", "tap Itemst9_memo_1_ss2",
        "tap Gimmic_UpBook", "tap BookRightSide", "tap BookRightSide", "wait 0.6", "tap BookRightSide", "wait 0.6",
        "tap st9_memo_3_ss1ssitem", "tap Itemst9_memo_3_ss2", "wait 1", "tap BtnClose",
        "tap BtnRight", "tap BtnRight", "tap st9_memo_2_ss1ssitem", "tap Itemst9_memo_2_ss2",
    };

    // Each paper selected, then pinned on the locker close-up in room 1.
    static readonly string[] Pins =
    {
        "tap BtnLeft", "tap Gimmic_UpRocker",
        "tap OwnItemBox1", "tap SetPaper0", "tap OwnItemBox2", "tap SetPaper2", "tap OwnItemBox3", "tap SetPaper1", "wait 1",
    };


    void Begin()
    {
        Input.acceleration = new Vector3(0, 0, -1);
        Start("st9");
        Do(Opening);
    }

    [Fact]
    public void PapersTiltStepAndMemoClearTheStage()
    {
        Begin();
        Do(Papers);
        Do(Pins);
        Do("tilt -1 0 0", "tilt 0 0 -1", "wait 1", "tap BtnClose", "tap st9_step_ssitem", "tap Itemst9_step",
           "tap BtnRight", "tap OwnItemBox1", "tap SetStep", "tap st9_memo_ssitem", "tap Itemst9_memo", "wait 1");
        Cleared(9);
    }

    [Fact]
    public void MemoStepAndLockerWaitForWhatComesBefore()
    {
        Begin();
        // In room 2 the step place stays empty without the step, and the memo is out of reach.
        Do("tap BtnRight", "tap BtnRight", "tap SetStep", "tap st9_memo_ssitem", "wait 1");
        Assert.False(Get<SpriteRenderer>("SetStep").enabled);
        Assert.Equal("メモが高いところにあって届かないわ。", Said);
        Assert.True(Find("Item_st9_memo").transform.position.x < 0);
        // In room 1 a tilt does nothing while no paper is pinned, nor does a slot tapped with none selected.
        Do("tap WordsClose", "tap BtnLeft", "tilt 1 0 0", "tap Gimmic_UpRocker", "tap SetPaper0");
        Assert.NotNull(Find("Gimmic_UpRocker"));
        Assert.Null(Find("OpenRocker"));
        Assert.Equal("st9_paper_slot", Get<tk2dSprite>("SetPaper0").GetCurrentSpriteDef().name);
    }

    [Fact]
    public void LockerOpensOnceOnAStrongTiltInRoom1()
    {
        Begin();
        Do(Papers);
        Do(Pins);
        Assert.Equal("紙が全部そろったわ。傾けてみたらどうかしら？", Said);
        // Too weak, then strong but in room 2: still shut.
        Do("tilt 0.7 0 -0.7", "tap BtnClose", "tap BtnRight", "tilt 0.9 0 -0.4");
        Assert.Null(Find("OpenRocker"));
        // Back in room 1 the held tilt opens it, with the line above the room.
        Do("tap BtnLeft", "wait 1");
        Assert.NotNull(Find("OpenRocker"));
        Assert.Null(Find("Gimmic_UpRocker"));
        Assert.Equal("ロッカーが開いたわ！", Said);
        // Once: a later tilt brings no line back.
        Do("tap WordsClose", "tilt 0 0 -1", "tilt -1 0 0");
        Assert.Null(Find("Words"));
    }

    [Fact]
    public void PaperThreeShowsOnPageTwoOnlyUntilTaken()
    {
        Begin();
        Do("tap Gimmic_UpBook", "tap BookRightSide", "tap BookRightSide", "wait 0.6", "tap BookRightSide", "wait 0.6");
        var paper = Get<SpriteRenderer>("st9_memo_3_ss1ssitem");
        Assert.Equal(1f, paper.color.a);
        Assert.True(paper.collider.enabled);
        // Page 3 hides it again.
        Do("tap BookRightSide", "wait 0.6");
        Assert.Equal(0f, paper.color.a);
        Assert.False(paper.collider.enabled);
        // Taken on page 2, it does not come back when the book is opened again.
        Do("tap BookLeftSide", "wait 0.6", "tap st9_memo_3_ss1ssitem", "tap Itemst9_memo_3_ss2", "wait 1", "tap BtnClose",
           "tap Gimmic_UpBook", "tap BookRightSide");
        Assert.Equal("st9_memo_3_ss2", Get<UISprite>("OwnItem1").spriteName);
        Assert.Null(Find("st9_memo_3_ss1ssitem"));
    }
}
