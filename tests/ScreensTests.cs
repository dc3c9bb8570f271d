// The screens outside the stages, played through the example's scenes.
using UnityEngine;
using Xunit;

public class ScreensTests : Play
{
    /// <summary>
    /// Each round taps the named button and then waits the given time, written as text because Do
    /// takes script commands.
    /// </summary>
    void Taps(string name, int n, string wait)
    {
        for (int i = 0; i < n; i++) Do("tap " + name, "wait " + wait);
    }

    /// <summary>
    /// Reads the alpha channel of the UI2DSprite on the object with that name.
    /// </summary>
    static float Alpha(string name) => Get<UI2DSprite>(name).color.a;

    /// <summary>
    /// Tappable means the Collider2D on the object with that name is enabled.
    /// </summary>
    static bool TakesTaps(string name) => Get<Collider2D>(name).enabled;

    [Fact]
    public void OpeningStepsSixTapsToTitle()
    {
        Start("OP");
        // The 1.2 s wait lets the opening settle before the first tap is taken.
        Do("wait 1.2");
        Taps("BtnAdvance", 4, "1");
        // Four advances bring Effect to full opacity. Two more and a wait then switch to Title and
        // save isOpning as "true".
        Assert.Equal(1f, Alpha("Effect"));
        Taps("BtnAdvance", 2, "1");
        Do("wait 1");
        Assert.True(Printed("music OP_ED") && Printed("scene Title"));
        // This saved flag is the one that makes the skip button appear on a later opening.
        Assert.Equal("true", PlayerPrefs.GetString("isOpning"));
    }

    [Fact]
    public void TitleShowsPackageAndStartsStageOne()
    {
        Start("Title");
        // LightUp and StartCharacterAnime are sent directly so the light and character checks
        // don't depend on timing.
        Do("wait 1", "tap BtnPackageClose", "send TitleManager LightUp", "send TitleManager StartCharacterAnime");
        Assert.Equal(2.5f, Get<Light>("Light").intensity);
        Do("tap BtnStart", "wait 1");
        Assert.True(Printed("music タイトル") && Printed("ad package show") && Printed("ad package close"));
        Assert.True(Printed("anime Character: TitleCharacterScale") && Printed("scene st1"));
    }

    [Fact]
    public void StageSelectMarksClearsAndLoadsStage()
    {
        // Preferences are passed as name/value pairs. Only stage 2 is marked cleared.
        Start("StageSelect", "ClearStage2", "Clear");
        Do("wait 1");
        // Only ClearMark2 shows, so each mark follows its own stage's preference rather than every
        // stage below the one cleared.
        Assert.True(Find("ClearMark2") != null && Find("ClearMark1") == null);
        Do("tap st4", "wait 1", "tap st3", "wait 1");
        // With stage 2 cleared, tapping st4 loads nothing, while st3 loads.
        Assert.True(!Printed("scene st4") && Printed("scene st3"));
    }

    [Fact]
    public void BadEndStepsLinesThenResult()
    {
        Start("BadEnd");
        Do("wait 1");
        Taps("BtnAdvance", 4, "0.6");
        // After four advances the cat's eyes have started to show. Two more and a 4 s wait reach
        // the result scene with its own music.
        Assert.True(Alpha("CatEye") > 0);
        Taps("BtnAdvance", 2, "0.6");
        Do("wait 4");
        Assert.True(Printed("music バッドエンドのリザルト") && Printed("scene Result"));
        Assert.Equal("true", PlayerPrefs.GetString("isBadEnd"));
    }

    [Fact]
    public void TrueEndStepsLinesThenResult()
    {
        Start("TrueEnd");
        Do("wait 1");
        // The true ending needs five advances to reach Result and saves isTrueEnd.
        Taps("BtnAdvance", 5, "0.6");
        Do("wait 2");
        Assert.True(Printed("scene Result"));
        Assert.Equal("true", PlayerPrefs.GetString("isTrueEnd"));
    }

    [Fact]
    public void ResultReviewsAndGoesToSelect()
    {
        // reviewurl holds the address BtnReview opens. The review tap also saves ReviewFin as
        // "Fin".
        Start("Result", "reviewurl", "http://review");
        Do("wait 1", "tap BtnReview", "tap BtnSelect", "wait 1");
        Assert.Equal("Fin", PlayerPrefs.GetString("ReviewFin"));
        // Leaving through BtnSelect stops the music before StageSelect loads.
        Assert.True(Printed("OpenURL http://review") && Printed("music stopped") && Printed("scene StageSelect"));
    }

    [Fact]
    public void EndingSelectSwapsFontAndReplays()
    {
        // Both ending flags are set, so both replay buttons are live.
        Start("Ending", "isBadEnd", "true", "isTrueEnd", "true");
        Do("wait 1", "tap Font0", "wait 2", "tap Font0", "wait 2");
        // After the two taps on Font0, the first font is hidden and the second fully shown.
        Assert.True(Alpha("Font0") == 0 && Alpha("Font1") == 1);
        Do("tap BtnTrueEnd", "wait 1");
        Assert.True(Printed("scene TrueEnd"));
    }

    [Fact]
    public void AllClearRunsTextThenHome()
    {
        Start("AllClear");
        Do("wait 2", "tap BtnAdvance", "wait 1.2");
        // The first advance brings in the town picture and sets the text sprite to the second
        // line.
        Assert.Equal(1f, Get<tk2dSprite>("CastleTown").color.a);
        Assert.Equal("ed_st_25_02", Get<UISprite>("EdText").spriteName);
        Taps("BtnAdvance", 4, "1.2");
        Do("wait 1.5");
        // After four more advances the result background is opaque, and only then does BtnHome
        // take taps.
        Assert.True(Alpha("ResultBg") == 1 && TakesTaps("BtnHome"));
        Do("tap BtnHome", "wait 1");
        Assert.True(Printed("scene Title"));
    }

    [Fact]
    public void CollectionShowsOwnedItemsLines()
    {
        // Only Collection2 is owned, so only its button takes taps.
        Start("Collection", "Collection2", "true");
        Assert.True(TakesTaps("Collection2") && !TakesTaps("Collection0"));
        Do("tap Collection2", "wait 0.5");
        Assert.Equal("羽根のペンね。", Get<UILabel>("Text").text);
        Do("tap BtnTextClose", "wait 0.6");
        // Closing the text window removes TextBase from the scene, not just hiding it.
        Assert.Null(Find("TextBase"));
        Do("tap BtnHome", "wait 1");
        Assert.True(Printed("scene Title"));
    }

    [Fact]
    public void SkipShowsOnlyOnceTheStoryWasSeen()
    {
        Start("OP");
        Do("wait 1.2");
        // Without the isOpning flag the skip button never appears. The same test then restarts OP
        // with the flag set.
        Assert.Null(Find("BtnSkip"));
        Start("OP", "isOpning", "true");
        Do("wait 1.2", "tap BtnSkip", "wait 2");
        Assert.True(Printed("scene Title"));
    }

    [Fact]
    public void TitleEndingButtonOffUntilAnEndingWasPlayed()
    {
        Start("Title");
        Do("wait 1", "tap BtnPackageClose");
        // Until an ending has been played, the ending button is half transparent and untappable.
        // Tapping it does nothing, so the following BtnSelect still goes to StageSelect.
        Assert.True(!TakesTaps("BtnEnding") && Alpha("BtnEnding") == 0.5f);
        Do("tap BtnEnding", "tap BtnSelect", "wait 1");
        Assert.True(!Printed("scene Ending") && Printed("scene StageSelect"));
        Start("Title", "isEndingPlay", "true");
        Do("wait 1", "tap BtnPackageClose", "tap BtnEnding", "wait 1");
        Assert.True(Printed("scene Ending"));
    }

    [Fact]
    public void UnseenEndingButtonsAreOff()
    {
        Start("Ending", "isTrueEnd", "true");
        Do("wait 1");
        // Only the true ending was seen, so only its button takes taps. The tap on BtnBadEnd is
        // ignored and BtnTitle's tap goes through.
        Assert.True(!TakesTaps("BtnBadEnd") && TakesTaps("BtnTrueEnd"));
        Do("tap BtnBadEnd", "tap BtnTitle", "wait 1");
        Assert.True(!Printed("scene BadEnd") && Printed("scene Title"));
    }
}
