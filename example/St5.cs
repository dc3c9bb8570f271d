// Stage 5: the glass (room 0), held selected, shows the four strings (room 1) in close-ups; then
// six taps on the floor lamp (room 2) drop the memo, whose pick-up clears the stage. The hint
// picture (room 0) turns over in its close-up.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St5(Rig rig)
    {
        var s = (Stage5)rig.Game;
        rig.Put(Tk("Gimmic_UpPicture0", "st5_picture", null, 0, 0, 2).Tap3D(200, 200), 0, 320, 650);
        s.Set("hintPicture", Tk("HintPicture", "st5_picture", rig.CloseUp("UpPicture0", "st5_picture_up").transform, 0, 0, -0.1f).Tap3D(300, 300));
        rig.Put(Tk("st5_glass_ssitem", "st5_glass", null, 0, 0, 2).Tap3D(), 0, 320, 300);
        rig.PickUp("st5_glass", 0);

        string[] strings = { "A", "L", "M", "P" };
        for (int i = 0; i < 4; i++)
        {
            rig.Put(Tk("BgString" + strings[i], "st5_string", null, 0, 0, 2).Tap3D(100, 400), 1, 140 + i * 120, 500);
            var up = rig.CloseUp("UpString" + strings[i], "st5_string_up").transform;
            up.GetChild(0).name = "StringBack" + strings[i]; // a tap on a name holding "UpString" would replay the line
            Tk("StringMark" + strings[i], "st5_string_mark_" + strings[i], up, 0, 0, -0.1f);
        }

        var lamp = rig.Put(Sr("BgFloorLamp", "st5_lamp", null, 0, 0, 2).Tap3D(150, 300), 2, 320, 500);
        lamp.gameObject.AddComponent<Animation>();
        var memo = rig.Put(Sr("st5_memo_ssitem", "st5_memo", null, 0, 0, 3).Tap3D(), 2, 320, 550);
        memo.gameObject.AddComponent<Animation>();
        memo.gameObject.AddComponent<DropClip>().end = new Vector3(3.2f, 1.8f, 2);
        s.Set("roomLamp", lamp).Set("bgMemo", memo);
        rig.PickUp("st5_memo", 1);
    }
}
