// Stages 1 to 5 played from their start to the joint panel, and the rules they rest on.
using UnityEngine;
using Xunit;

public class Stages1To5Tests : Play
{
    /// <summary>
    /// Two moves left, then a tilt along x held for seven seconds moves the box off the memo so
    /// that it can be taken.
    /// </summary>
    public static readonly string[] St1 = { "wait 2", "tap WordsClose", "tap BtnLeft", "tap BtnLeft", "tilt 1 0 0", "wait 7",
        "tilt 0 0 0", "tap st1_memo_ssitem", "tap Itemst1_memo_up", "wait 1" };
    /// <summary>
    /// This opening is also played by the tests in StageCommonTests.
    /// </summary>
    public static readonly string[] St2Opening = { "wait 2", "tap WordsAdbance", "wait 1", "tap WordsAdbance", "wait 1", "tap WordsClose" };
    /// <summary>
    /// The brush cleans the wall, the candy pack gives the ball, the tenkey entry is made, and then
    /// the item box cover gives the second brush.
    /// </summary>
    static readonly string[] St2 = { "tap BtnRight", "tap st2_brush_1_ssitem", "tap Itemst2_brush_1", "tap OwnItemBox1", "tap st2_wall",
        "wait 1", "tap WordsClose", "tap BtnLeft", "tap BtnLeft", "tap st6_candyssitem", "tap st6_candy", "tap Itemst6_ball", "wait 1",
        "tap BtnRight", "tap Gimmic_UpItemBox", "tap Gimmic_UpTenkey", "tap TenkeyBtnUp0", "tap TenkeyBtnDown1", "tap TenkeyBtn2",
        "tap TenkeyBtn2", "tap TenkeyBtn2", "tap TenkeyBtn2", "tap TenkeyBtn2", "tap TenkeyOkBtn", "wait 1", "tap BtnClose",
        "tap ItemBoxCover", "tap st2_brush_2_ssitem", "tap Itemst2_brush_2", "wait 1" };
    /// <summary>
    /// The light item is taken and used on the floor lamp.
    /// </summary>
    static readonly string[] St3Light = { "wait 2", "tap WordsClose", "tap UpLightBallssitem", "tap Itemst3_light", "tap BtnRight",
        "tap OwnItemBox1", "tap BgFloorLamp", "wait 1", "tap WordsClose" };
    /// <summary>
    /// The taps go 1, 3, 0, 1, then points 2 and 3 together with two fingers.
    /// </summary>
    static readonly string[] St3 = { "tap BtnRight", "tap Gimmic_UpPicture0", "tap tapPoint1", "tap tapPoint3", "tap tapPoint0",
        "tap tapPoint1", "tap2 tapPoint2 tapPoint3", "wait 2.5", "tap st3_memo_ssitem", "tap Itemst3_memo", "wait 1" };
    static readonly string[] St4Opening = { "wait 2", "tap WordsAdbance", "wait 1", "tap WordsAdbance", "wait 1", "tap WordsClose", "tap Gimmic_UpTenkey" };
    /// <summary>
    /// The pattern 2, 0, 3, 1 opens the shelf, which is reached three rooms to the left.
    /// </summary>
    static readonly string[] St4 = { "tap PatternBtn2", "tap PatternBtn0", "tap PatternBtn3", "tap PatternBtn1", "wait 1", "tap BtnClose",
        "tap BtnLeft", "tap BtnLeft", "tap BtnLeft", "tap Gimmic_UpShelfS", "tap st4_hanger_ssitem", "tap Itemst4_hanger", "wait 1" };
    static readonly string[] St5Glass = { "wait 2", "tap WordsAdbance", "wait 1", "tap WordsClose", "tap st5_glass_ssitem",
        "tap Itemst5_glass", "tap BtnRight" };
    /// <summary>
    /// Each string close-up, A, L, M and P, is opened and closed before the lamp.
    /// </summary>
    static readonly string[] St5Strings = { "tap BgStringA", "wait 1", "tap BtnClose", "tap BgStringL", "wait 1", "tap BtnClose",
        "tap BgStringM", "wait 1", "tap BtnClose", "tap BgStringP", "wait 1", "tap BtnClose", "tap BtnRight" };
    static readonly string[] SixLampTaps = { "tap BgFloorLamp", "tap BgFloorLamp", "tap BgFloorLamp", "tap BgFloorLamp", "tap BgFloorLamp", "tap BgFloorLamp" };


    [Fact]
    public void Stage1TiltMemoClearsThenNextLoadsStage2()
    {
        Start("st1");
        Do(St1);
        Cleared(1);
        Do("tap BtnNext");
        Assert.True(Printed("scene st2"));
    }

    [Fact]
    public void Stage1BoxHidesTheMemoUntilTilted()
    {
        Start("st1");
        Do("wait 2", "tilt 1 0 0", "wait 1", "tap WordsClose", "wait 1");
        // A tilt made before reaching the memo room still moves the box to local x 3.2.
        Assert.Equal(3.2f, Find("OneBox").transform.localPosition.x);
        Do("tilt 0 0 0", "tap BtnLeft", "tap BtnLeft", "tap st1_memo_ssitem");
        // While the box covers the memo, its item view stays away at x -20.
        Assert.Equal(-20f, Find("Item_st1_memo_up").transform.position.x);
        Do("tilt 1 0 0", "wait 1");
        // Tilting again moves the box on to between 3.45 and 3.55.
        Assert.InRange(Find("OneBox").transform.position.x, 3.45f, 3.55f);
    }

    [Fact]
    public void Stage2WallTenkeyBrushClearAndBallCollected()
    {
        Start("st2");
        Do(St2Opening);
        Do(St2);
        // The stage 2 ball is saved as Collection0.
        Assert.True(Printed("saved Collection0 = true"));
        Cleared(2);
        Do("tap BtnNext");
        Assert.True(Printed("scene st3"));
    }

    [Fact]
    public void Stage2GatesWallCoverAndCollectedPack()
    {
        Start("st2", "Collection0", "true");
        Assert.Null(Find("st6_candyssitem"));
        Do(St2Opening);
        Do("tap BtnRight", "tap st2_wall", "wait 1.5");
        // Tapping the wall without the brush only gives the hint line.
        Assert.Equal("壁がひどく汚れているわ。何かでこすれば落ちそう。", Said);
        Do("tap WordsClose", "tap BtnLeft", "tap Gimmic_UpItemBox", "tap ItemBoxCover");
        // The box cover stays when tapped with no item selected.
        Assert.NotNull(Find("ItemBoxCover"));
    }

    [Fact]
    public void Stage3LampHintPictureTapsClear()
    {
        Start("st3");
        Do(St3Light);
        Do("hold BgFloorLamp 4");
        Assert.True(Printed("move it from StopHintAnime"));
        // Holding the lit lamp for four seconds stops the hint animation and turns the lamp's
        // collider off.
        Assert.False(Find("BgFloorLamp").collider.enabled);
        Do(St3);
        Cleared(3);
        Do("tap BtnNext");
        Assert.True(Printed("scene st4"));
    }

    [Fact]
    public void Stage3TwoFingersTooEarlyOrWrongPairResets()
    {
        Start("st3");
        Do("wait 2", "tap WordsClose", "tap BtnRight", "hold BgFloorLamp 1");
        // A one-second hold without the light does not stop the hint.
        Assert.False(Printed("move it from StopHintAnime"));
        Do("tap BtnRight", "tap Gimmic_UpPicture0", "tap tapPoint1", "tap2 tapPoint2 tapPoint3", "wait 0.2");
        Assert.Equal("違うみたい…。", Said);
        Do("wait 1", "tap tapPoint1", "tap tapPoint3", "tap tapPoint0", "tap tapPoint1", "tap2 tapPoint0 tapPoint3", "wait 0.2");
        Assert.Equal("違うみたい…。", Said);
        Do("wait 1", "tap tapPoint1", "tap tapPoint3", "tap tapPoint0", "tap tapPoint1", "tap2 tapPoint3 tapPoint2", "wait 2.5");
        // A two-finger tap made too early or on the wrong pair resets the sequence. The right pair
        // works in either finger order.
        Assert.True(Printed("anime st3_memo_ssitem"));
    }

    [Fact]
    public void Stage4PatternOpensShelfHangerClears()
    {
        Start("st4");
        Do(St4Opening);
        Do(St4);
        Cleared(4);
        Do("tap BtnNext");
        Assert.True(Printed("scene st5"));
    }

    [Fact]
    public void Stage4WrongOrderResetsAndShelfStaysShut()
    {
        Start("st4");
        Do(St4Opening);
        Do("tap PatternBtn2", "tap PatternBtn0", "tap PatternBtn1", "tap PatternBtn3", "wait 0.2");
        Assert.Equal("違うみたい…。", Said);
        // A wrong pattern keeps the shelf's collider off.
        Assert.False(Get<SpriteRenderer>("Gimmic_UpShelfS").collider.enabled);
        Do("wait 1", "tap PatternBtn2", "tap PatternBtn0", "tap PatternBtn3", "tap PatternBtn1");
        Assert.Equal("bg_door_lamp_open", Get<tk2dSprite>("TenkeyLamp").GetCurrentSpriteDef().name);
        // The right pattern opens the lamp and the shelf after the reset.
        Assert.True(Get<SpriteRenderer>("Gimmic_UpShelfS").collider.enabled);
    }

    [Fact]
    public void Stage5StringsLampMemoClear()
    {
        Start("st5");
        Do(St5Glass);
        Do("tap OwnItemBox1");
        Do(St5Strings);
        Do(SixLampTaps);
        Do("tap st5_memo_ssitem", "tap Itemst5_memo", "wait 1");
        Cleared(5);
        Do("tap BtnNext");
        Assert.True(Printed("scene st6"));
    }

    [Fact]
    public void Stage5NeedsTheGlassSelectedAndEveryStringBeforeTheLamp()
    {
        Start("st5");
        Do("wait 2", "tap WordsAdbance", "wait 1", "tap WordsClose", "tap Gimmic_UpPicture0", "tap HintPicture", "wait 2");
        Assert.Equal("st5_picture_back", Get<tk2dSprite>("HintPicture").GetCurrentSpriteDef().name);
        var back = Said;
        Do("tap BtnClose", "tap Gimmic_UpPicture0", "wait 2");
        // Reopening keeps the picture's back and its line.
        Assert.Equal(back, Said);
        Do("tap HintPicture", "wait 2");
        Assert.Equal("st5_picture", Get<tk2dSprite>("HintPicture").GetCurrentSpriteDef().name);
        // A second tap turns the picture to its front with a different line.
        Assert.NotEqual(back, Said);
        Do("tap BtnClose", "tap st5_glass_ssitem", "tap Itemst5_glass", "tap BtnRight", "tap BgStringA");
        // Without the glass selected, the string close-up stays at x -10.
        Assert.Equal(-10f, Find("UpStringA").transform.position.x);
        Do("tap OwnItemBox1", "tap BgStringA", "wait 1", "tap BtnClose", "tap BtnRight");
        Do(SixLampTaps);
        // With only string A viewed, the lamp taps never play the lamp animation.
        Assert.False(Printed("anime BgFloorLamp"));
    }
}
