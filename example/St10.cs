// Stage 10: the book's direction characters tell the order to turn its pages (right, left,
// right), which brings up the hint page; the tenkey lock on the floor box opens it, and the vase
// inside clears the stage.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St10(Rig rig)
    {
        var s = (Stage10)rig.Game;

        // 部屋0: 本、部屋1: 大きな木箱とその錠(テンキー)
        rig.Put(Tk("Gimmic_UpBook", "bg_st10_book", null, 0, 0, 4).Tap3D(150, 100), 0, 450, 350);
        var floorBox = rig.Put(Sr("Gimmic_UpFloorBox", "bg_st10_floorbox", null, 0, 0, 4).Tap3D(400, 250), 1, 320, 300);
        floorBox.collider.enabled = false;
        var tenkeyLock = rig.Put(Sr("Gimmic_UpTenkey", "bg_st10_tenkey", null, 0, 0, 3.5f).Tap3D(), 1, 320, 300);

        // 本のアップ: 向きの文字(左右のページ)、めくる時の文字、ヒントのページ
        var book = rig.CloseUp("UpBook", "bg_st10_book_up");
        rig.Book(book.transform);
        var direct = new SpriteRenderer[2];
        var page = new SpriteRenderer[2];
        for (int i = 0; i < 2; i++)
        {
            direct[i] = Sr("DirectCharacter" + i, "st10_direct_" + i, book.transform, (i * 2 - 1) * 1.6f, 1.2f, -0.3f).Hidden();
            page[i] = Sr("PageCharacter" + i, "st10_page_char_" + i, book.transform, (i * 2 - 1) * 1.6f, 0, -0.25f).Faded();
        }
        var hint = Sr("HintPage", "st10_hint_page", book.transform, 0, 0, -0.3f).Faded();

        // テンキーと木箱のアップ
        rig.Tenkey(rig.CloseUp("UpTenkey", "bg_st10_tenkey_up").transform, 1, 9, 2);
        Sr("st10_vase_ssitem", "st10_vase", rig.CloseUp("UpFloorBox", "bg_st10_floorbox_up").transform, 0, 0.5f, -0.2f).Tap3D(150, 250);
        rig.PickUp("st10_vase", 0);

        s.Set("hitnPage", hint).Set("directCharacter", direct).Set("pageCharacter", page)
            .Set("bgTenkey", tenkeyLock).Set("bgFloorBox", floorBox).Set("answer", new[] { "Right", "Left", "Right" });
    }
}
