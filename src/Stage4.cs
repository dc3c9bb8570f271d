/*
 * Runs the fourth stage's pattern lock and hanger pickup. Each tap on a PatternBtn object records
 * its number and plays a push effect. The fourth tap compares the four numbers, in order, with the
 * inspector-set answer. A match hands off to the base keypad-match handling and enables the shelf
 * collider; a mismatch resets the entries. Tapping the hanger close-up and then the hanger item
 * gives item 0 and clears the stage.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Stage4 : GameManager
{
    #region Properties
    [SerializeField]
    private SpriteRenderer bgShelfS;
    [SerializeField]
    private SpriteRenderer bgTenkey;
    [SerializeField]
    private SpriteRenderer[] patternBtns;
    private int tapCount;
    [SerializeField]
    private int[] answer;
    /// <summary>
    /// An unfilled slot holds 9; UnMatcTenkey refills every slot with 9.
    /// </summary>
    private int[] playerAnswer = new int[4]{9, 9, 9, 9};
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
        if (_hit.name == "st4_hanger_ssitem")
        {
            UpHanger();
        }
        else if (_hit.name.Contains("PatternBtn"))
        {
            MemoryAnswer(_hit);
        }
        else if (_hit.name == "Itemst4_hanger")
        {
            GetHanger();
        }
    }

    protected override void TouchAction2D(Transform _hit)
    {
        
    }
    #region イベント

    void MemoryAnswer(Transform _hit)
    {
        // The button number comes from MyEffect.GetObjectNo with 10 as its second argument, and
        // also indexes patternBtns for the push effect.
        int btnNo = MyEffect.GetObjectNo(_hit, 10);
        playerAnswer[tapCount] = btnNo;
        AudioController.Play("矢印・テンキーボタン");
        StartCoroutine(MyEffect.PushEffect(patternBtns[btnNo], 0.1f)); 
        // tapCount is not advanced on the fourth tap, tapCount 3, so the check runs with slots 0
        // to 3 filled.
        if (tapCount == 3)
        {
            AnswerCheck();
        }
        else
        {
            tapCount++;
        }
    }

    void AnswerCheck()
    {
        // SequenceEqual needs the same length and order, so with answer {1,3,0,2} the taps 1,3,0,2
        // match but 3,1,0,2 do not.
        bool isEqual = playerAnswer.SequenceEqual(answer);
        if (isEqual)
        {
            MatchTenkey();
        }
        else
        {
            StartCoroutine(UnMatcTenkey());
        }
    }
    protected override void MatchTenkey()
    {
        // The pattern buttons' colliders are turned off 0.15 seconds later, while the keypad
        // background's collider is turned off at once and the shelf's collider is turned on.
        Invoke("InvailPatternBtns", 0.15f);
        base.MatchTenkey();
        character.SetText(LoadCommomSerif(1));
        bgTenkey.InVailCollider();
        bgShelfS.VailCollider();

    }

    void InvailPatternBtns()
    {
        for (int i = 0; i < patternBtns.Length; i++)
        {
            patternBtns[i].InVailCollider();
        }
    }

    protected override IEnumerator UnMatcTenkey()
    {
        // Entries are cleared before the base wrong-answer coroutine is started; it is not
        // awaited, and this coroutine ends after one frame.
        tapCount = 0;
        for (int i = 0; i < playerAnswer.Length; i++)
        {
            playerAnswer[i] = 9;
        }
        StartCoroutine(base.UnMatcTenkey());
        yield return null;
    }

    void UpHanger()
    {
        btnManager.GimmicItemAction("st4_hanger", GameTextData.SoundSwitch.ON);
    }

    void GetHanger()
    {
        itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        StageClear();
    }
   
    #endregion
    #endregion

    #region 初回台詞
    protected override void SetStartSerif()
    {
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
}
