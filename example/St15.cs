// Stage 15: the text lock and the door in room 0 with the keyhole, three wall covers in room 1
// (the drawer with the ball holes behind cover 2, the catnip inside it), the handle in room 5.
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St15(Rig rig)
    {
        var s = (Stage15)rig.Game;

        // 文字鍵・扉・鍵穴
        var tenkey = Sr("Gimmic_UpTenkey", "st15_tenkey", null, 0, 0, 2).Tap3D(160, 120);
        rig.Put(tenkey, 0, 320, 420);
        rig.Tenkey(rig.CloseUp("UpTenkey", "st15_tenkey_up").transform);
        var mark = rig.Door(0, 320, 720);
        mark.transform.parent.collider.enabled = false;
        var keyHall = rig.Put(Sr("BgKeyHall", "st15_keyhall", null, 0, 0, 2).Tap3D(60, 60), 0, 390, 620);
        var keyHallUp = rig.CloseUp("UpKeyHall", "st15_keyhall_up");
        var catEye = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            catEye[i] = Tk("CatEye" + i, "st15_cat_eye", keyHallUp.transform, -0.6f + i * 1.2f, 0, -0.1f).gameObject;
            catEye[i].AddComponent<Animation>();
        }

        // 壁のカバー・ボールの穴・引き出し
        for (int i = 0; i < 3; i++)
            rig.Put(Sr("st15_wall_Cover" + i, "st15_wall_cover", null, 0, 0, 2).Tap3D(140, 140), 1, 160 * (i + 1), 500);
        var balls = rig.Put(Sr("Balls", "st15_balls", null, 0, 0, 3), 1, 480, 500).Faded();
        var drawer = rig.Put(Sr("Drawer", "st15_drawer_open", null, 0, 0, 3).Hidden(), 1, 480, 300);
        Sr("st15_matatabi_ssitem", "st15_matatabi", drawer.transform, 0, 0, -0.5f).Tap3D();

        // 取っ手
        rig.Put(Sr("st15_handle_ssitem", "st15_handle", null, 0, 0, 2).Tap3D(), 5, 320, 200);

        // アイテムアップ: "Item" + 番号が拾う絵、その上の "Item" + 名前 がタップ先
        string[] items = { "st15_handle", "st15_matatabi" };
        for (int i = 0; i < items.Length; i++)
            rig.PickUp(items[i], i);


        s.Set("bgTenkey", tenkey).Set("bgKeyHall", keyHall).Set("catEye", catEye).Set("balls", balls).Set("drawer", drawer)
            .Set("catFont", new UIFont { name = "cat_font" }).Set("textAnswer", new List<string> { "KITTY" });
    }
}
