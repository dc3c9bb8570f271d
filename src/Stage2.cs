/*
 * Runs the second stage's puzzles: TouchAction routes taps by object name to small handlers that
 * open item close-ups through btnManager, hand items to itemManager, wipe the wall and lift the
 * box cover. Picking up the hand brush calls StageClear. Picking up the ball records collection 0,
 * which StagePerStart reads on later starts to hide the protection sprite. The opening
 * conversation is stepped through SetStartSerif, first called from LateSetSerif 0.2 seconds after
 * start.
 */
using UnityEngine;
using System.Collections;

public class Stage2 : GameManager
{
    #region Properties
    [SerializeField]
    private tk2dSprite bgTenkey;
    [SerializeField]
    private SpriteRenderer protection;
    /// <summary>
    /// Set once the ball item has been taken, so GetBalls hands it out only once.
    /// </summary>
    protected bool isGetBalls;
    private bool isGetDeckBrush;
    private bool isGetHandBrush;
    #endregion

    #region 行動
    protected override void StagePerStart()
    {
        // converSation must be assigned before the coroutine starts, because LateSetSerif reads it
        // after its delay and skips the call if it is null.
        converSation = SetStartSerif;
        StartCoroutine("LateSetSerif");

        
        // Collection 0 is the one GetBalls records, so once the ball has been taken in any earlier
        // run the protection sprite starts hidden.
        if (isGetCollection(0))
        {
            protection.SetActive(false);
        }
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
    
    /// <summary>
    /// Matching is by exact object name; a tapped object whose name is not listed here does
    /// nothing.
    /// </summary>
    protected override void TouchAction(Transform _hit)
    {
        if (_hit.name == "st2_brush_1_ssitem")
        {
            UpDeckBrush(_hit);
        }
        else if (_hit.name == "st2_brush_2_ssitem")
        {
            UpHandBrush(_hit);
        }
        else if (_hit.name == "Itemst2_brush_2")
        {
            GetHandBrush(_hit);
        }
        else if (_hit.name == "Itemst2_brush_1")
        {
            GetDeckBrush(_hit);
        }
        else if (_hit.name == "st2_wall")
        {
            ClernWall(_hit);
        }
        else if (_hit.name == "ItemBoxCover")
        {
            RemoveBoxCover(_hit);
        }
        else if (_hit.name == "st6_candyssitem")
        {
            UpBalls();
        }
        else if (_hit.name == "st6_candy")
        {
            OpenProtectionPack();
        }
        else if (_hit.name == "Itemst6_ball")
        {
            GetBalls();
        }


    }


    protected override void TouchAction2D(Transform _hit)
    {
        
    }
    #region イベント
    void UpBalls()
    {
        // Opens the "UpProtectionPack" close-up; tapping the candy inside it then leads to
        // OpenProtectionPack.
        btnManager.GimmicAction("UpProtectionPack", GameTextData.SoundSwitch.ON);

    }

    void OpenProtectionPack()
    {
        btnManager.GimmicItemAction("st6_ball", GameTextData.SoundSwitch.ON);

    }

    void GetBalls()
    {
        // Repeat taps on the ball item return here, so ItemGet, the collection record and
        // ResetGimmicUp each run once.
        if (isGetBalls)
        {
            return;
        }
        itemManager.ItemGet(2, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        itemManager.UseItemViewDisable("st6_ball");
        MemoryGetCollection(0);
        btnManager.ResetGimmicUp();
        isGetBalls = true;
    }

     
    #endregion
    #endregion

    #region 種類ごとのイベント
    #region 2.テンキーマッチ時
    protected override void MatchTenkey()
    {
        base.MatchTenkey();
        // The keypad background's collider is turned off so the solved keypad cannot be tapped
        // again.
        bgTenkey.InVailCollider();
        character.SetText(LoadCommomSerif(1));
        // TenkeyInVail is looked up by name and runs 0.15 seconds later, after the base match
        // handling has started.
        Invoke("TenkeyInVail", 0.15f);
    }
    #endregion

    #region 3.アイテムジャケット
    //__ブラシ2
    void UpHandBrush(Transform _hit)
    {
        // Stores the tapped transform in tapItemBgObject before the close-up opens; GetDeckBrush
        // has no such step.
        tapItemBgObject = _hit;
        btnManager.GimmicItemAction("st2_brush_2", GameTextData.SoundSwitch.ON);
    }

    //__ブラシ1
    void UpDeckBrush(Transform _hit)
    {
        btnManager.GimmicItemAction("st2_brush_1", GameTextData.SoundSwitch.ON);
    }

    //__Brush2 Chain
    void GetHandBrush(Transform _hit)
    {
        // The flag is set before ItemGet and StageClear, so a second tap returns here and cannot
        // clear the stage twice.
        if (isGetHandBrush)
        {
            return;
        }
        isGetHandBrush = true;
        itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        StageClear();
    }

    //__Brush1 Chain
    void GetDeckBrush(Transform _hit)
    {
        if (isGetDeckBrush)
        {
            return;
        }
        itemManager.ItemGet(1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        isGetDeckBrush = true;
    }
    #endregion

    #region 9.壁修復
    //__ボックスカバー
    void RemoveBoxCover(Transform _hit)
    {
        // The cover only comes off after the keypad has been solved; before that, taps on it do
        // nothing.
        if (isTenkeyMatch)
        {
            _hit.SetActive(false);
        }
    }

    //__壁をふく
    void ClernWall(Transform _hit)
    {
        // The wall can only be wiped while the st2_brush_1 item passes UseItemCheck; otherwise the
        // line in stage serif 1 is shown instead.
        if (itemManager.UseItemCheck("st2_brush_1", false))
        {
            itemManager.UseItemViewDisable("st2_brush_1");
            SpriteRenderer dirt = _hit.GetComponent<SpriteRenderer>();
            AudioController.Play("st2_デッキブラシでこする");
            // Fades the dirt sprite's alpha to 0 over 0.8 seconds, and only then deactivates the
            // dirt object in the callback.
            StartCoroutine(MyEffect.AlphaFade(dirt, 0.8f, 0f, () =>
            {
                dirt.SetActive(false);;
            }));
            character.EnableUpSerif(LoadStageSerif(4));
        }
        else
        {
            character.EnableUpSerif(LoadStageSerif(1));
        }
    }
    #endregion

    #endregion

    #region 初回台詞
    /// <summary>
    /// Each call shows conversation 0 at index serifCount and then advances serifCount by one.
    /// </summary>
    protected override void SetStartSerif()
    {
        string startSerif = LoadStageConversation(0, serifCount);
        character.SetText(startSerif);
        // On the first call, the gimmick mode is set to OFF, the up-serif is cleared and the
        // advance button is shown, so the player steps through the lines.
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

    #region ステージ固有ギミック台詞
     #region アイテム：ジャケット
        protected override void WallPicture1Serif()
    {
        character.SetText(LoadStageSerif(0));
    }

        protected override void SofaLSerif()
    {
        character.SetText(LoadStageSerif(0));
    }
     #endregion

    #endregion
}
