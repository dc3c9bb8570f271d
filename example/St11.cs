// Stage 11: the cat's dish and the cat (room 0), the cat food pack whose back is read through the
// film and the film itself (room 1), the chicken (room 2), the box with its text lock that holds
// the memo (room 3); the candy pack and the ball pack the cat brings.
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St11(Rig rig)
    {
        var s = (Stage11)rig.Game;

        // 部屋0: 餌皿と猫、猫が持ってくる包み
        rig.Put(Sr("st11_cat_dish", "st11_cat_dish", null, 0, 0, 2).Tap3D(200, 100), 0, 320, 250);
        var dishFood = rig.Put(Sr("DishKarikari", "st11_dish_karikari", null, 0, 0, 1.9f).Faded(), 0, 320, 260);
        var dishChikin = rig.Put(Sr("DishChikin", "st11_dish_chikin", null, 0, 0, 1.9f).Faded(), 0, 320, 260);
        var cat = rig.Put(Sr("Cat", "st11_cat", null, 0, 0, 3), 0, 500, 500);
        cat.gameObject.AddComponent<Animation>();
        var carry = Sr("CatCarry", "st11_cat_carry", cat.transform, -0.6f, -0.4f, -0.1f);
        var candy = rig.Put(Sr("Candyssitem", "st6_candy2", null, 0, 0, 1.5f, false).Tap3D(), 0, 440, 420);
        var protection = rig.Put(Sr("st6_candyssitem", "st6_candy", null, 0, 0, 1.5f, false).Tap3D(), 0, 440, 420);

        // 部屋1: キャットフードの袋とフィルム
        rig.Put(Sr("Gimmic_UpCatfood", "st11_catfood_ss", null, 0, 0, 2).Tap3D(150, 200), 1, 200, 500);
        var film = rig.Put(Sr("st11_film_ss_1ssitem", "st11_film_ss_1", null, 0, 0, 2).Tap3D(), 1, 460, 400);

        // 部屋2: チキン
        var chikin = rig.Put(Sr("st11_chikinssitem", "st11_chikin_ss", null, 0, 0, 2).Tap3D(), 2, 320, 400);

        // 部屋3: 文字錠の箱（正解で中のメモが取れる）
        var boxLock = rig.Put(Sr("Gimmic_UpTenkey", "st11_box_lock", null, 0, 0, 2).Tap3D(200, 200), 3, 320, 450);
        var box = rig.Put(Sr("st11_memo_ssitem", "st11_box", null, 0, 0, 1.9f).Tap3D(200, 200), 3, 320, 450);
        box.collider.enabled = false;

        // 袋のアップ: 表、裏、裏に重ねるフィルム
        var packUp = rig.CloseUp("UpCatfood", "st11_catfood_up").transform;
        var front = Sr("st11_catfood", "st11_catfood_front", packUp, 0, 0.8f, -0.1f).Tap3D(300, 400);
        var back = Sr("st11_catfood_back", "st11_catfood_back", packUp, 0, 0.8f, -0.1f, false).Tap3D(300, 400);
        Sr("SetFilm", "st11_film_set", back.transform, 0, -1, -0.1f).Tap3D(150, 100).enabled = false;

        // 文字錠のアップ: OKボタンと箱のランプ
        var lockUp = rig.CloseUp("UpTenkey", "st11_lock_up").transform;
        var ok = Sr("TenkeyOkBtn", "tenkey_ok", lockUp, 0, -1.2f, -0.1f).Tap3D();
        var lamp = Tk("TenkeyLamp", "bg_door_lamp_close", lockUp, 0, 2, -0.1f);

        // 猫が持ってくる包みのアップ
        Sr("st6_candy2", "st6_candy2_up", rig.CloseUp("UpCandyPack", "st11_pack_up").transform, 0, 0.8f, -0.1f).Tap3D(200, 200);
        Sr("st6_candy", "st6_candy_up", rig.CloseUp("UpProtectionPack", "st11_pack_up").transform, 0, 0.8f, -0.1f).Tap3D(200, 200);

        // アイテム: 番号は Stage11 の ItemGet の番号
        var items = new[] { "st11_karikari", "st11_film", "st6_ball_notCol", "st11_memo", "st6_ball", "st11_chikin" };
        for (int i = 0; i < items.Length; i++)
        {
            var pick = rig.PickUp(items[i], i);
            if (i == 2) pick.sprite = new Sprite { name = "st6_candy2" }; // 包みの中身: GetCandy がこの名前で使い終える
        }

        s.Set("catFoodPack", new[] { front, back }).Set("bgCatFood", dishFood).Set("bgCatFoodChikin", dishChikin)
            .Set("bgCat", cat).Set("bgCandy", carry).Set("bgChikin", chikin).Set("candy", candy).Set("protection", protection)
            .Set("bgTenkey", boxLock).Set("bgBox", box).Set("bgFilm", film);
        s.Set("tnkeyOkBtn", ok).Set("tenkeyLamp", lamp).Set("tenkeyUpBtn", new tk2dSprite[0]).Set("tenkeyDownBtn", new tk2dSprite[0])
            .Set("textAnswer", new List<string> { "NYANKO" });
    }
}
