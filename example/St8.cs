// Stage 8: a safe with ten number buttons; tilting the device in its close-up shows a steak
// picture with the four digits, which the sauce is then poured on; a candy pack with the balls.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St8(Rig rig)
    {
        // The cast requires the rig's game script to be a Stage8.
        var s = (Stage8)rig.Game;

        // 部屋0: 金庫（閉・開の絵）
        var bgSafe = rig.Put(Obj("Gimmic_UpSafe", null, 0, 0, 1).transform.Tap3D(250, 250), 0, 320, 450);
        // bgSafe is a transform, so the closed and open safe pictures hang from it. The closed one
        // is listed first.
        var bgSafeDoor = new[] { Sr("BgSafeClose", "st8_safe_close", bgSafe), Sr("BgSafeOpen", "st8_safe_open", bgSafe, 0, 0, 0, false) };

        // 部屋1: ソースと包み
        rig.Put(Sr("st8_sause_ssitem", "st8_sause_ss", null, 0, 0, 1).Tap3D(120, 120), 1, 470, 300);
        var protection = rig.Put(Sr("st6_candyssitem", "st6_candy", null, 0, 0, 1).Tap3D(150, 150), 1, 170, 300);

        // 金庫のアップ: 上にステーキの絵と数字（傾けると出る）とソースをかける所、下に扉と数字ボタン
        var safe = rig.CloseUp("UpSafe", "st8_safe_up").transform;
        var steak = Sr("SteakPicture", "st8_steak", safe, 0, 2.6f, -0.1f).Faded();
        var source = Sr("SourcePicture", "st8_source", safe, 0, 2.6f, -0.12f).Faded();
        // One answer array drives both the hint sprites and tenkeyAnswer, so they always match:
        // HintNo0 shows st8_no_5.
        int[] answer = { 5, 2, 9, 7 };
        var hintNo = new SpriteRenderer[4];
        for (int i = 0; i < 4; i++)
            hintNo[i] = Sr("HintNo" + i, "st8_no_" + answer[i], safe, -0.9f + i * 0.6f, 2.6f, -0.15f).Faded();
        Obj("OnSource", safe, 0, 2.6f, -0.2f).transform.Tap3D(400, 150);
        var safeDoor = new[] { Sr("safe_close", "st8_safe_door_close", safe, 0, -0.3f, -0.1f).Tap3D(400, 400),
                               Sr("safe_open", "st8_safe_door_open", safe, 0, -0.3f, -0.1f, false).Tap3D(400, 400) };
        // The closed door's collider is off. The keypad below is a child of that door.
        safeDoor[0].collider.enabled = false;
        var door = safeDoor[0].transform;
        var bgTenkey = Tk("TenkeyBG", "st8_tenkey_bg", door, 0, 0, -0.05f).Tap3D(300, 380);
        var buttons = new SpriteRenderer[10];
        for (int n = 0; n < 10; n++)
        {
            // Digits 1 to 9 fill cells 0 to 8 row by row, and 0 takes cell 10. x = (cell mod
            // 3)·0.9 − 0.9 and y = 1.35 − (cell div 3)·0.9. So 0 goes to (0, −1.35) and 5 to cell
            // 4 at (0, 0.45).
            int cell = n == 0 ? 10 : n - 1;
            buttons[n] = Sr("InputNoBtn" + n, "st8_btn_" + n, door, cell % 3 * 0.9f - 0.9f, 1.35f - cell / 3 * 0.9f, -0.1f).Tap3D(80, 80);
        }
        var lamp = Tk("TenkeyLamp", "bg_door_lamp_close", door, 1.5f, 1.7f, -0.1f);

        // 包みのアップ、中のボール、ソース
        Sr("Upcandy", "st6_candy_open", rig.CloseUp("UpProtectionPack", "st6_candy_up").transform, 0, 0.5f, -0.1f).Tap3D(300, 300);
        // The pickup numbers are 2 and 0. Number 1 is not used here.
        rig.PickUp("st6_ball", 2);
        rig.PickUp("st8_sause", 0);

        s.Set("tenkeyUpBtn", new tk2dSprite[0]).Set("tenkeyDownBtn", new tk2dSprite[0]).Set("tenkeyLamp", lamp)
            .Set("tenkeyAnswer", answer);
        // A single steak and sauce picture are each wrapped in one-element arrays.
        s.Set("steakPicture", new[] { steak }).Set("source", new[] { source }).Set("inputNobBtn", buttons)
            .Set("hintNo", hintNo).Set("safeDoor", safeDoor).Set("bgSafeDoor", bgSafeDoor).Set("bgTenkey", bgTenkey)
            .Set("protection", protection);
    }
}
