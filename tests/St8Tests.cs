// Stage 8: the safe's number buttons, the tilt that shows the picture, the sauce and the balls.
using UnityEngine;
using Xunit;

public class St8Tests : Play
{
    void Begin(params string[] saved)
    {
        Start("st8", saved);
        Do("wait 2", "tap WordsAdbance", "wait 1", "tap WordsClose");
    }

    void Press(string digits)
    {
        // Taps one number button for each character of the string, in order.
        foreach (var d in digits) Do("tap InputNoBtn" + d);
    }

    static float Alpha(string name) => Get<SpriteRenderer>(name).color.a;

    [Fact]
    public void NumbersOpenTheSafeAndClear()
    {
        Begin();
        Do("tap Gimmic_UpSafe", "wait 1");
        // 5297 is the accepted number. The closed safe is tapped first, then its open sprite, to
        // clear the stage.
        Press("5297");
        Do("wait 0.5", "tap safe_close", "tap safe_open", "wait 1");
        Cleared(8);
    }

    [Fact]
    public void WrongNumbersAreToldAndStartAgain()
    {
        Begin();
        Do("tap Gimmic_UpSafe", "wait 1");
        Press("529");
        Do("tap safe_close");
        // After only three digits, tapping the closed safe does not open it.
        Assert.Null(Find("safe_open"));
        Press("1");
        Do("wait 0.2");
        // The fourth digit starts the check, and a wrong number shows the wrong-answer line.
        Assert.Equal("違うみたい…。", Get<UILabel>("WordsText").text);
        Do("wait 1");
        Press("5297");
        Do("wait 0.5");
        Assert.Equal("bg_door_lamp_open", Get<tk2dSprite>("TenkeyLamp").GetCurrentSpriteDef().name);
        Assert.False(Get<Collider>("InputNoBtn5").enabled);
        // After the wrong line, entry starts again from empty. The right number turns the lamp to
        // open, disables the number buttons and makes the closed safe tappable.
        Assert.True(Get<Collider>("safe_close").enabled);
    }

    [Fact]
    public void TiltShowsThePictureOnceInTheSafeAndTheSauceGoesOnAfter()
    {
        Begin();
        Do("tap BtnRight", "tap st8_sause_ssitem", "wait 1", "tap Itemst8_sause", "wait 1", "tap BtnLeft");
        Do("tilt 0 0.8 0", "wait 0.5", "tilt 0 0 0", "tap Gimmic_UpSafe", "wait 1", "tilt 0 0.7 0", "wait 1");
        // Neither a tilt made before the safe close-up is open nor a 0.7 tilt inside it shows the
        // steak picture.
        Assert.Equal(0f, Alpha("SteakPicture"));
        Do("tap OwnItemBox1", "tap OnSource", "wait 1");
        Assert.Equal(0f, Alpha("SourcePicture"));
        // The sauce used before the picture is shown puts nothing on and stays in slot 1.
        Assert.True(Get<UISprite>("OwnItem1").enabled);

        Do("tilt 0 0.8 0", "wait 1");
        Assert.Equal(1f, Alpha("SteakPicture"));
        Assert.Equal(1f, Alpha("HintNo0"));
        // Once the picture shows, tilt reading is switched off, so the tilt is used only once.
        Assert.Equal(PlayerAction.isUseAccelerate.取得しない, Get<PlayerAction>("PlayerAction").p_加速度は必要か);
        Do("tap OnSource", "wait 1");
        Assert.Equal(1f, Alpha("SourcePicture"));
        Assert.Null(Find("OnSource"));
        // The sauce now goes on, OnSource is removed and slot 1 is emptied.
        Assert.False(Get<UISprite>("OwnItem1").enabled);
    }

    [Fact]
    public void BallsAreSavedAndThePackIsGoneNextTime()
    {
        Begin();
        // Stage 8 uses the stage 6 candy item names, and its ball is saved as Collection2.
        Do("tap BtnRight", "tap st6_candyssitem", "wait 1", "tap Upcandy", "wait 1", "tap Itemst6_ball", "wait 2");
        Assert.Equal("true", PlayerPrefs.GetString("Collection2", ""));
        Assert.False(Get<UISprite>("OwnItem1").enabled);
        Assert.Null(Find("st6_candyssitem"));

        Begin("Collection2", "true");
        // When the stage is begun again with Collection2 saved, the pack is gone.
        Assert.Null(Find("st6_candyssitem"));
    }
}
