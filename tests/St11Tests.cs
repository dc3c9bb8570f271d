// Stage 11: the text lock on the box, the film on the cat food pack, the cat's two rewards.
using UnityEngine;
using Xunit;

public class St11Tests : Play
{
    /// <summary>
    /// Steps through the two opening lines and closes the words window before the stage takes taps.
    /// </summary>
    void Open() => Do("wait 2", "tap WordsAdbance", "wait 1", "tap WordsAdbance", "wait 1", "tap WordsClose");

    /// <summary>
    /// Opens the close-up of an item, then takes the item into the inventory.
    /// </summary>
    void Pick(string ssitem, string item) => Do("tap " + ssitem, "wait 1", "tap " + item, "wait 1");


    /// <summary>
    /// While this blocking collider is on, the stage ignores taps until a response has finished.
    /// </summary>
    static bool Defence => Get<BtnManager>("BtnManager").defenceCollier.collider.enabled;

    [Fact]
    public void TheRightTextOpensTheBoxAndTheMemoClears()
    {
        Start("st11");
        Open();
        // Three left turns reach the box, and NYANKO is the text that opens it.
        Do("tap BtnLeft", "tap BtnLeft", "tap BtnLeft", "tap Gimmic_UpTenkey", "wait 1", "type NYANKO", "tap TenkeyOkBtn", "wait 1", "tap BtnClose");
        Pick("st11_memo_ssitem", "Itemst11_memo");
        Cleared(11);
    }

    [Fact]
    public void AWrongTextGivesItsLineAndLeavesTheBoxShut()
    {
        Start("st11");
        Open();
        var input = Get<UIInput>("UIInput");
        // characterLimit cuts typed text at 10 characters, so NYANKONYANKO becomes NYANKONYAN.
        Assert.Equal(10, input.characterLimit);
        Assert.Equal(36.5f, input.transform.localPosition.y, 3);
        Do("tap BtnLeft", "tap BtnLeft", "tap BtnLeft", "tap Gimmic_UpTenkey", "wait 1", "type NYANKONYANKO", "tap TenkeyOkBtn");
        Assert.Equal("NYANKONYAN", input.value);
        Assert.True(Printed("SE 不正解音"));
        Assert.True(Defence);
        // After 1.5 s the wrong-answer line has been typed out and the blocking collider is off
        // again.
        Do("wait 1.5");
        Assert.Equal("答えを入力するみたいね。", Said);
        Assert.False(Defence);
        // The memo stays untakeable because the box is still shut.
        Assert.False(Find("st11_memo_ssitem").collider.enabled);
        Do("tap BtnClose");
        // Closing removes the input field and lets the tenkey gimmick be tapped again.
        Assert.Null(Find("UIInput"));
        Assert.True(Find("Gimmic_UpTenkey").collider.enabled);
    }

    [Fact]
    public void TheFilmSetsOnlyWhenChosenAndThePackShowsItsLine()
    {
        Start("st11");
        Open();
        Do("tap BtnRight");
        Pick("st11_film_ss_1ssitem", "Itemst11_film");
        Do("tap Gimmic_UpCatfood", "wait 1");
        Pick("st11_catfood", "Itemst11_karikari");
        // Tapping SetFilm with no item chosen gives a line and leaves the film hidden.
        Do("tap st11_catfood", "wait 1", "tap SetFilm", "wait 1");
        var film = Get<SpriteRenderer>("SetFilm");
        Assert.False(film.enabled);
        Assert.Equal("袋の裏は何だか読みにくいわね…。", Said);
        // The film was picked first, so it sits in slot 1. Once set, it leaves that slot.
        Do("tap OwnItemBox1", "tap SetFilm", "wait 1");
        Assert.True(film.enabled);
        Assert.False(Get<UISprite>("OwnItem1").enabled);
        Do("tap st11_catfood_back", "wait 1");
        Assert.Equal("キャットフードの袋ね。裏にも何か書いてあるかしら。", Said);
        Do("tap st11_catfood", "wait 1");
        Assert.Equal("フィルムを重ねたら、袋の裏の文字が読めるわ！", Said);
    }

    [Fact]
    public void DryFoodBringsTheCandyAndTheDishWaitsForTheCat()
    {
        Start("st11");
        Open();
        Do("tap BtnRight", "tap Gimmic_UpCatfood", "wait 1");
        Pick("st11_catfood", "Itemst11_karikari");
        Do("tap BtnClose", "tap BtnLeft", "tap st11_cat_dish");
        // Tapping the dish with nothing chosen does not make the cat appear.
        Assert.False(Printed("anime Cat"));
        Do("tap OwnItemBox1", "tap st11_cat_dish", "wait 1");
        // Dry food brings the candy and not the ball, and the taps stay blocked for 4 s.
        Assert.NotNull(Find("Candyssitem"));
        Assert.Null(Find("st6_candyssitem"));
        Assert.True(Defence);
        Do("wait 4");
        Assert.False(Defence);
        Do("tap st11_cat_dish", "wait 1");
        Assert.Equal("猫が何か持ってきているわ。", Said);
        Do("tap WordsClose", "tap Candyssitem", "wait 1");
        Pick("st6_candy2", "Itemst6_ball_notCol");
        Assert.True(Printed("anime Cat: st11CatAway"));
        Assert.Null(Find("Candyssitem"));
        Assert.False(Get<UISprite>("OwnItem1").enabled);
        // Taking this ball does not save Collection3; only the ball the chicken brings does.
        Assert.Equal("", PlayerPrefs.GetString("Collection3", ""));
    }

    [Fact]
    public void ChickenBringsTheBallOnceAndIsGoneOnALaterPlay()
    {
        Start("st11");
        Open();
        Do("tap BtnRight", "tap BtnRight");
        Pick("st11_chikinssitem", "Itemst11_chikin");
        Do("tap BtnLeft", "tap BtnLeft", "tap OwnItemBox1", "tap st11_cat_dish", "wait 5");
        Assert.Null(Find("Candyssitem"));
        Do("tap st6_candyssitem", "wait 1");
        Pick("st6_candy", "Itemst6_ball");
        // The chicken's ball saves Collection3 as "true", and on a later play that flag removes
        // the chicken.
        Assert.Equal("true", PlayerPrefs.GetString("Collection3", ""));
        Assert.False(Get<UISprite>("OwnItem1").enabled);
        Start("st11", "Collection3", "true");
        Assert.Null(Find("st11_chikinssitem"));
    }
}
