// The rig that every stage scene shares: the managers, cameras, rooms BG0..BG6, the close-up
// holders Gimmic and GimmicItem, item slots, buttons, words window, menu, hint, memo, input field,
// defence colliders, fade, joint panel and clear buttons; and the tenkey, book and door parts that
// GameManager drives, built where a stage uses them.
//
// Depth: world objects (3D colliders) put rooms at z 0..5, close-ups at -1, item close-ups at -2,
// the words collider at -3.5, the defence at -4 and the menu collider at -5. UI objects (2D
// colliders) are at -6 (buttons) to -9.5 (clear buttons), the UI defence at -8 and the fade at -9.
using System;
using System.IO;
using UnityEngine;
using static Build;

public class Rig
{
    const float W = 640, H = 960;
    static string gameDataJson;

    public GameManager Game;
    public PlayerAction Action;
    public Transform[] Rooms = new Transform[7];
    public Transform Gimmic, GimmicItem;

    public static Rig Build(int stage)
    {
        var rig = new Rig();
        var uiCamera = Cameras();

        for (int i = 0; i < 7; i++)
        {
            rig.Rooms[i] = Obj("BG" + i, null, i * 10, 0, 0).transform;
            Tk("RoomBG" + i, "bg_st" + stage + "_" + i, rig.Rooms[i], 3.2f, 4.8f, 5);
        }
        rig.Gimmic = Obj("Gimmic").transform;
        rig.GimmicItem = Obj("GimmicItem").transform;

        var defence = Tk("DefenceCollider", "", null, 3.2f, 4.8f, -4).Tap3D(W, H).Faded();
        var wordsCollider = Obj("WordsCollider", null, 3.2f, 4.8f, -3.5f).transform.Tap3D(W, H).gameObject;
        wordsCollider.collider.enabled = false;
        var menuCollider = Obj("MenuCollider", null, 3.2f, 4.8f, -5).transform.Tap3D(W, H).gameObject;
        menuCollider.collider.enabled = false;
        var flashLight = Obj("FlashLight", null, 3.2f, 4.8f, -1).AddComponent<Light>();
        var tkFade = Tk("FadeAnime", "fade_black", null, 3.2f, 4.8f, -4.5f).Faded();

        // 管理スクリプト
        var game = rig.Game = (GameManager)typeof(GameObject).GetMethod("AddComponent")
            .MakeGenericMethod(typeof(GameManager).Assembly.GetType("Stage" + stage)).Invoke(Obj("GameManager"), null);
        var btn = Obj("BtnManager").AddComponent<BtnManager>();
        var ui = Obj("UIManager").AddComponent<UIManager>();
        var chara = Obj("Character").AddComponent<Character>();
        Obj("StageManager").AddComponent<StageManager>();
        Obj("ItemManager").AddComponent<ItemManager>();
        var action = rig.Action = Obj("PlayerAction").AddComponent<PlayerAction>();
        SceneChanger();

        // 部屋移動・閉じるボタン
        var toolBar = Obj("ToolBar", null, 0, 0, -6); // ToolBarManager pins it to the top
        toolBar.AddComponent<ToolBarManager>();
        btn.btn = new[]
        {
            UISprite("BtnLeft", "ui_arrow_l", null, 0.5f, 4.8f, -6).Tap2D(),
            UISprite("BtnRight", "ui_arrow_r", null, 5.9f, 4.8f, -6).Tap2D(),
            UISprite("BtnClose", "ui_close", null, 3.2f, 1.9f, -6).Tap2D(),
            UISprite("BtnClose2", "ui_close", null, 3.2f, 1.9f, -6.1f).Tap2D(),
        };
        var btnMenu = UI2D("BtnMenu", toolBar.transform, 0.6f, -0.5f).Button(() => btn.OnOpenMenu());
        var memoShowBtn = UI2D("MemoShowBtn", toolBar.transform, 1.8f, -0.5f).Button(() => ui.OnShowMemo());
        var locationName = UISprite("LocationName", "ui_roomname_1", toolBar.transform, 4.4f, -0.5f);
        var menuStageNo = UISprite("MenuStageNo", "", toolBar.transform, 3.2f, -0.5f);

        // アイテム欄
        for (int i = 1; i <= 3; i++)
        {
            UISprite("OwnItemBox" + i, "ui_itembox_off", null, 1.2f + (i - 1) * 1.2f, 0.6f, -6).Tap2D();
            UISprite("OwnItem" + i, "", null, 1.2f + (i - 1) * 1.2f, 0.6f, -6.1f).enabled = false;
        }

        // セリフ窓
        var words = UISprite("Words", "ui_words_window", null, 3.2f, 2.6f, -6.5f);
        var wordsText = Label("WordsText", "", words.transform, 0, 0, -0.1f);
        var charaImage = UISprite("CharaImage", "chara", words.transform, -2.4f, 0.9f, -0.1f);
        var face = UISprite("Face", "chara_face", charaImage.transform, 0, 0, -0.1f);
        btn.wordsClose = UISprite("WordsClose", "ui_words_close", words.transform, 2.6f, -0.8f, -0.1f).Tap2D();
        btn.wordsAdbance = UISprite("WordsAdbance", "ui_words_next", words.transform, 2.6f, -0.8f, -0.1f).Tap2D();
        btn.wordsCollider = wordsCollider;
        if (gameDataJson == null) gameDataJson = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameData.json"));
        var gameData = ScriptableObject.CreateInstance<GameData>();
        JsonUtility.FromJsonOverwrite(gameDataJson, gameData);
        chara.words = words.gameObject;
        chara.Set("gameData", gameData).Set("charaImage", charaImage).Set("face", face).Set("wordsText", wordsText)
            .Set("textDispMode", GameTextData.TextDispMode.interval).Set("intervalCharacterDisp", 0.05f);

        // メニュー
        var menu = UISprite("Menu", "ui_menu_bg", null, 3.2f, 4.8f, -7);
        UI2D("BtnMenuClose", menu.transform, 2.6f, 3.8f, -0.1f).Button(() => btn.OnCloseMenu());
        var jointStageNo = UISprite("JointStageNo", "", null, 3.2f, 7, -7.6f);
        var bottom = new[]
        {
            UI2D("BtnHint", menu.transform, -2.2f, -3.6f, -0.1f).Tap2D(),
            UI2D("BtnReport", menu.transform, -0.8f, -3.6f, -0.1f).Button(() => ui.OnReport()),
            UI2D("BtnReview", menu.transform, 0.6f, -3.6f, -0.1f).Button(() => ui.OnReview()),
            UI2D("BtnHome", menu.transform, 2.0f, -3.6f, -0.1f).Tap2D(),
        };
        UI2D("BtnSwipeOn", menu.transform, -1.2f, 1, -0.1f).Button(() => action.SwipeOn());
        UI2D("BtnSwipeOff", menu.transform, 1.2f, 1, -0.1f).Button(() => action.SwipeOFF());
        UI2D("BtnTiltOn", menu.transform, -1.2f, -0.4f, -0.1f).Button(() => action.AccelOn());
        UI2D("BtnTiltOff", menu.transform, 1.2f, -0.4f, -0.1f).Button(() => action.AccelOFF());
        btn.menu = menu.gameObject;
        btn.menuCollider = menuCollider;
        btn.defenceCollier = defence;
        btn.uIDefenceCollider = UISprite("UIDefenceCollider", "", null, 3.2f, 4.8f, -8).Tap2D(W, H).Faded();
        btn.Set("btnMenu", btnMenu);

        // ヒント・メモ・入力欄
        var hint = Obj("Hint", null, 3.2f, 4.8f, -7.2f);
        UISprite("HintBG", "ui_hint_bg", hint.transform);
        UISprite("BtnHintClose", "ui_close", hint.transform, 0, -3.8f, -0.1f).Tap2D();
        var hintView = Obj("HintWebView", hint.transform, 0, 0, -0.05f).AddComponent<AdWebViewMenu>();
        var memo = UISprite("Memo", "", null, 3.2f, 4.8f, -7.3f, false).Faded();
        UI2D("BtnMemoClose", memo.transform, 0, -3.8f, -0.1f).Button(() => ui.OnHideMemo());
        var memoText = Label("MemoText", "", memo.transform, 0, 0, -0.05f);
        var uiInput = Obj("UIInput", null, 3.2f, 6.5f, -6.8f, false);
        var playerInput = uiInput.AddComponent<UIInput>();
        Obj("GetMemoChanger").AddComponent<GetMemoChanger>().Set("getMemo", memo).Set("memoShowBtn", memoShowBtn);

        // フェード・ジョイント・クリアボタン
        var fade = UISprite("Fade", "ui_fade", null, 3.2f, 4.8f, -9).Tap2D(W, H);
        fade.color = Color.black;
        var joint = Obj("Joint", null, 3.2f, 4.8f, -7.5f);
        UISprite("JointBG", "ui_joint_bg", joint.transform);
        jointStageNo.transform.parent = joint.transform;
        jointStageNo.transform.localPosition = new Vector3(0, 2.2f, -0.1f);
        UI2D("BtnNext", joint.transform, 0, 0.6f, -0.1f).Button(() => ui.Next_Secene());
        UI2D("BtnRetry", joint.transform, 0, -0.6f, -0.1f).Button(() => ui.Retry_Secene());
        UI2D("JointHome", joint.transform, -1.2f, -1.8f, -0.1f).Button(() => ui.GoToHome());
        UI2D("JointSelect", joint.transform, 1.2f, -1.8f, -0.1f).Button(() => ui.GoToSelect());
        var clearBtns = new UI2DSprite[2];
        for (int i = 0; i < 2; i++)
        {
            clearBtns[i] = UI2D("ClearBtn" + i, null, 2.2f + i * 2, 3.2f, -9.5f).Button(() => ui.DisableClearBtn()).Faded();
            clearBtns[i].collider2D.enabled = false;
        }
        ui.fadeAnime = fade;
        ui.Set("inActivs", new[] { menu.gameObject, joint }).Set("hintObj", hintView).Set("hint", hint)
            .Set("jointStageNo", jointStageNo).Set("menuStageNo", menuStageNo).Set("memo", memo).Set("memoText", memoText)
            .Set("memoShowBtn", memoShowBtn).Set("clearBtns", clearBtns).Set("locationName", locationName)
            .Set("uiInput", uiInput).Set("playerInput", playerInput).Set("menuBottomBtns", bottom);

        action.btnManager = btn;
        action.uiManager = ui;
        action.gameManager = game;
        action.Set("tk2dCamera", GameObject.Find("Main Camera").GetComponent<tk2dCamera>())
            .Set("bgCamera", GameObject.Find("BG Camera").GetComponent<tk2dCamera>()).Set("uiCamera", uiCamera)
            .Set("スワイプを使うか", PlayerAction.isUseSwipe.使用しない).Set("加速度を取得するか", PlayerAction.isUseAccelerate.取得しない);
        game.Set("tk2dFade", tkFade).Set("flashLight", flashLight);
        // CloseBook runs on every close button, so every stage has the book (off screen unless Book puts it in a close-up).
        rig.Book(null);
        return rig;
    }

    /// <summary>A thing in a room, at a point of the room (pixels from its bottom left).</summary>
    public T Put<T>(T c, int room, float x, float y) where T : Component
    {
        c.transform.parent = Rooms[room];
        c.transform.localPosition = new Vector3(x / 100, y / 100, c.transform.localPosition.z);
        return c;
    }

    /// <summary>An object close-up under Gimmic, off screen until GimmicAction brings it to the centre; a backdrop keeps taps off the room.</summary>
    public GameObject CloseUp(string name, string sprite)
    {
        var up = Obj(name, Gimmic, -10, 4.8f, -1);
        Tk(name + "Back", sprite, up.transform, 0, 0, 0.5f).Tap3D(W, H);
        return up;
    }

    /// <summary>An item close-up under GimmicItem, named "Item_" plus the item name, holding the pick-up "Item" + number
    /// that ItemManager.ItemGet finds (drawn as the item) and on it the tap area "Item" + item name.</summary>
    public SpriteRenderer PickUp(string item, int no)
    {
        var up = Obj("Item_" + item, GimmicItem, -20, 4.8f, -2);
        Tk("ItemUpBack", item + "_up", up.transform, 0, 0, 0.5f).Tap3D(W, H);
        var pick = Sr("Item" + no, item, up.transform, 0, 0, -0.1f);
        Obj("Item" + item, pick.transform, 0, 0, -0.1f).transform.Tap3D(300, 300);
        return pick;
    }

    /// <summary>The tenkey: per dial an up button, a down button and the number (which also counts up), an OK button and a lamp.</summary>
    public void Tenkey(Transform parent, params int[] answer)
    {
        int n = answer.Length;
        tk2dSprite[] up = new tk2dSprite[n], down = new tk2dSprite[n], number = new tk2dSprite[n];
        for (int i = 0; i < n; i++)
        {
            float x = (i - (n - 1) / 2f) * 1.1f;
            up[i] = Tk("TenkeyBtnUp" + i, "tenkey_up", parent, x, 1.2f, -0.1f).Tap3D();
            number[i] = Tk("TenkeyBtn" + i, "tenkey_n_0", parent, x, 0, -0.1f).Tap3D();
            down[i] = Tk("TenkeyBtnDown" + i, "tenkey_down", parent, x, -1.2f, -0.1f).Tap3D();
        }
        var ok = Sr("TenkeyOkBtn", "tenkey_ok", parent, 0, -2.2f, -0.1f).Tap3D();
        var lamp = Tk("TenkeyLamp", "bg_door_lamp_close", parent, 0, 2.6f, -0.1f);
        Game.Set("tenkeyUpBtn", up).Set("tenkeyDownBtn", down).Set("tenkeyNumber", number).Set("tnkeyOkBtn", ok)
            .Set("tenkeyLamp", lamp).Set("tapTenkeyCount", new int[n]).Set("tenkeyAnswer", answer);
    }

    /// <summary>The book: its two sides turn pages once it is open; two page sprites fade while turning; it stays clear of the close button.</summary>
    public void Book(Transform parent)
    {
        var old = GameObject.Find("Book");
        if (old != null)
        {
            old.transform.parent = parent;
            old.transform.localPosition = new Vector3(0, 0, -0.1f);
            return;
        }
        var book = Tk("Book", "bg_book_up1", parent, -10, -10, -0.1f);
        Tk("BookLeftSide", "", book.transform, -1.6f, 0, -0.1f).Tap3D(320, 560).Faded();
        Tk("BookRightSide", "", book.transform, 1.6f, 0, -0.1f).Tap3D(320, 560).Faded();
        var pages = new[] { Tk("BookPage0", "bg_book_page0", book.transform, -1.6f, 0, -0.05f).Faded(),
                            Tk("BookPage1", "bg_book_page1", book.transform, 1.6f, 0, -0.05f).Faded() };
        Game.Set("book", book).Set("bookPage", pages);
    }

    /// <summary>The door of a room and the mark that leads on once it is open.</summary>
    public tk2dSprite Door(int room, float x, float y)
    {
        var door = Put(Tk("BgDoor", "bg_door_close", null, 0, 0, 3).Tap3D(200, 400), room, x, y);
        var mark = Tk("GoToNextMark", "next_mark", door.transform, 0, 0, -0.5f).Tap3D(100, 100).Faded();
        mark.enabled = false;
        mark.collider.enabled = false;
        Game.Set("bgDoor", door).Set("gotoNextMark", mark);
        return mark;
    }
}
