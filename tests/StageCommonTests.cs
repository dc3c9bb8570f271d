// Stages 1 and 2: playing a stage, the tenkey, menu/memo/hint/report/review/pause, stage
// clear; then the rules they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageCommonTests : Play
{
    static float X(string name) => Find(name).transform.position.x;
    static string Sprite(string name) => Get<UISprite>(name).spriteName;

    [Fact]
    public void PlayingAStage()
    {
        Start("st2");
        Do("wait 1", "tap WordsAdbance", "wait 1");
        Assert.Equal("ここは…ずいぶん汚れた部屋ね。", Said);
        Do("tap WordsAdbance");
        // A tap while a line is still being typed shows only part of the next line.
        Assert.NotEqual("壁の汚れがひどいわ。", Said);
        Do("tap WordsAdbance");
        // A second tap shows that line in full.
        Assert.Equal("壁の汚れがひどいわ。", Said);
        Do("tap WordsAdbance", "wait 1", "tap WordsClose", "tap Gimmic_UpItemBox", "wait 1");
        Assert.Equal(3.2f, X("UpItemBox"));
        Assert.Equal("箱があるわ。", Said);
        Do("tap BtnClose", "tap BtnLeft");
        // A shown close-up sits at x 3.2 and a hidden one at x -10.
        Assert.Equal(-10f, X("UpItemBox"));
        Assert.Equal("ui_roomname_6", Sprite("LocationName"));
        Do("tap BtnRight", "tap BtnRight", "tap st2_brush_1_ssitem");
        // The location name follows each move between rooms.
        Assert.Equal("ui_roomname_2", Sprite("LocationName"));
        Assert.Equal(3.2f, X("Item_st2_brush_1"));
        Do("tap Itemst2_brush_1", "tap OwnItemBox1");
        Assert.Equal("st2_brush_1", Sprite("OwnItem1"));
        Assert.Equal("ui_itembox_on", Sprite("OwnItemBox1"));
        Do("tap OwnItemBox1");
        // Tapping the selected slot again shows the item in the item view.
        Assert.Equal(3.2f, X("Item_st2_brush_1"));
        Do("wait 1", "tap OwnItemBox1");
        Assert.Equal(-20f, X("Item_st2_brush_1"));
        // After a second, the next tap hides the item view at x -20 and deselects the slot.
        Assert.Equal("ui_itembox_off", Sprite("OwnItemBox1"));
        Do("tap OwnItemBox1", "tap st2_wall", "wait 1");
        // With the brush selected, tapping the wall removes it, and the found-writing line is
        // shown.
        Assert.Null(Find("st2_wall"));
        Assert.Equal("汚れが落ちて、壁に何か書いてあるわ！", Said);
    }

    [Fact]
    public void TenkeyDialsWrapAndOkChecks()
    {
        Start("st2");
        Do(Stages1To5Tests.St2Opening);
        Do("tap Gimmic_UpItemBox", "tap Gimmic_UpTenkey", "wait 1", "tap TenkeyBtnDown0");
        // Down on dial 0 wraps it from 0 to 9.
        Assert.Equal("tenkey_n_9", Get<tk2dSprite>("TenkeyBtn0").GetCurrentSpriteDef().name);
        Do("tap TenkeyBtnUp0", "tap TenkeyBtn2", "tap TenkeyOkBtn", "wait 0.2", "tap TenkeyBtnUp0");
        Assert.Equal("違うみたい…。", Said);
        // The Up tap made while the wrong line shows leaves dial 0 at 0, so the dials ignore taps
        // during that line.
        Assert.Equal("tenkey_n_0", Get<tk2dSprite>("TenkeyBtn0").GetCurrentSpriteDef().name);
        Do("wait 1");
        Assert.Equal("答えを入力するみたいね。", Said);
        Do("tap TenkeyBtnUp0", "tap TenkeyBtnDown1", "tap TenkeyBtn2", "tap TenkeyBtn2", "tap TenkeyBtn2", "tap TenkeyBtn2", "tap TenkeyOkBtn");
        Assert.Equal("bg_door_lamp_open", Get<tk2dSprite>("TenkeyLamp").GetCurrentSpriteDef().name);
        // After the accepted entry the lamp opens, and every dial, Up, Down and OK button is
        // disabled.
        Assert.False(Find("TenkeyBtnUp0").collider.enabled || Find("TenkeyBtnDown2").collider.enabled || Find("TenkeyOkBtn").collider.enabled);
    }

    [Fact]
    public void MenuMemoHintReportReviewPause()
    {
        // A review address is saved before the start so that the review button has one to open.
        Start("st2", "reviewurl", "https://review.example/app");
        Do(Stages1To5Tests.St2Opening);
        Assert.Equal(9.6f, Find("ToolBar").transform.position.y);
        var action = Get<PlayerAction>("PlayerAction");
        Do("tap BtnMenu", "tap BtnTiltOn", "tap BtnSwipeOn");
        Assert.NotNull(Find("Menu"));
        Assert.True(Printed("ad rectangle show"));
        // The menu's tilt and swipe buttons switch the matching settings on PlayerAction, and the
        // off buttons switch them back.
        Assert.Equal(PlayerAction.isUseAccelerate.取得する, action.p_加速度は必要か);
        Assert.Equal(PlayerAction.isUseSwipe.使用する, action.p_スワイプを使うか);
        Do("tap BtnTiltOff", "tap BtnSwipeOff", "tap BtnHint");
        Assert.Equal(PlayerAction.isUseAccelerate.取得しない, action.p_加速度は必要か);
        Assert.Equal(PlayerAction.isUseSwipe.使用しない, action.p_スワイプを使うか);
        Assert.NotNull(Find("HintWebView"));
        // While the hint is open, the report button is gone.
        Assert.Null(Find("BtnReport"));
        Do("tap BtnHintClose", "tap BtnReport", "tap BtnReview", "tap BtnMenuClose");
        Assert.Null(Find("Hint"));
        Assert.True(Printed("OpenURL mailto:support@mail.example?subject="));
        Assert.True(Printed("OpenURL https://review.example/app"));
        // The report button opens a mail link, and the review button opens the saved address and
        // saves ReviewFin as Fin.
        Assert.Equal("Fin", PlayerPrefs.GetString("ReviewFin"));
        Assert.Null(Find("Menu"));
        // Closing the menu shows the toolbar icon ad.
        Assert.True(Printed("ad icon show ツールバーアイコン"));
        Do("tap MemoShowBtn", "wait 0.3");
        // On stage 2 the memo shown is stage 1's.
        Assert.Equal("st1_memo_up", Sprite("Memo"));
        Assert.Equal(1f, Get<UISprite>("Memo").color.a);
        Do("tap BtnMemoClose", "pause", "resume");
        Assert.Null(Find("Memo"));
        // A pause and resume shows the resume ad, and the memo is already closed.
        Assert.True(Printed("ad resume show"));
    }

    [Fact]
    public void StageClearSavesAndJointButtonsLoad()
    {
        // Each joint button is checked on a fresh play of stage 1.
        foreach (var (button, scene) in new[] { ("BtnNext", "st2"), ("BtnRetry", "st1"), ("JointHome", "Title"), ("JointSelect", "StageSelect") })
        {
            Start("st1");
            Do("send UIManager Next_Secene");
            Do(Stages1To5Tests.St1);
            Cleared(1);
            // The printed lines are cleared after the clear, so the scene check below sees only
            // the load caused by the button.
            Lines.Clear();
            Do("tap " + button, "wait 1");
            Assert.True(Printed("scene " + scene), button);
        }
    }

    [Fact]
    public void FadeClearWaitsForAClearButton()
    {
        Start("st1", "show_joint_type", "fade");
        Do(Stages1To5Tests.St1);
        // In fade mode ClearBtn0 is drawn at half alpha and ClearBtn1 takes taps.
        Assert.Equal(128f / 255f, Get<UI2DSprite>("ClearBtn0").color.a);
        Assert.True(Find("ClearBtn1").GetComponent<Collider2D>().enabled);
        Assert.False(Printed("saved ClearStage1"));
        Assert.Null(Find("Joint"));
        Do("tap ClearBtn1");
        // Nothing is saved and no joint panel appears until ClearBtn1 is tapped.
        Assert.True(Printed("saved ClearStage1 = Clear"));
        Assert.NotNull(Find("Joint"));
        Assert.Null(Find("ClearBtn0"));
    }

    [Fact]
    public void SavedFadeTimesSlowTheClearButtons()
    {
        var file = Path.GetTempFileName();
        // Each line of the settings file holds a type letter, a key and a value, separated by
        // tabs. The minimum and maximum fade times are both set to 3.
        File.WriteAllText(file, "f\tfadetime_clearbtn_min\t3\nf\tfadetime_clearbtn_max\t3\ns\tshow_joint_type\tfade");
        Start("st1");
        Player.Boot("st1", file);
        Do(Stages1To5Tests.St1);
        Do("wait 1", "tap ClearBtn1");
        // With the longer fade, a tap one second after play ends is ignored.
        Assert.False(Printed("saved ClearStage1"));
        Do("wait 1.5", "tap ClearBtn1");
        // The same tap made 1.5 seconds later saves the clear.
        Assert.True(Printed("saved ClearStage1 = Clear"));
        File.Delete(file);
    }

    [Fact]
    public void NestedCloseUpsStepBackAndCloseShowsTypingTextFirst()
    {
        Start("st2");
        Do(Stages1To5Tests.St2Opening);
        Do("tap Gimmic_UpItemBox", "tap Gimmic_UpTenkey", "tap BtnClose");
        Assert.Equal(3.2f, X("UpTenkey"));
        Assert.Equal("答えを入力するみたいね。", Said);
        // Each close steps back one close-up, from the tenkey to the box to the room. Closing the
        // tenkey shows the prompt line first.
        Do("tap BtnClose");
        Assert.Equal(-10f, X("UpTenkey"));
        Assert.Equal(3.2f, X("UpItemBox"));
        Do("wait 1", "tap BtnClose");
        Assert.Equal(-10f, X("UpItemBox"));
        Assert.NotNull(Find("BtnLeft"));
        Do("tap Gimmic_UpItemBox");
        // The text is emptied so that the box line seen after the wait must have been shown again.
        Get<Character>("Character").SetText("");
        Do("wait 1");
        Assert.Equal("箱があるわ。", Said);
        // Gimmick and item actions are sent straight to BtnManager to stack close-ups. Closing the
        // brush view with BtnClose2 returns to the tenkey and its line.
        Do("send BtnManager GimmicAction UpTenkey", "send BtnManager GimmicAction UpItemBox", "send BtnManager GimmicAction UpTenkey",
            "wait 1", "send BtnManager GimmicItemAction st2_brush_1", "wait 1", "tap BtnClose2", "wait 1");
        Assert.Equal("答えを入力するみたいね。", Said);
        Do("send BtnManager GimmicAction UpItemBox", "wait 1", "tap BtnClose");
        Assert.Equal(3.2f, X("UpItemBox"));
        // None of these nested steps may print an error.
        Assert.False(Printed("error"));
    }

    [Fact]
    public void ThreeItemSlotsTakeNoMoreAndRefillTheFirstFree()
    {
        Start("st2");
        Do("wait 1");
        var items = Get<ItemManager>("ItemManager");
        var pickUp1 = Engine.Objects.First(g => g.name == "Item1");
        items.ItemGet(1);
        items.ItemGet(2);
        items.ItemGet(0);
        Assert.True(items.isMaxItemStrage());
        // The pickup is made active again before each repeated ItemGet(1).
        pickUp1.SetActive(true);
        items.ItemGet(1);
        // With all three slots full, a fourth pickup changes nothing.
        Assert.Equal(new[] { "st2_brush_1", "st6_ball", "st2_brush_2" }, items.ItemName);
        items.UseItemViewDisable("st6_ball");
        pickUp1.SetActive(true);
        items.ItemGet(1);
        Assert.Equal(new[] { "st2_brush_1", "st2_brush_1", "st2_brush_2" }, items.ItemName);
        // Using st6_ball frees slot 2, and the next pickup fills it even though it duplicates slot
        // 1.
        Assert.Equal("st2_brush_1", Sprite("OwnItem2"));
    }

    [Fact]
    public void MemoButtonOnlyOnEvenStagesWithThePreviousMemo()
    {
        Start("st1");
        Assert.Null(Find("MemoShowBtn"));
        Start("st4");
        Assert.Equal("st3_memo", Sprite("Memo"));
        // Stage 1 has no memo button. Stage 4 has one, and it shows stage 3's memo.
        Assert.NotNull(Find("MemoShowBtn"));
    }
}
