// Stage 1: in room 4 a box stands in front of the memo until the phone is tilted; the memo's
// close-up holds the pick-up (Item0) that clears the stage.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St1(Rig rig)
    {
        var s = (Stage1)rig.Game;
        rig.Put(Tk("st1_memo_ssitem", "st1_memo", null, 0, 0, 2).Tap3D(), 4, 320, 300);
        s.Set("oneBox", rig.Put(Sr("OneBox", "st1_box", null, 0, 0, 1).Tap3D(200, 200), 4, 320, 300));
        rig.PickUp("st1_memo_up", 0);
    }
}
