// Stage 12: the ringing phone (room 0) whose receiver plays the melody, and the piano (room 1)
// whose seven white and six black keys, played in the melody's order, bring out the box with the
// vase.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St12(Rig rig)
    {
        // The cast assumes the rig's game script is a Stage12.
        var s = (Stage12)rig.Game;

        // 部屋0: 電話と着信の演出、部屋1: ピアノ
        rig.Put(Sr("Gimmic_UpPhone", "st12_phone_ss", null, 0, 0, 2).Tap3D(200, 150), 0, 320, 400);
        // The ring effect sits at z 1.9, just in front of the phone at z 2, and slightly offset
        // from it.
        var ring = rig.Put(Tk("PhoneSoundEffect", "st12_phone_sound", null, 0, 0, 1.9f), 0, 420, 500);
        ring.gameObject.AddComponent<Animation>().clip = "PhoneSoundEffect";
        rig.Put(Sr("Gimmic_UpPiano", "st12_piano_ss", null, 0, 0, 2).Tap3D(300, 200), 1, 320, 400);

        // 電話のアップ: 鳴っている電話、受話器を取った電話と音の演出
        var phoneUp = rig.CloseUp("UpPhone", "st12_phone_up").transform;
        // The ringing phone and the taken receiver share one spot. upPhone lists them in that
        // order: ringing first, taken second.
        var phone = Sr("st12_phone0", "st12_phone0", phoneUp, 0, 0.5f, -0.1f).Tap3D(300, 200);
        phone.gameObject.AddComponent<Animation>().clip = "PhoneShake";
        var taken = Sr("st12_phone1", "st12_phone1", phoneUp, 0, 0.5f, -0.1f, false);
        var sound = Sr("SoundVisile", "st12_sound_visile", taken.transform, 1.2f, 1, -0.1f).gameObject;
        sound.AddComponent<Animation>().clip = "st12phoneSoundEffect";

        // ピアノのアップ: 白鍵 W0..W6（レ～ド）、黒鍵 B0..B5（ド#～ド#）、押すと光る面、正解で出る箱
        var pianoUp = rig.CloseUp("UpPiano", "st12_piano_up").transform;
        var white = new SpriteRenderer[7];
        for (int i = 0; i < white.Length; i++)
        {
            // White key x = (i − 3)·0.8, so W0 to W6 run from −2.4 to 2.4, with W3 at 0. Each
            // key's push sprite is its child and starts disabled.
            var key = Sr("PianoPushsW" + i, "st12_key_w", pianoUp, (i - 3) * 0.8f, -0.3f, -0.1f).Tap3D(76, 300);
            white[i] = Sr("KeyW" + i + "Push", "st12_key_w_push", key.transform, 0, 0, -0.05f);
            white[i].enabled = false;
        }
        // The black keys sit at midpoints between white keys, but the table skips −1.2 and 2.0, so
        // those gaps have no black key.
        float[] blackX = { -2.8f, -2.0f, -0.4f, 0.4f, 1.2f, 2.8f };
        var black = new SpriteRenderer[blackX.Length];
        for (int i = 0; i < black.Length; i++)
        {
            var key = Sr("PianoPushsB" + i, "st12_key_b", pianoUp, blackX[i], 0.6f, -0.3f).Tap3D(50, 140);
            black[i] = Sr("KeyB" + i + "Push", "st12_key_b_push", key.transform, 0, 0, -0.05f);
            black[i].enabled = false;
        }
        var box = Sr("PianoBox", "st12_piano_box", pianoUp, 0, 2.4f, -0.1f, false);
        Sr("st12_tsubossitem", "st12_tsubo_ss", box.transform, 0, 0, -0.1f).Tap3D(150, 150);

        // 壷のアイテム
        rig.PickUp("st12_tsubo", 0);

        // The answer strings follow the W/B and index form of the key names PianoPushsW{i} and
        // PianoPushsB{i}. Reordering the key loops therefore changes what each answer entry names.
        s.Set("soundVisileEffect", sound.AddComponent<SoundVisileEffect>()).Set("phoneSoundEffect", ring)
            .Set("upPhone", new[] { phone, taken }).Set("typeBKey", black).Set("typeWKey", white).Set("pianoBox", box)
            .Set("answer", new[] { "W4", "B2", "W2", "W0" });
    }
}
