// Stage 9: three paper pieces (two in the rooms, the third on page 2 of the book) pinned on the
// locker door with magnets; a tilt in room 1 then opens the locker, whose step, set under the
// memo in room 2, lets the memo be taken.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St9(Rig rig)
    {
        // The cast requires the rig's game script to be a Stage9.
        var s = (Stage9)rig.Game;

        // 部屋0: 紙切れ1と本、部屋2: 紙切れ2、高い所のメモと踏み台の置き場
        var papers = new SpriteRenderer[3];
        // papers holds the three pieces in order: two placed in rooms 0 and 2, and the third from
        // the book close-up.
        papers[0] = rig.Put(Sr("st9_memo_1_ss1ssitem", "st9_memo_1_ss1", null, 0, 0, 4).Tap3D(), 0, 150, 300);
        rig.Put(Tk("Gimmic_UpBook", "bg_st9_book", null, 0, 0, 4).Tap3D(150, 100), 0, 450, 350);
        papers[1] = rig.Put(Sr("st9_memo_2_ss1ssitem", "st9_memo_2_ss1", null, 0, 0, 4).Tap3D(), 2, 120, 200);
        rig.Put(Sr("st9_memo_ssitem", "st9_memo_high", null, 0, 0, 4).Tap3D(), 2, 320, 820);
        var setStep = rig.Put(Sr("SetStep", "st9_step_set", null, 0, 0, 4).Tap3D(200, 150), 2, 320, 250);
        // The step's place in room 2 is tappable but starts disabled.
        setStep.enabled = false;

        // 本のアップ: 3ページ目(ページ2)に紙切れ3
        var book = rig.CloseUp("UpBook", "bg_st9_book_up");
        rig.Book(book.transform);
        // The third piece is made faded and hidden with its collider off, after the book is set up
        // on the close-up.
        papers[2] = Sr("st9_memo_3_ss1ssitem", "st9_memo_3_ss1", book.transform, 0, 2, -0.3f).Tap3D().Faded().Hidden();
        papers[2].collider.enabled = false;

        // 部屋1: ロッカー(閉)、開いたロッカーと中の踏み台
        var rocker = rig.Put(Tk("Gimmic_UpRocker", "bg_st9_rocker_close", null, 0, 0, 4).Tap3D(300, 600), 1, 320, 480);
        // The open locker is placed where the closed one is, at z 4.5 against 4, and starts
        // hidden. The step is its child.
        var openRocker = rig.Put(Sr("OpenRocker", "bg_st9_rocker_open", null, 0, 0, 4.5f), 1, 320, 480).Hidden();
        Sr("st9_step_ssitem", "st9_step", openRocker.transform, 0, -1.8f, -0.5f).Tap3D(150, 100);

        // ロッカーのアップ: 磁石3つ、紙を貼る場所3つ
        var up = rig.CloseUp("UpRocker", "bg_st9_rocker_up");
        var magnet = new SpriteRenderer[3];
        var bgMagnet = new SpriteRenderer[3];
        var setMagnet = new SpriteRenderer[3];
        var bgSetMagnet = new SpriteRenderer[3];
        var setPaper = new tk2dSprite[3];
        var bgSetPaper = new tk2dSprite[3];
        var setMemo = new tk2dSprite[3];
        for (int i = 0; i < 3; i++)
        {
            // x = (i − 1)·1.6 gives −1.6, 0 and 1.6 in the close-up. The room copies on the locker
            // use x/4 (−0.4, 0, 0.4), so index i means the same slot in all seven arrays.
            float x = (i - 1) * 1.6f;
            magnet[i] = Sr("Magnet" + i, "st9_magnet", up.transform, x, 2.6f, -0.2f);
            setMagnet[i] = Sr("SetMagnet" + i, "st9_magnet", up.transform, x, 1.9f, -0.3f).Hidden();
            setPaper[i] = Tk("PinnedPaper" + i, "st9_paper_pinned", up.transform, x, 1, -0.15f);
            setPaper[i].enabled = false;
            setMemo[i] = Tk("SetPaper" + i, "st9_paper_slot", up.transform, x, 1, -0.2f).Tap3D(140, 200);
            bgMagnet[i] = Sr("BgMagnet" + i, "st9_magnet_s", rocker.transform, x / 4, 1.6f, -0.2f);
            bgSetMagnet[i] = Sr("BgSetMagnet" + i, "st9_magnet_s", rocker.transform, x / 4, 1.2f, -0.3f).Hidden();
            bgSetPaper[i] = Tk("BgSetPaper" + i, "st9_paper_pinned_s", rocker.transform, x / 4, 1, -0.1f);
            bgSetPaper[i].enabled = false;
        }

        // アイテムのアップと拾う所: 見た目は "Item"+番号(ItemGet が探す)、タップ先はその子 "Item"+アイテム名
        rig.PickUp("st9_memo_1_ss2", 1);
        rig.PickUp("st9_memo_2_ss2", 2);
        rig.PickUp("st9_memo_3_ss2", 3);
        rig.PickUp("st9_step", 4);
        // The memo is picked up last but takes number 0. The three paper pieces take 1 to 3 and
        // the step 4.
        rig.PickUp("st9_memo", 0);

        s.Set("bgPaper", papers).Set("setPaper", setPaper).Set("bgSetPaper", bgSetPaper)
            .Set("magnet", magnet).Set("bgMagnet", bgMagnet).Set("setMagnet", setMagnet).Set("bgSetMagnet", bgSetMagnet)
            .Set("bgRocker", rocker).Set("openRocker", openRocker).Set("setMemo", setMemo);
    }
}
