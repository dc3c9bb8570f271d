// Stage 6: a locker opened by a typed word on its keypad, a candy pack with the ball in it,
// a cat that comes when "cat" is typed, and a book whose page 2 carries the hint.
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St6(Rig rig)
    {
        var s = (Stage6)rig.Game;

        // 部屋0: ロッカーと本
        var rockerClose = rig.Put(Sr("RockerDoorClose", "st6_rocker_close", null, 0, 0, 1).Tap3D(200, 400), 0, 200, 480);
        var rockerOpen = rig.Put(Sr("RockerDoorOpen", "st6_rocker_open", null, 0, 0, 1, false).Tap3D(200, 400), 0, 200, 480);
        rig.Put(Sr("Gimmic_UpBook", "st6_book", null, 0, 0, 1).Tap3D(150, 100), 0, 470, 400);

        // 部屋1: お菓子の包みと猫
        var candy = rig.Put(Sr("protectionssitem", "st6_candy", null, 0, 0, 1).Tap3D(150, 150), 1, 320, 450);
        var cat = rig.Put(Sr("Gimmic_UpCat", "st6_cat", null, 0, 0, 1).Tap3D(200, 200).Faded(), 1, 470, 300);
        cat.collider.enabled = false;

        // 文字入力の鍵: 入力欄はリグのもの、OKボタンとランプ
        var tenkey = rig.CloseUp("UpTenkey", "st6_tenkey_up");
        rig.Tenkey(Obj("TenkeyPad", tenkey.transform, 0, 1.5f, 0).transform);

        // 包みのアップ、中のボール
        var pack = rig.CloseUp("UpProtectionPack", "st6_candy_up");
        Sr("Upcandy", "st6_candy_open", pack.transform, 0, 0.5f, -0.1f).Tap3D(300, 300);
        rig.PickUp("st6_ball", 0);

        rig.CloseUp("UpCat", "st6_cat_up");

        // 本: 閉じるボタンに掛からないよう少し上に、右ページにヒント
        var book = rig.CloseUp("UpBook", "st6_book_up").transform;
        rig.Book(book);
        var hintPage = Sr("HintPage", "st6_book_hint", book, 1.6f, 0, -0.25f).Faded();

        s.Set("hintPage", hintPage).Set("bgCat", cat).Set("bgCandy", candy)
            .Set("rockerDoor", new[] { rockerClose, rockerOpen })
            .Set("textAnswer", new List<string> { "LUCKY" });
    }
}
