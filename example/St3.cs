// Stage 3: the light ball (room 0) goes into the floor lamp (room 1), whose held light plays the
// order of the picture's tap points; in the picture close-up (room 2) four single taps and a
// two-finger tap on points 2 and 3 drop the memo from behind the picture; the memo clears.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void St3(Rig rig)
    {
        var s = (Stage3)rig.Game;
        rig.Action.Set("スワイプを使うか", PlayerAction.isUseSwipe.使用する);
        rig.Put(Tk("UpLightBallssitem", "st3_light", null, 0, 0, 2).Tap3D(), 0, 320, 300);
        rig.PickUp("st3_light", 0);

        var lamp = rig.Put(Sr("BgFloorLamp", "st3_floor_lamp", null, 0, 0, 2).Tap3D(150, 300), 1, 320, 400);
        var lights = new SpriteRenderer[4];
        for (int i = 0; i < 4; i++)
            lights[i] = Sr("FloorLight" + i, "st3_floor_light_" + i, lamp.transform, -1.5f + i, 2.2f, -0.1f).Faded();
        var light = Obj("RoomLight", rig.Rooms[1], 3.2f, 6, 1).AddComponent<Light>();
        light.gameObject.SetActive(false);
        s.Set("bgLamp", lamp).Set("floorLight", lights).Set("roomLight", light)
            .Set("floorLightBase", Sr("FloorLightBase", "st3_floor_light_base", lamp.transform, 0, 2.2f, -0.05f).Faded());

        rig.Put(Tk("Gimmic_UpPicture0", "st3_picture", null, 0, 0, 1).Tap3D(300, 300), 2, 320, 600);
        var memo = rig.Put(Sr("st3_memo_ssitem", "st3_memo", null, 0, 0, 2).Tap3D(), 2, 320, 600);
        memo.gameObject.AddComponent<Animation>();
        memo.gameObject.AddComponent<DropClip>().end = new Vector3(3.2f, 1.8f, 2);
        s.Set("bgMemo", memo);
        var picture = rig.CloseUp("UpPicture0", "st3_picture_up").transform;
        var frame = Sr("UpPictureFrame", "st3_picture_frame", picture, 0, 0, -0.05f);
        frame.gameObject.AddComponent<Animation>();
        var points = new tk2dSprite[4];
        for (int i = 0; i < 4; i++)
            points[i] = Tk("tapPoint" + i, "", picture, i % 2 == 0 ? -1.5f : 1.5f, i < 2 ? 1.5f : -1.5f, -0.1f).Tap3D(200, 200);
        s.Set("upPicture", frame).Set("tapPoint", points);
        rig.PickUp("st3_memo", 1);
    }

    /// <summary>A drop clip (a memo's, the fireplace board's frame): once its animation has played, the object lies where the clip ends.</summary>
    class DropClip : MonoBehaviour
    {
        public Vector3 end;

        void Update()
        {
            if (animation.isPlaying) transform.localPosition = end;
        }
    }
}
