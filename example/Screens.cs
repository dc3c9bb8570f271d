// The screens outside the stages: opening, title, stage select, endings, result, collection.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>A full-screen fade in front of everything, opaque at load; with a collider where the script switches it.</summary>
    static UISprite ScreenFade(bool taps, Color color)
    {
        // Passing taps adds a 640 by 960 Tap2D area, so the fade can catch a tap over the whole
        // screen. Without taps it has none.
        var f = UISprite("Fade", "fade", null, 3.2f, 4.8f, -5);
        f.color = color;
        return taps ? f.Tap2D(640, 960) : f;
    }

    /// <summary>Sprites stacked at one point, the first shown and the rest clear.</summary>
    static UI2DSprite[] Stacked(string name, int n, float x, float y) =>
        Enumerable.Range(0, n).Select(i => UI2D(name + i, null, x, y, -1)).Select((s, i) => i == 0 ? s : s.Faded()).ToArray();

    static partial void OP()
    {
        // The cameras come first in every screen builder, before any of that screen's objects.
        Cameras();
        var op = Obj("Opening").AddComponent<Opening>();
        // Each Set returns the script, so the calls chain. The keys are strings and must match
        // exactly as spelled, such as adbanceBtn.
        op.Set("fadeSprite", ScreenFade(true, Color.black))
            .Set("adbanceBtn", UI2D("BtnAdvance", null, 5.4f, 1).Button(() => op.AdbanceOpeningText()))
            .Set("fonts", Stacked("Text", 6, 3.2f, 2.5f))
            .Set("pictures", Stacked("Picture", 2, 3.2f, 6.5f))
            .Set("effectSprite", UI2D("Effect", null, 3.2f, 6.5f, -2).Faded())
            .Set("skipBtn", UI2D("BtnSkip", null, 5.4f, 9, 0, false).Button(() => op.GoToTitle()));
    }

    static partial void Title()
    {
        Cameras();
        var title = Obj("TitleManager").AddComponent<TitleManager>();
        var package = Obj("ActPackage", null, 3.2f, 4.8f, -3, false);
        package.AddComponent<UISprite>().Tap2D(640, 960).spriteName = "package";
        UI2D("BtnPackageClose", package.transform, 2.6f, 4, -1).Button(() => title.OnActPackageClose());
        var character = UI2D("Character", null, 3.2f, 6);
        character.gameObject.AddComponent<Animation>();
        // LoadSceneName is a non-public nested enum of TitleManager, reached by reflection.
        // Enum.Parse turns "st1" into that enum's member and stores it as loadSceneName. If the
        // type lookup returned null, or st1 were not a member, Enum.Parse would throw when the
        // title builds.
        var scene = Enum.Parse(typeof(TitleManager).GetNestedType("LoadSceneName", BindingFlags.NonPublic), "st1");
        title.Set("actPackage", package.AddComponent<ActPackage>())
            .Set("fadesprite", ScreenFade(true, Color.black))
            .Set("roomLight", Obj("Light", null, 3.2f, 4.8f, -8).AddComponent<Light>())
            .Set("btnEnding", UI2D("BtnEnding", null, 3.2f, 1.4f).Button(() => title.OnPressEndingBtn()))
            .Set("character", character)
            .Set("loadSceneName", scene);
        // Start and select exist only as buttons wired to the manager's methods. They are not
        // passed to it as fields.
        UI2D("BtnStart", null, 3.2f, 3.4f).Button(() => title.OnPressStartBtn());
        UI2D("BtnSelect", null, 3.2f, 2.4f).Button(() => title.OnpressSelectBtn());
    }

    static partial void StageSelect()
    {
        Cameras();
        // ScreenFade(false, ...) gives this fade no tap area. inActivs is passed an empty array.
        Obj("UIManager").AddComponent<UIManager>().Set("inActivs", new GameObject[0]).fadeAnime = ScreenFade(false, Color.black);
        var select = Obj("SelectManager").AddComponent<SelectManager>();
        SceneChanger();
        // There are fifteen stage buttons on a three-column grid, named st1 to st15 like the stage
        // scenes. x = 1.2 + 2·(i mod 3) and y = 8.4 − 1.6·(i div 3), so i = 4 (st5) sits at (3.2,
        // 6.8).
        for (int i = 0; i < 15; i++)
        {
            float x = 1.2f + 2 * (i % 3), y = 8.4f - 1.6f * (i / 3);
            UI2D("st" + (i + 1), null, x, y).Button(() => select.MoveScene());
            UI2D("ClearMark" + (i + 1), null, x + 0.4f, y + 0.4f, -1);
            // A ClearMark exists for all fifteen stages, but a Clear sprite only for i < 10, and
            // each starts disabled. For st5 the mark is at (3.6, 7.2) and the Clear sprite at
            // (2.8, 7.2).
            if (i < 10) Sr("Clear" + (i + 1), "clear", null, x - 0.4f, y + 0.4f, -1).enabled = false;
        }
    }

    static partial void EndingSelectScene()
    {
        Cameras();
        var ending = Obj("EndingSelect").AddComponent<EndingSelect>();
        // Only the first of the two stacked fonts is made a button, with a 400 by 100 area.
        var fonts = Stacked("Font", 2, 3.2f, 7.5f);
        fonts[0].Button(() => ending.OnPressFont(), 400, 100);
        // This fade is built directly rather than through ScreenFade, so it is a UI2D sprite with
        // no tap area.
        var fade = UI2D("Fade", null, 3.2f, 4.8f, -5);
        fade.color = Color.black;
        ending.Set("fadeSprite", fade)
            .Set("fonts", fonts)
            .Set("endingBtn", new[]
            {
                UI2D("BtnBadEnd", null, 3.2f, 5).Button(() => ending.GotoBadEnding()),
                UI2D("BtnTrueEnd", null, 3.2f, 3.6f).Button(() => ending.GotoTrueEnding()),
            });
        UI2D("BtnTitle", null, 3.2f, 1.2f).Button(() => ending.GotoTitle());
    }

    static partial void BadEnd()
    {
        Cameras();
        var bad = Obj("BadEndManager").AddComponent<BadEndManager>();
        // The home button is both a tap target and the only entry of btns.
        var home = UI2D("BtnHome", null, 3.2f, 2, -2).Faded().Button(() => bad.OnPressBtnHome());
        home.InVailCollider();
        bad.Set("fadeSprite", ScreenFade(false, Color.black))
            .Set("btnFrame", UI2D("BtnFrame", null, 3.2f, 2, -1).Faded())
            .Set("btns", new[] { home })
            .Set("adbanceBtn", UI2D("BtnAdvance", null, 5.4f, 1, 0, false).Button(() => bad.AdbanceText()))
            .Set("fonts", Stacked("Text", 6, 3.2f, 2.5f))
            .Set("badPicture", UI2D("BadPicture", null, 3.2f, 6.5f, -2).Faded())
            .Set("catEye", UI2D("CatEye", null, 3.2f, 6.5f, -1).Faded());
    }

    static partial void TrueEnd()
    {
        Cameras();
        var end = Obj("TrueEndManager").AddComponent<TrueEndManager>();
        end.Set("fadeSprite", ScreenFade(false, Color.black))
            .Set("adbanceBtn", UI2D("BtnAdvance", null, 5.4f, 1, 0, false).Button(() => end.AdbanceText()))
            .Set("fonts", Stacked("Text", 5, 3.2f, 4.8f));
    }

    static partial void Result()
    {
        Cameras();
        var result = Obj("ResultManager").AddComponent<ResultManager>();
        result.Set("fadesprite", ScreenFade(false, Color.black));
        UI2D("BtnReview", null, 3.2f, 3.4f).Button(() => result.OnPressBtnReview());
        UI2D("BtnSelect", null, 3.2f, 2.2f).Button(() => result.OnpressSelectBtn());
    }

    static partial void Collection()
    {
        Cameras();
        var col = Obj("CollectionManager").AddComponent<CollectionManager>();
        // handlers[i] goes with Collection{i} and with serif[i], so these three lists must keep
        // the same item order. The grid puts items 0 to 2 at y 7.6 and items 3 and 4 at y 5.6.
        var handlers = new Action[] { col.OnPressPicture, col.OnpressBook, col.OnpressPen, col.OnpressMonsterBook, col.OnpressKey };
        var items = new UI2DSprite[5];
        for (int i = 0; i < 5; i++)
        {
            items[i] = UI2D("Collection" + i, null, 1.2f + 2 * (i % 3), 7.6f - 2 * (i / 3)).Button(handlers[i]);
            items[i].color = Color.black;
            items[i].InVailCollider();
        }
        var textBase = Obj("TextBase", null, 3.2f, 2.4f, -2, false);
        var close = UI2D("BtnTextClose", textBase.transform, 2.6f, 0.6f, -2).Button(() => col.OnPressBtnClose());
        close.InVailCollider();
        // The collection fade is also made faded and hidden, and it has no tap area.
        col.Set("fadesprite", ScreenFade(false, Color.black).Faded().Hidden())
            .Set("collection", items)
            .Set("textBase", textBase.AddComponent<UIPanel>())
            .Set("textArea", UISprite("TextArea", "text_area", textBase.transform, 0, 0, 0).Faded())
            .Set("text", Label("Text", "", textBase.transform, 0, 0, -1))
            .Set("btnClose", close)
            .Set("serif", new[] { "古い絵ね。", "分厚い本ね。", "羽根のペンね。", "魔物の本ね。", "小さな鍵ね。" }.ToList());
        UI2D("BtnHome", null, 3.2f, 0.8f).Button(() => col.OnPressHomeBtn());
    }

    static partial void AllClear()
    {
        Cameras();
        var end = Obj("Ending").AddComponent<Ending>();
        // This advance button is a named UISprite rather than a UI2D sprite. The white fade from
        // ScreenFade(true, Color.white) takes taps.
        var advance = UISprite("BtnAdvance", "advance", null, 5.4f, 1).Button(() => end.AdbanceText());
        advance.InVailCollider();
        var home = UI2D("BtnHome", null, 3.2f, 2, -3).Faded().Button(() => end.OnPressHomeBtn());
        home.InVailCollider();
        end.Set("fadeSprite", ScreenFade(true, Color.white))
            .Set("resultBtns", new[] { home })
            .Set("resultBg", UI2D("ResultBg", null, 3.2f, 4.8f, -2).Faded())
            .Set("edText", UISprite("EdText", "ed_st_25_01", null, 3.2f, 2.5f, -1))
            .Set("adbanceBtn", advance)
            .Set("bgCastleTown", Tk("CastleTown", "bg_castle_town", null, 3.2f, 4.8f, 1).Faded());
    }
}
