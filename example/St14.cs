// Stage 14: the 35-switch panel (the calendar's marked days) opens the drawer; the cushions move
// off a tile; the three tiles go on the fireplace board in the answer's order, then the board comes
// off and the bottle behind it ends the stage.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St14(Rig rig)
    {
        // The cast requires the rig's game script to be a Stage14.
        var s = (Stage14)rig.Game;

        // 部屋0: スイッチ盤とカレンダー
        var panel = rig.Put(Sr("Gimmic_UpTenkey", "st14_tenkey", null, 0, 0, 4).Tap3D(200, 200), 0, 200, 500);
        rig.Put(Tk("Gimmic_UpCalender", "st14_calender", null, 0, 0, 4).Tap3D(160, 200), 0, 470, 560);
        rig.CloseUp("UpCalender", "st14_calender_up");
        var grid = rig.CloseUp("UpTenkey", "st14_tenkey_up");
        var switches = new tk2dSprite[35];
        for (int i = 0; i < 35; i++)
            switches[i] = Tk("PushSwitch" + i, "st14_tenkey_btn", grid.transform, (i % 7 - 3) * 0.8f, 1.6f - i / 7 * 0.8f, 0).Tap3D(70, 70);
        var lamp = Tk("TenkeyLamp", "bg_door_lamp_close", grid.transform, 0, 2.6f, 0);

        // 部屋1: ソファのクッションの下にタイル
        var sofa = rig.Put(Tk("Sofa", "st14_sofa", null, 0, 0, 4), 1, 320, 300);
        // Only the right cushion takes taps. Both go to the script as cushion, left first.
        var cushions = new[]
        {
            Sr("SofaCushion", "st14_cushion_l", sofa.transform, -1, 0.26f, -0.5f),
            Sr("st14_cushion", "st14_cushion_r", sofa.transform, 1, 0, -0.5f).Tap3D(160, 100),
        };
        // The sofa tile shares the right cushion's x and sits behind it (z −0.2 against −0.5).
        var sofaTile = Sr("st14_tile_4_ssitem", "st14_tile_4", sofa.transform, 1, 0, -0.2f).Tap3D(60, 60);

        // 部屋2: 引出し（スイッチで開く）にタイル
        var shelf = rig.Put(Sr("Gimmic_UpShelfS", "st14_shelf", null, 0, 0, 4).Tap3D(240, 200), 2, 320, 380);
        // The shelf's collider is off, so its close-up cannot be opened from the room at load.
        shelf.collider.enabled = false;
        var drawer = rig.CloseUp("UpShelfS", "st14_shelf_up");
        Tk("st14_tile_B_ssitem", "st14_tile_B", drawer.transform, 0, 0, 0).Tap3D();

        // 部屋3: 暖炉の板（タイル3枚）と板の陰の瓶。板は枠のアニメーションで枠ごと外れる
        rig.Put(Tk("Gimmic_UpFirePlace", "st14_fireplace", null, 0, 0, 4).Tap3D(300, 260), 3, 320, 400);
        var fire = rig.CloseUp("UpFirePlace", "st14_fireplace_up");
        var frame = Sr("BoardFrame", "st14_board_frame", fire.transform, 0, 0.8f, -0.05f);
        frame.gameObject.AddComponent<Animation>();
        // The frame gets an Animation and a DropClip with end (0, −6, −0.05). The board is the
        // frame's child, so it moves with the frame.
        frame.gameObject.AddComponent<DropClip>().end = new Vector3(0, -6, -0.05f);
        var board = Sr("st14_board", "st14_board", frame.transform, 0, 0, -0.05f).Tap3D(360, 200);
        var slots = new tk2dSprite[3];
        for (int i = 0; i < 3; i++)
        {
            // The three slots sit at x −1.1, 0 and 1.1. Each has an empty sprite name and starts
            // disabled.
            slots[i] = Tk("SetTile" + i, "", fire.transform, (i - 1) * 1.1f, 0.8f, -0.2f).Tap3D();
            slots[i].enabled = false;
        }
        Tk("st14_bottol_ssitem", "st14_bottol", fire.transform, 0, 0.8f, 0).Tap3D(80, 120);

        // 部屋4: 観葉植物の陰にタイル
        rig.Put(Tk("st14_tile_A_ssitem", "st14_tile_A", null, 0, 0, 3).Tap3D(), 4, 480, 200);

        // アイテムアップ（"Item" + StageManager.FourteenStage の番号）
        string[] names = { "st14_tile_4", "st14_tile_A", "st14_tile_B", "st14_bottol" };
        var items = new SpriteRenderer[names.Length];
        // PickUp numbers follow names: tile_4 0, tile_A 1, tile_B 2, bottle 3. Only the first
        // three pickups go to items.
        for (int i = 0; i < names.Length; i++)
            items[i] = rig.PickUp(names[i], i);

        // tileAnswer names the tiles, in an order different from items: A, then 4, then B.
        s.Set("pushSwitch", switches).Set("bgTenkey", panel).Set("bgShelfS", shelf).Set("cushion", cushions)
            .Set("bgOnSofaTile", sofaTile).Set("panelBoard", new[] { board, frame }).Set("setTile", slots)
            .Set("items", new[] { items[0], items[1], items[2] }).Set("tenkeyLamp", lamp)
            .Set("tileAnswer", new[] { "st14_tile_A", "st14_tile_4", "st14_tile_B" });
    }
}
