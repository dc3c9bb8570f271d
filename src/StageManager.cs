/*
 * Tracks the current stage number, parsed from a scene name made of "st" plus digits, and handles
 * stage clear. Save writes the clear flag to PlayerPrefs and sends a clear-stage log to the
 * server. For every stage except 15 it then shows the joint panel one frame later, after lowering
 * the input guard and switching the ads. The nested classes hold item numbers for stages 13 to 15.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ActTransmission;

public class StageManager : Singleton<StageManager> {
    // ステージ13のアイテム番号（"Item" + 番号）。ball はコレクション番号も兼ねる
    public class ThirteenStage {
        public const int glass = 0;
        public const int dail = 1;
        public const int carbon = 2;
        public const int memo = 3;
        public const int ball = 4;
    }

    // ステージ14のアイテム番号（タイルは UnMatchTile で 0～2 の順に戻す）
    public class FourteenStage {
        public const int tile_4 = 0;
        public const int tile_A = 1;
        public const int tile_B = 2;
        public const int bottol = 3;
    }

    // ステージ15のアイテム番号
    public class FifteenStage {
        public const int handle = 0;
        public const int matatabi = 1;
    }

    private UIManager uiManager;

    private GameObject jointObj;

    /// <summary>
    /// Stays 0 outside stage scenes or when the text after "st" fails to parse; for example, scene
    /// "st12" gives 12.
    /// </summary>
    private int nowStage;

    private void Start() {
        if (Singleton<UIManager>.Instance != null) {
            uiManager = Singleton<UIManager>.Instance;
        }
        var now = MyAction.GetSceneName();
        if (now.Substring(0, 2) == "st") {
            int.TryParse(MyAction.GetSceneName().Substring(2), out nowStage);

            // The joint panel is UIManager's inActivs[1]; it is hidden here because UIManager's
            // Awake activates every object in that array.
            jointObj = uiManager.InActivs[1];
            if (jointObj.activeSelf) {
                jointObj.SetActive(false);
            }
        }
    }

    public void Save() {
        var clearData = PublicMethod.StringBuild("ClearStage", nowStage);
        bool isClear = (clearData == "Clear");
        if (!isClear) {
            PlayerPrefs.SetString(clearData, "Clear");
        }

        // The server log is sent on every save, whether or not the stage was cleared before.
        PostData post = new PostData("clearstage", nowStage);

        StartCoroutine(DataTransmission.LogToServer(false, post));

        // Stage 15 skips the joint panel, so there jointObj stays hidden after Save.
        if (nowStage != 15) {
            StartCoroutine("EnableJoint");
        }
    }

    private IEnumerator EnableJoint(){
        // Waits one frame, so the guard, ad and panel changes happen on the frame after Save.
        yield return null;

        if (Singleton<BtnManager>.Instance != null) {
            Singleton<BtnManager>.Instance.DisableDefece();
        }

        if (Singleton<AdManager>.Instance != null) {
            Singleton<AdManager>.Instance.RectangleShow("レクタングル");
            Singleton<AdManager>.Instance.IconHide();
            Singleton<AdManager>.Instance.NendBannerHide("下段バナー");
            Singleton<AdManager>.Instance.NendBannerHide("上段バナー");
        }
        AudioController.Play("ジョイント表示の時");
        // The panel is shown last, after the guard is lowered and the ads are switched.
        jointObj.SetActive(true);
    }
}
