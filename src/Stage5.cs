/*
 * Runs the fifth stage. With the glass item selected, opening each of the four string close-ups
 * sets a flag. Once all four are set, each tap on the floor lamp plays the lamp animation, and the
 * sixth drops the memo. Picking up the memo gives item 1 and clears the stage. Tapping the hint
 * picture flips it between front and back, and WallPicture0Serif picks the line that matches the
 * current side.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage5 : GameManager
{

    #region Properties
    [SerializeField]
    private tk2dSprite hintPicture;
    [SerializeField]
    private SpriteRenderer bgMemo;
    [SerializeField]
    private SpriteRenderer roomLamp;
    /// <summary>
    /// Counts floor-lamp taps made after all four strings have been viewed; FallMemo runs when it
    /// reaches 6.
    /// </summary>
    private int tapCount;
    private bool isFallMemo;
    private bool isGetMemo;
    private bool isGetGlass;
    private bool isTurn;
    /// <summary>
    /// One flag per string close-up, in the order A, L, M, P; flags are only ever set to true.
    /// </summary>
    private bool[] isUpString = new bool[4];
    #endregion

    #region 行動
    protected override void StagePerStart()
    {
        converSation = SetStartSerif;
        StartCoroutine("LateSetSerif");
    }

    IEnumerator LateSetSerif()
    {
        yield return new WaitForSeconds(0.2f);
        if (converSation != null)
        {
            converSation();
        }
    }
    #endregion

    #region オブジェクト操作系
    protected override void TouchAction(Transform _hit)
    {
        if (_hit.name == "HintPicture")
        {
            TurnPicture();
        }
        else if (_hit.name == "st5_glass_ssitem")
        {
            UpGlass();
        }
        else if (_hit.name == "Itemst5_glass")
        {
            GetGlass();
        }
        else if (_hit.name.Contains("BgString"))
        {
            UpControler(_hit);
        }
        else if (_hit.name == "BgFloorLamp")
        {
            TapERoomLight();
        }
        else if (_hit.name == "st5_memo_ssitem")
        {
            UpMemo();
        }
        else if (_hit.name == "Itemst5_memo")
        {
            GetMemo();
        }

    }

    protected override void TouchAction2D(Transform _hit)
    {
        
    }
    #region イベント
    void UpControler(Transform _hit)
    {
        // String close-ups only open while st5_glass passes UseItemCheck; without it, taps on
        // BgString objects do nothing.
        if (!itemManager.UseItemCheck("st5_glass", false))
        {
            return;
        }
        // The name is matched by substring, so any object name containing "StringA" opens close-up
        // A, and so on.
        if (_hit.name.Contains("StringA"))
        {
            UpStringA();
        }
        else if (_hit.name.Contains("StringL"))
        {
            UpStringL();
        }
        else if (_hit.name.Contains("StringM"))
        {
            UpStringM();
        }
        else if (_hit.name.Contains("StringP"))
        {
            UpStringP();
        }
    }

    void UpStringA()
    {
        btnManager.GimmicAction("UpStringA", GameTextData.SoundSwitch.ON);
        isUpString[0] = true;
    }

    void UpStringL()
    {
        btnManager.GimmicAction("UpStringL", GameTextData.SoundSwitch.ON);
        isUpString[1] = true;
    }

    void UpStringM()
    {
        btnManager.GimmicAction("UpStringM", GameTextData.SoundSwitch.ON);
        isUpString[2] = true;
    }

    void UpStringP()
    {
        btnManager.GimmicAction("UpStringP", GameTextData.SoundSwitch.ON);
        isUpString[3] = true;
    }

    bool isAllShowHint()
    {
        int flagCounter = 0;
        for (int i = 0; i < isUpString.Length; i++)
        {
            if (isUpString[i])
            {
                flagCounter++;
            }
        }

        // True only when all four flags are set; 4 is the length of isUpString.
        return flagCounter == 4 ? true : false;
    }

    void TapERoomLight()
    {
        // After the memo has fallen, further lamp taps neither animate nor count.
        if (isFallMemo)
        {
            return;
        }
        // Lamp taps made before all four strings have been viewed are ignored and do not count
        // toward the six.
        if (!isAllShowHint())
        {
            return;
        }
        roomLamp.PlayAnime();
        tapCount++;
        if (tapCount == 6)
        {
            FallMemo();
        }
    }

    void FallMemo()
    {
        bgMemo.PlayAnime();
        isFallMemo = true;
    }
    void UpMemo()
    {
        btnManager.GimmicItemAction("st5_memo", GameTextData.SoundSwitch.ON);
    }

    void GetMemo()
    {
        // Guarded so StageClear runs only once.
        if (isGetMemo)
        {
            return;
        }
        itemManager.ItemGet(1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        StageClear();
        isGetMemo = true;
    }

    void UpGlass()
    {
        btnManager.GimmicItemAction("st5_glass", GameTextData.SoundSwitch.ON);
    }

    void GetGlass()
    {
        if (isGetGlass)
        {
            return;
        }
        // The flag keeps repeat taps from giving item 0 again.
        itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        isGetGlass = true;
    }

    void TurnPicture()
    {
        // When the text is still typing, it is shown in full first, then the new line is set. The
        // front sprite pairs with stage serif 1 and the back sprite with serif 2.
        if (isTurn)
        {
            if (!character.isCompleteDispText)
            {
                character.ShowAllChar();
            }
            character.SetText(LoadStageSerif(1));
            hintPicture.SetSprite("st5_picture");
            isTurn = false;
        }
        else
        {
            if (!character.isCompleteDispText)
            {
                character.ShowAllChar();
            }
            character.SetText(LoadStageSerif(2));
            hintPicture.SetSprite("st5_picture_back");
            isTurn = true;
        }
    }

    #endregion
    #endregion

    #region 初回台詞
    protected override void SetStartSerif()
    {
        // Same stepping as the other stages: the first call opens the advance button, and the call
        // at index GetSerifLength(0) ends the conversation and leaves serifCount at 1.
        string startSerif = LoadStageConversation(0, serifCount);
        character.SetText(startSerif);
        if (serifCount == 0)
        {
            setModeForGimmic = OnUpSerif.OFF;
            character.EnableUpSerif(string.Empty);
            character.EnabledAdbanceBtn();
        }
        else if (serifCount == GetSerifLength(0))
        {
            setModeForGimmic = OnUpSerif.On;
            character.DisabledAdbanceBtn();
            serifCount = 0;
            converSation = null;
        }
        serifCount++;
    }
    #endregion

    #region 種類ごとのイベント
   
    #region 6.吹き出し壊さずギミック発動
    protected override void WallPicture0Serif()
    {
        // Shows the same line TurnPicture last set: serif 2 while the picture shows its back,
        // serif 1 otherwise.
        if (isTurn)
        {
            character.SetText(LoadStageSerif(2));
        }
        else
        {
            character.SetText(LoadStageSerif(1));
        }
        
    }
    #endregion
    
    #endregion
}
