// Stage 7: a driver, a picture whose back holds four coloured screws taken out in the answer's
// order, and the cover behind them that hides the memo.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St7(Rig rig)
    {
        // The cast requires the rig's game script to be a Stage7.
        var s = (Stage7)rig.Game;

        rig.Put(Sr("Gimmic_UpPicture1", "st7_picture", null, 0, 0, 1).Tap3D(250, 200), 0, 320, 600);
        rig.Put(Sr("st7_driver_ssitem", "st7_driver_ss", null, 0, 0, 1).Tap3D(120, 120), 1, 470, 300);

        // 額縁のアップ: 表の絵、裏返すとネジ4本と蓋、蓋の奥にメモ
        var picture = rig.CloseUp("UpPicture1", "st7_picture_up").transform;
        var front = Sr("bg_picture_1_up", "st7_picture_front", picture, 0, 0.8f, -0.1f).Tap3D(400, 400);
        // The back's children are stacked by z: open cover −0.02, memo −0.05, closed cover −0.1
        // and screws −0.2. The screws are frontmost.
        var back = Sr("BackPicture", "st7_picture_back", picture, 0, 0.8f, -0.1f, false);
        var coverOpen = Sr("st7_picture_open", "st7_picture_open", back.transform, 0, 0, -0.02f, false);
        var memo = Sr("st7_memo_ss_2", "st7_memo_ss", back.transform, 0, 0, -0.05f).Tap3D(150, 150);
        // The memo and the closed cover both start with their colliders off.
        memo.collider.enabled = false;
        var cover = Sr("st7_picture_close", "st7_picture_close", back.transform, 0, 0, -0.1f).Tap3D(400, 400);
        cover.collider.enabled = false;
        string[] colors = { "red", "blue", "green", "yellow" };
        var screws = new SpriteRenderer[4];
        // Screw i has x −1.4 when i is even and 1.4 when odd, and y 1.4 when i < 2, otherwise
        // −1.4. So red is top left, blue top right, green bottom left and yellow bottom right.
        // Names count from 1.
        for (int i = 0; i < 4; i++)
            screws[i] = Sr("st7_screw_" + (i + 1), "st7_screw_" + colors[i], back.transform,
                i % 2 == 0 ? -1.4f : 1.4f, i < 2 ? 1.4f : -1.4f, -0.2f).Tap3D();

        rig.PickUp("st7_driver", 0);
        rig.PickUp("st7_memo", 1);

        // answerColor uses the same 1-based numbers as the screw names st7_screw_1 to st7_screw_4.
        s.Set("frontPicture", front).Set("backPicture", back).Set("frameCover", new[] { cover, coverOpen })
            .Set("bgMemo", memo).Set("screw", screws).Set("answerColor", new[] { "3", "1", "4", "2" });
    }
}
