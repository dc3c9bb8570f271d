// Stage 13: the glass puts the fire out and waters the cat's dish (the cat and a candy pack come
// on the next room move); the dial from the fireplace fits the phone, and seven digits (rubbed out
// of the note with the carbon) open the shelf with the memo.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St13(Rig rig)
    {
        // The cast requires the rig's game script to be a Stage13.
        var s = (Stage13)rig.Game;

        // 部屋0: 電話とコップ
        rig.Put(Tk("Gimmic_UpPhone", "st13_phone", null, 0, 0, 4).Tap3D(200, 160), 0, 200, 450);
        var bgDial = rig.Put(Sr("PhoneDial", "st13_phone_dial", null, 0, 0, 3.9f), 0, 200, 460);
        // The room view of the dial starts inactive. The socket on the phone close-up is tappable
        // but its sprite starts disabled.
        bgDial.SetActive(false);
        rig.Put(Tk("st13_glassitem", "st13_glass", null, 0, 0, 3).Tap3D(80, 120), 0, 480, 420);
        var phone = rig.CloseUp("UpPhone", "st13_phone_up");
        Sr("Set_dial", "st13_dial_set", phone.transform, 0, 0.4f, 0).Tap3D(200, 200).enabled = false;
        var dial = rig.CloseUp("UpDial", "st13_dial_up");
        var push = new SpriteRenderer[10];
        for (int i = 0; i < 10; i++)
        {
            // Ten push sprites sit in two rows of five. x = (i mod 5 − 2)·1.1, and y is 1.2 for i
            // below 5 and 0 otherwise, so i = 7 sits at (0, 0). Each uses Tap3D's default size and
            // starts disabled.
            push[i] = Sr("PushDial" + i, "st13_dial_push", dial.transform, (i % 5 - 2) * 1.1f, i < 5 ? 1.2f : 0, 0).Tap3D();
            push[i].enabled = false;
        }

        // 部屋1: 暖炉の火、奥にダイヤルと炭
        rig.Put(Tk("Gimmic_UpFirePlace", "st13_fireplace", null, 0, 0, 4).Tap3D(300, 260), 1, 320, 400);
        var flame = rig.Put(Sr("FireFlame", "st13_fire", null, 0, 0, 3.9f), 1, 320, 380);
        var fireUp = rig.CloseUp("UpFirePlace", "st13_fireplace_up");
        var fire = Sr("Fire", "st13_fire_up", fireUp.transform, 0, 0, -0.2f).Tap3D(400, 300);
        Tk("st13_dial_ssitem", "st13_dial", fireUp.transform, -0.8f, 0, 0).Tap3D();
        Tk("st13_sumissitem", "st13_sumi", fireUp.transform, 0.8f, 0, 0).Tap3D();

        // 部屋2: 鍵のかかった棚、中にメモ
        var shelf = rig.Put(Sr("Gimmic_UpShelfS", "st13_shelf", null, 0, 0, 4).Tap3D(240, 200), 2, 320, 380);
        // The shelf picture is placed but its collider is off, so tapping it does nothing until
        // that changes.
        shelf.collider.enabled = false;
        var locker = rig.Put(Sr("ShelfLock", "st13_shelf_lock", null, 0, 0, 3.9f), 2, 320, 380);
        var shelfUp = rig.CloseUp("UpShelfS", "st13_shelf_up");
        Tk("st13_memo_ssitem", "st13_memo", shelfUp.transform, 0, 0, 0).Tap3D();

        // 部屋3: 猫の皿、水の後に猫とアメの包み
        rig.Put(Tk("st11_cat_dish", "st11_cat_dish", null, 0, 0, 3).Tap3D(140, 60), 3, 200, 250);
        // The cat starts faded with its collider off, and the candy starts inactive, though both
        // are already placed in room 3.
        var cat = rig.Put(Sr("Gimmic_UpCat", "st13_cat", null, 0, 0, 3.5f).Tap3D(200, 200).Faded(), 3, 420, 330);
        cat.collider.enabled = false;
        rig.CloseUp("UpCat", "st13_cat_up");
        var candy = rig.Put(Sr("st6_candyssitem", "st6_candy", null, 0, 0, 3).Tap3D(), 3, 420, 180);
        candy.SetActive(false);
        var pack = rig.CloseUp("UpProtectionPack", "st6_candy_up");
        var protection = Sr("Upcandy", "st6_candy_pack", pack.transform, 0, 0, 0).Tap3D(200, 200);

        // 部屋4: 歌のメモ（炭でこすると数字が出る）
        rig.Put(Tk("Gimmic_UpNote", "st13_note", null, 0, 0, 4).Tap3D(160, 200), 4, 320, 500);
        var note = rig.CloseUp("UpNote", "st13_note_up");
        // The hint sprite starts faded over the note close-up, yet it is tappable.
        Sr("WriteHint", "st13_hint_5820417", note.transform, 0, 0, 0).Tap3D(400, 300).Faded();

        // アイテムアップ（"Item" + StageManager.ThirteenStage の番号）
        string[] names = { "st13_glass", "st13_dial", "st13_sumi", "st13_memo", "st6_ball" };
        // Each name's array position is the number passed to PickUp, so the order sets the item
        // numbers: glass 0 through st6_ball 4.
        for (int i = 0; i < names.Length; i++)
            rig.PickUp(names[i], i);

        // answer holds seven digits in entry order. Both tenkey button arrays are passed empty.
        s.Set("bgDial", bgDial).Set("bgShelfS", shelf).Set("shelfSLocker", locker).Set("pushSprite", push)
            .Set("fire", new[] { flame, fire }).Set("protection", protection).Set("bgCat", cat).Set("bgCandy", candy)
            .Set("answer", new[] { 5, 8, 2, 0, 4, 1, 7 })
            .Set("tenkeyUpBtn", new tk2dSprite[0]).Set("tenkeyDownBtn", new tk2dSprite[0]);
    }
}
