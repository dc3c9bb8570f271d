/*
 * Builds the stage select screen. Start takes the fade sprite from UIManager, sets each of 15
 * stages from the PlayerPrefs keys "ClearStage" plus the stage number, and then fades in. A stage
 * button's MoveScene loads the scene named after the pressed object, and ignores further presses
 * once a move has started.
 */
using UnityEngine;
using System.Text;

public class SelectManager : Singleton<SelectManager> {

    UISprite fadeSprite;
    /// <summary>
    /// Fixed at 15 entries; SetStageSelect expects st1..st15 and ClearMark1..ClearMark15 to exist
    /// in the scene.
    /// </summary>
    UI2DSprite[] stSprite = new UI2DSprite[15];
    UI2DSprite[] clearMark = new UI2DSprite[15];

	// Use this for initialization
	void Start () {

        string badEnd = PlayerPrefs.GetString("BadEnd", string.Empty);

        if (Singleton<UIManager>.Instance != null)
        {
            // フェード
            fadeSprite = Singleton<UIManager>.Instance.fadeAnime;
        }

        SetStageSelect();

        if (!fadeSprite.ActiveSelf())
        {
            fadeSprite.SetActive(true);
        }
        StartCoroutine(MyEffect.AlphaFade(fadeSprite, 0.8f, 0.0f));
	}

    /// <summary>
    /// True only when all five keys Collection0..Collection4 hold the string "true".
    /// </summary>
    bool CheckCompleteCollection()
    {
        string checkTrueFalse = string.Empty;
        int trueCount = 0;
        for (int i = 0; i < 5; i++)
        {
            checkTrueFalse = PlayerPrefs.GetString("Collection" + i, string.Empty);
            if (checkTrueFalse == "true")
            {
                trueCount++;
            }
        }
        return trueCount == 5 ? true : false;
    }

    bool isMoveScene
    {
        get;
        set;
    }

    public void MoveScene()
    {
        if (isMoveScene)
        {
            return;
        }

        // The scene to load is the name of the object that raised the current UI event, so each
        // stage button must be named after its scene.
        string name = UIEventTrigger.current.name;
        StartCoroutine(MyEffect.AlphaFade(fadeSprite, 0.8f, 255.0f,
            () =>
            {
                Application.LoadLevel(name);
            }
        ));
        AudioController.Play("セレクトのステージ選択");
        isMoveScene = true;
    }

    /// <summary>
    /// ステージセレクトの表示状況を代入
    /// </summary>
    void SetStageSelect()
    {
        // Each stage's clear state sets its own mark and decides whether the next stage is
        // enabled. For example, if stage 3 is "Clear", ClearMark3 is shown and st4 gets Vaild;
        // otherwise st4 gets Invaild. st1 is never changed, and stage 15 has no next stage to set.
        string stName = "st";
        string clearName = "ClearMark";
        string getStageClear = string.Empty;

        // 取得
        for (int i = 0; i < stSprite.Length; i++)
        {
            stSprite[i] = GameObject.Find(stName + (i + 1)).GetComponent<UI2DSprite>();
            clearMark[i] = GameObject.Find(clearName + (i + 1)).GetComponent<UI2DSprite>();
        }

        // 代入
        for (int i = 0; i < stSprite.Length; i++)
        {
            getStageClear = PlayerPrefs.GetString("ClearStage" + (i + 1), string.Empty);
            if (getStageClear == "Clear")
            {
                // すでに表示されているか
                if (!clearMark[i].ActiveSelf())
                {
                    clearMark[i].SetActive(true);
                }

                // 配列の最後じゃない場合
                if (i != 14)
                {
                    stSprite[i + 1].Vaild();
                }
            }
            else
            {
                // すでに表示されているか
                if (clearMark[i].ActiveSelf())
                {
                    clearMark[i].SetActive(false);
                }

                // 配列の最後じゃない場合
                if (i != 14)
                {
                    stSprite[i + 1].Invaild();
                }
            }
        }
    }

}
