// Stage 7: the opening line, the driver, the screws' order, the cover and the memo.
using UnityEngine;
using Xunit;

public class St7Tests : Play
{

    void ScrewsShown()
    {
        // Picks up the driver in the room to the right and selects it. Then it goes back, opens
        // the picture close-up and taps the picture to show its back with the screws.
        Do("tap BtnRight", "tap st7_driver_ssitem", "wait 1", "tap Itemst7_driver", "wait 1", "tap BtnLeft",
           "tap Gimmic_UpPicture1", "wait 1", "tap bg_picture_1_up", "wait 1");
    }

    [Fact]
    public void ScrewsInOrderOpenTheCoverAndTheMemoClears()
    {
        Start("st7");
        Do("wait 2");
        Assert.Equal("額縁がネジで留められている部屋ね。", Said);
        Do("tap WordsClose");
        ScrewsShown();
        // With the driver selected, the screws come out in the order 3, 1, 4, 2. Then the
        // picture's cover and the memo are taken.
        Do("tap OwnItemBox1", "tap st7_screw_3", "tap st7_screw_1", "tap st7_screw_4", "tap st7_screw_2", "wait 1",
           "tap st7_picture_close", "tap st7_memo_ss_2", "wait 1", "tap Itemst7_memo", "wait 1");
        Cleared(7);
    }

    [Fact]
    public void ScrewsNeedTheDriverAndAWrongOrderPutsThemBack()
    {
        Start("st7");
        Do("wait 2", "tap WordsClose");
        ScrewsShown();
        Do("tap BtnClose", "wait 1");
        // Closing the close-up leaves the picture's back showing.
        Assert.True(Get<SpriteRenderer>("bg_picture_1_up").gameObject.activeSelf);
        Do("tap Gimmic_UpPicture1", "wait 1", "tap bg_picture_1_up", "wait 1", "tap st7_screw_1");
        // With no driver selected, tapping a screw plays no removal sound.
        Assert.False(Printed("SE st7_ネジ外す"));

        Do("tap OwnItemBox1", "tap st7_screw_1", "tap st7_screw_2", "tap st7_screw_3");
        // A screw that has been taken out loses its collider.
        Assert.False(Get<Collider>("st7_screw_2").enabled);
        Do("tap st7_screw_4", "wait 0.4");
        Assert.Equal("外す順番が違うみたい。", Said);
        Do("wait 1");
        Assert.Equal("絵の裏に色の違うネジが4本あるわ。", Said);
        // A wrong fourth screw puts every screw back with its collider on.
        for (int i = 1; i <= 4; i++) Assert.True(Get<Collider>("st7_screw_" + i).enabled);
        // The cover stays locked after a wrong order.
        Assert.False(Get<Collider>("st7_picture_close").enabled);

        Do("tap st7_screw_3", "tap st7_screw_1", "tap st7_screw_4", "tap st7_screw_2", "wait 1");
        Assert.Null(Find("st7_screw_1"));
        Assert.False(Get<UISprite>("OwnItem1").enabled);
        Do("tap BtnClose", "wait 1", "tap Gimmic_UpPicture1", "wait 1");
        Assert.True(Find("st7_picture_close") != null);
        // Once the screws are out, reopening the picture shows the cover instead of the back, and
        // the driver has left slot 1.
        Assert.Null(Find("bg_picture_1_up"));
    }
}
