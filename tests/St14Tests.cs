// Stage 14 (35-switch panel, cushions, three tiles in order, fireplace board, bottle).
using System.Linq;
using UnityEngine;
using Xunit;

public class St14Tests : Play
{
    static readonly string[] Opening = { "wait 2", "tap WordsAdbance", "wait 1", "tap WordsAdbance", "wait 1", "tap WordsClose" };
    static readonly string[] Panel = { "tap Gimmic_UpTenkey", "wait 1" };
    /// <summary>
    /// These five marked switches are the only set that opens the drawer.
    /// </summary>
    static readonly string[] Marked = Switches(7, 14, 15, 21, 28);
    // 部屋0 → 部屋4: クッションをどかしてタイル4、引出しのタイルB、観葉植物のタイルA、暖炉へ
    static readonly string[] Tiles = { "wait 1", "tap BtnClose", "wait 1", "tap BtnRight", "tap st14_tile_4_ssitem", "wait 1",
        "tap st14_tile_4_ssitem", "wait 1", "tap Item0", "wait 1", "tap BtnRight", "tap Gimmic_UpShelfS", "wait 1",
        "tap st14_tile_B_ssitem", "wait 1", "tap Item2", "wait 1", "tap BtnClose", "wait 1", "tap BtnRight", "tap BtnRight",
        "tap st14_tile_A_ssitem", "wait 1", "tap Item1", "wait 1", "tap BtnLeft", "tap Gimmic_UpFirePlace", "wait 1" };

    /// <summary>
    /// Taps PushSwitch followed by each number, in the order given.
    /// </summary>
    static string[] Switches(params int[] no) => no.Select(i => "tap PushSwitch" + i).ToArray();

    /// <summary>The words window shows the line, or the part of it typed out so far.</summary>
    static bool Shows(string line) => Get<UILabel>("WordsText").text is string t && t.Length > 0 && line.StartsWith(t);

    // 所持欄 1..3 の順は タイル4・タイルB・タイルA
    static string[] Place(int tile0, int tile1, int tile2) => new[] { tile0, tile1, tile2 }
        .SelectMany((box, slot) => new[] { "tap OwnItemBox" + box, "tap SetTile" + slot }).ToArray();

    [Fact]
    public void PlayedFromStartToTheJointPanel()
    {
        Start("st14");
        Do(Opening);
        Do(Panel);
        Do(Marked);
        Do(Tiles);
        // This is the order that lays the board frame and brings out the bottle.
        Do(Place(3, 1, 2));
        Do("wait 1", "tap st14_board", "wait 1", "tap st14_bottol_ssitem", "wait 1", "tap Item3", "wait 1");

        Assert.True(Printed("anime BoardFrame"));
        Cleared(14);
    }

    [Fact]
    public void PanelOpensOnlyWithExactlyTheFiveMarkedSwitchesRed()
    {
        Start("st14");
        Do(Opening);
        Do(Panel);
        var drawer = Get<SpriteRenderer>("Gimmic_UpShelfS");
        // Each tap toggles a switch. Switch 0 tapped twice ends up off, so four marked switches
        // are red.
        Do(Switches(0, 0, 7, 14, 15, 21));
        Assert.False(drawer.collider.enabled);
        // Now there are six red switches, which is one too many, so the drawer stays shut.
        Do(Switches(3, 28));
        Assert.False(drawer.collider.enabled);
        Assert.Equal("st14_tenkey_btn_red", Get<tk2dSprite>("PushSwitch3").GetCurrentSpriteDef().name);
        Assert.Equal("st14_tenkey_btn", Get<tk2dSprite>("PushSwitch0").GetCurrentSpriteDef().name);

        // Turning 3 off leaves exactly the five marked switches red, so the drawer opens at once.
        // The lamp changes and the panel stops taking taps.
        Do(Switches(3));
        Assert.True(drawer.collider.enabled);
        Assert.True(Shows("引出しが開いたわ。"));
        Assert.Equal("bg_door_lamp_open", Get<tk2dSprite>("TenkeyLamp").GetCurrentSpriteDef().name);
        Assert.False(Get<Collider>("Gimmic_UpTenkey").enabled);
        // After opening, switches no longer toggle.
        Do(Switches(34));
        Assert.Equal("st14_tenkey_btn", Get<tk2dSprite>("PushSwitch34").GetCurrentSpriteDef().name);
    }

    [Fact]
    public void WrongTileOrderGivesTheTilesBackAndTheBoardStays()
    {
        Start("st14");
        Do(Opening);
        Do(Panel);
        Do(Marked);
        Do(Tiles);
        // The wrong order gives a line and the board stays in place, with no frame animation. The
        // bottle item stays at x = −20.
        Do(Place(1, 2, 3));
        Assert.True(Shows("違うみたい…。"));
        Do("wait 1", "tap st14_board", "wait 1", "tap st14_bottol_ssitem", "wait 1");
        Assert.Equal(-20f, Find("Item_st14_bottol").transform.position.x);

        // The tiles come back to the inventory in the order 4, A, B.
        Assert.Equal(new[] { "st14_tile_4", "st14_tile_A", "st14_tile_B" },
            new[] { 1, 2, 3 }.Select(i => Get<UISprite>("OwnItem" + i).spriteName));
        for (int i = 0; i < 3; i++)
        {
            var slot = Get<tk2dSprite>("SetTile" + i);
            // Each tile slot is emptied and hidden, but stays tappable for another try.
            Assert.False(slot.enabled);
            Assert.True(slot.collider.enabled);
        }
        Assert.False(Printed("anime BoardFrame"));
        Assert.Equal(1f, Get<SpriteRenderer>("st14_board").color.a);
    }
}
