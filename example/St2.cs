// Stage 2: the deck brush (room 1) scrubs the wall (room 1) to show the code; in the box close-up
// (room 0) the lock opens the tenkey close-up, which takes the code and frees the box cover over the
// hand brush, whose pick-up clears the stage.
// The ball pack (room 5) opens to the ball of collection 0.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St2(Rig rig)
    {
        var s = (Stage2)rig.Game;
        rig.Put(Tk("Gimmic_UpItemBox", "st2_box", null, 0, 0, 2).Tap3D(200, 200), 0, 320, 400);
        var box = rig.CloseUp("UpItemBox", "st2_box_up").transform;
        s.Set("bgTenkey", Tk("Gimmic_UpTenkey", "st2_box_lock", box, 0, 2, -0.1f).Tap3D(200, 150));
        Tk("st2_brush_2_ssitem", "st2_brush_2", box, 0, -0.5f, -0.1f).Tap3D();
        Tk("ItemBoxCover", "st2_box_cover", box, 0, -0.5f, -0.2f).Tap3D(300, 200);
        rig.PickUp("st2_brush_2", 0);
        rig.Tenkey(rig.CloseUp("UpTenkey", "st2_tenkey_up").transform, 1, 9, 5);

        rig.Put(Tk("st2_brush_1_ssitem", "st2_brush_1", null, 0, 0, 2).Tap3D(), 1, 150, 400);
        rig.PickUp("st2_brush_1", 1);
        rig.Put(Tk("WallCode", "st2_wall_195", null, 0, 0, 3), 1, 450, 650);
        rig.Put(Sr("st2_wall", "st2_wall_dirt", null, 0, 0, 2).Tap3D(250, 250), 1, 450, 650);

        s.Set("protection", rig.Put(Sr("st6_candyssitem", "st6_candy_pack", null, 0, 0, 2).Tap3D(), 5, 320, 400));
        var pack = rig.CloseUp("UpProtectionPack", "st6_pack_up");
        Tk("st6_candy", "st6_candy", pack.transform, 0, 0, -0.1f).Tap3D(200, 200);
        rig.PickUp("st6_ball", 2);
    }
}
