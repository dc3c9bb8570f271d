// Stage 15: the text lock and door, the wall covers and the two ending routes.
using UnityEngine;
using Xunit;

public class St15Tests : Play
{
    static readonly string[] AllBalls =
        { "Collection0", "true", "Collection1", "true", "Collection2", "true", "Collection3", "true", "Collection4", "true" };

    /// <summary>The stage's start through its opening talk.</summary>
    void Talk(params string[] saved)
    {
        Start("st15", saved);
        // Three advances and then a close take the player through the opening talk. The waits
        // between taps give each line time to show before the next tap.
        Do("wait 2", "tap WordsAdbance", "wait 1", "tap WordsAdbance", "wait 1", "tap WordsAdbance", "wait 1", "tap WordsClose");
    }

    /// <summary>The talk, the right text, the door opened, the handle taken, and on to the covers in room 1.</summary>
    void ToCovers(params string[] saved)
    {
        Talk(saved);
        // The door is tapped only after the input is closed with BtnClose. Then the handle is
        // picked up and tapped in the item view, and two moves right reach the room with the
        // covers.
        Do("tap Gimmic_UpTenkey", "type KITTY", "tap TenkeyOkBtn", "wait 1", "tap BtnClose", "tap BgDoor", "wait 1",
           "tap BtnLeft", "tap st15_handle_ssitem", "tap Itemst15_handle", "tap BtnRight", "tap BtnRight");
    }

    /// <summary>
    /// Returns the given default when the key was never saved, so an absent key is not read as a
    /// cleared stage or a set flag.
    /// </summary>
    static string Saved(string key) => PlayerPrefs.GetString(key, "");

    [Fact]
    public void WithoutTheBallsTheMarkLoadsBadEnd()
    {
        ToCovers();
        // Cover 2 opens only with the handle selected from slot 1. With no balls saved, its line
        // is closed and the mark is tapped, which leads to BadEnd.
        Do("tap OwnItemBox1", "tap st15_wall_Cover2", "wait 1", "tap WordsClose", "tap BtnLeft", "tap GoToNextMark", "wait 2");
        Assert.True(Printed("scene BadEnd"));
        // The bad route saves the same clear value and ending flag that the true route saves
        // further down.
        Assert.Equal("Clear", Saved("ClearStage15"));
        Assert.Equal("true", Saved("isEndingPlay"));
    }

    [Fact]
    public void WithTheBallsAndTheCatnipTheCatTalksThenTrueEnd()
    {
        ToCovers(AllBalls);
        Do("tap OwnItemBox1", "tap st15_wall_Cover2", "wait 1");
        Assert.Contains("全部ぴったり", Get<UILabel>("WordsText").text);
        Do("tap WordsClose", "tap st15_matatabi_ssitem", "tap Itemst15_matatabi", "tap BtnLeft", "tap GoToNextMark", "wait 2");
        var words = Get<UILabel>("WordsText");
        Assert.Equal("ニャー。そのマタタビ、いいにおいだニャ。", words.text);
        Assert.Equal("cat_font", words.bitmapFont.name);
        // The cat's line is drawn in its own font, and no character image is shown beside it.
        Assert.Null(Find("CharaImage"));
        Do("tap WordsAdbance", "wait 2", "tap WordsAdbance", "wait 2");
        // Advancing through the cat's lines loads nothing. The true end scene loads only after the
        // last line is closed.
        Assert.False(Printed("scene TrueEnd"));
        Do("tap WordsClose", "wait 2");
        Assert.True(Printed("scene TrueEnd"));
        Assert.Equal("Clear", Saved("ClearStage15"));
        Assert.Equal("true", Saved("isEndingPlay"));
    }

    [Fact]
    public void AWrongTextShowsItsLineThenTheOldOneAndTheDoorStaysShut()
    {
        Talk();
        Do("tap Gimmic_UpTenkey", "wait 1", "type KITTE", "tap TenkeyOkBtn");
        Assert.StartsWith("違う", Get<UILabel>("WordsText").text);
        Do("wait 1.5");
        Assert.Equal("答えを入力するみたいね。", Get<UILabel>("WordsText").text);
        var door = Get<tk2dSprite>("BgDoor");
        Assert.False(door.collider.enabled);

        // Five characters at most: the sixth on is cut off, so this is the right text.
        Do("type KITTYCAT", "tap TenkeyOkBtn", "wait 1", "tap BtnClose");
        // The printed "typed KITTY" shows that only the first five of the eight typed characters
        // were kept.
        Assert.True(Printed("typed KITTY"));
        Assert.Null(Find("UIInput"));
        Do("tap BgDoor", "wait 1");
        Assert.Equal("bg_door_open", door.GetCurrentSpriteDef().name);
        var mark = Get<tk2dSprite>("GoToNextMark");
        Assert.Equal(1f, mark.color.a);
        Assert.True(mark.collider.enabled);
        // After the door opens, the tenkey close-up button and the keyhole are both removed.
        Assert.Null(Find("Gimmic_UpTenkey"));
        Assert.Null(Find("BgKeyHall"));
    }

    [Fact]
    public void CoversNeedTheHandleCoverTwoCountsTheMissingBallsAndTheThirdTakesTheHandle()
    {
        // Balls 1 and 4 are left unsaved, which is why the cover's line below counts two missing.
        ToCovers("Collection0", "true", "Collection2", "true", "Collection3", "true");
        Do("tap st15_wall_Cover2");
        // A cover tapped without the handle selected stays in place.
        Assert.NotNull(Find("st15_wall_Cover2"));
        Do("tap OwnItemBox1", "tap st15_wall_Cover0");
        // Cover 0 opens without starting any talk.
        Assert.Null(Find("Words"));
        Do("tap st15_wall_Cover2", "wait 2");
        Assert.Contains("数が2つ足りない", Get<UILabel>("WordsText").text);
        // While balls are missing, no drawer appears and the balls sprite stays fully transparent.
        Assert.Null(Find("Drawer"));
        Assert.Equal(0f, Get<SpriteRenderer>("Balls").color.a);
        Do("tap WordsClose", "tap st15_wall_Cover1");
        // The third cover removes itself and empties slot 1, so the handle is used up.
        Assert.Null(Find("st15_wall_Cover1"));
        Assert.False(Get<UISprite>("OwnItem1").enabled);
    }
}
