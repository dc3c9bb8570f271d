// Stage 6: the locker's typed word, the cat, the candy pack's ball and the hint book.
using System.Linq;
using UnityEngine;
using Xunit;

public class St6Tests : Play
{
    void Begin(params string[] saved)
    {
        Start("st6", saved);
        Do("wait 2", "tap WordsAdbance", "wait 1", "tap WordsAdbance", "wait 1", "tap WordsClose");
    }


    [Fact]
    public void TypedWordOpensTheLockerAndClears()
    {
        Begin();
        // The locker is tapped again after the tenkey close-up is closed. Its open sprite is then
        // tapped to clear the stage.
        Do("tap RockerDoorClose", "wait 1", "type LUCKY", "tap TenkeyOkBtn", "wait 1", "tap BtnClose", "wait 1",
           "tap RockerDoorClose", "tap RockerDoorOpen", "wait 1");
        Cleared(6);
    }

    [Fact]
    public void WrongWordIsToldAndCatComesOnce()
    {
        Begin();
        Do("tap RockerDoorClose", "wait 1", "type HELLOWORLD", "tap TenkeyOkBtn", "wait 0.2");
        // Only the first five characters are kept: HELLO is printed, HELLOW never is.
        Assert.True(Printed("typed HELLO") && !Printed("typed HELLOW"));
        Assert.Equal("違うみたい…。", Said);
        Do("wait 1");
        // About a second after the wrong-answer line, the prompt line returns.
        Assert.Equal("答えを入力するみたいね。", Said);

        // Lowercase "cat" brings the cat. UpCat moves into place, Gimmic_UpCat becomes visible and
        // tappable, and the input is closed.
        Do("type cat", "tap TenkeyOkBtn", "wait 3");
        Assert.Equal(new Vector3(3.2f, 4.8f, -1), Find("UpCat").transform.position);
        Assert.Equal(1f, Get<SpriteRenderer>("Gimmic_UpCat").color.a);
        Assert.True(Get<Collider>("Gimmic_UpCat").enabled);
        Assert.Null(Find("UIInput"));
        // The mews so far are counted here so that a later check can show no new mew was added.
        int mews = Lines.Count(l => l == "SE 猫の鳴き声");

        // After the cat has come, typing CAT again is answered as wrong.
        Do("tap BtnClose", "wait 1", "tap RockerDoorClose", "wait 1", "type CAT", "tap TenkeyOkBtn", "wait 0.2");
        Assert.Equal("違うみたい…。", Said);
        Do("wait 2");
        Assert.Equal(mews, Lines.Count(l => l == "SE 猫の鳴き声"));
        // The mew count stays the same and the lamp stays closed, so the cat's answer works only
        // once.
        Assert.Equal("bg_door_lamp_close", Get<tk2dSprite>("TenkeyLamp").GetCurrentSpriteDef().name);
    }

    [Fact]
    public void BallIsSavedAndTheCandyIsGoneNextTime()
    {
        Begin();
        // The candy pack close-up gives the ball, and tapping it in the item view saves
        // Collection1.
        Do("tap BtnRight", "tap protectionssitem", "wait 1", "tap Upcandy", "wait 1", "tap Itemst6_ball", "wait 2");
        Assert.Equal("true", PlayerPrefs.GetString("Collection1", ""));
        Assert.False(Get<UISprite>("OwnItem1").enabled);
        Assert.Null(Find("protectionssitem"));
        // The pack's close-up is moved away to x -10 rather than destroyed.
        Assert.Equal(new Vector3(-10, 4.8f, -1), Get<Transform>("UpProtectionPack").position);

        // When the stage is restarted with Collection1 saved, the pack item is absent from the
        // start.
        Start("st6", "Collection1", "true");
        Do("wait 1");
        Assert.Null(Find("protectionssitem"));
    }

    [Fact]
    public void BookTurnsBothWaysWithTheHintOnPage2()
    {
        Begin();
        Do("tap Gimmic_UpBook", "wait 1", "tap BookRightSide", "wait 1");
        var book = Get<tk2dSprite>("Book");
        var hint = Get<SpriteRenderer>("HintPage");
        Assert.Equal("bg_book_up2", book.GetCurrentSpriteDef().name);
        Do("tap BookRightSide", "wait 1", "tap BookRightSide", "wait 1.5");
        // Three right turns from the first page reach the hint page, and its line is shown after
        // the turn.
        Assert.Equal(1f, hint.color.a);
        Assert.Equal("このページに何か書いてあるわ。ヒントかしら？", Said);
        Do("tap BookLeftSide", "wait 1");
        Assert.Equal(0f, hint.color.a);
        Do("tap BookLeftSide", "wait 1", "tap BookLeftSide", "wait 1");
        Assert.Equal(0f, hint.color.a);
        // One left turn hides the hint, and the fourth brings it back, so the pages cycle in
        // either direction.
        Do("tap BookLeftSide", "wait 1.5");
        Assert.Equal(1f, hint.color.a);

        Do("tap BtnClose", "wait 1");
        // Closing shows the first page's sprite again and hides the hint.
        Assert.Equal("bg_book_up1", book.GetCurrentSpriteDef().name);
        Assert.Equal(0f, hint.color.a);
        Do("tap Gimmic_UpBook", "wait 1", "tap BookRightSide", "wait 0.1");
        // Even so, one right turn after reopening shows the hint almost at once.
        Assert.Equal(1f, hint.color.a);
    }
}
