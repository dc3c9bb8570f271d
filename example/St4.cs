// Stage 4: the pattern close-up (room 0) takes its four buttons in the answer's order and opens the
// shelf (room 3), whose close-up holds the hanger; its pick-up clears the stage.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St4(Rig rig)
    {
        var s = (Stage4)rig.Game;
        var pattern = rig.CloseUp("UpTenkey", "st4_pattern_up").transform;
        var buttons = new SpriteRenderer[4];
        for (int i = 0; i < 4; i++)
            buttons[i] = Sr("PatternBtn" + i, "st4_pattern_" + i, pattern, i % 2 == 0 ? -1.2f : 1.2f, i < 2 ? 1.2f : -1.2f, -0.1f).Tap3D(200, 200);
        s.Set("patternBtns", buttons).Set("answer", new[] { 2, 0, 3, 1 })
            .Set("tenkeyLamp", Tk("TenkeyLamp", "bg_door_lamp_close", pattern, 0, 2.8f, -0.1f))
            .Set("tenkeyUpBtn", new tk2dSprite[0]).Set("tenkeyDownBtn", new tk2dSprite[0])
            .Set("bgTenkey", rig.Put(Sr("Gimmic_UpTenkey", "st4_pattern", null, 0, 0, 2).Tap3D(200, 200), 0, 320, 500));

        var shelf = rig.Put(Sr("Gimmic_UpShelfS", "st4_shelf", null, 0, 0, 2).Tap3D(250, 300), 3, 320, 400);
        shelf.collider.enabled = false;
        s.Set("bgShelfS", shelf);
        Tk("st4_hanger_ssitem", "st4_hanger", rig.CloseUp("UpShelfS", "st4_shelf_up").transform, 0, 0, -0.1f).Tap3D(200, 200);
        rig.PickUp("st4_hanger", 0);
    }
}
