/*
 * Runs the third stage: the light ball is taken and placed on the floor lamp, and after that,
 * holding a press on the lamp plays a looping hint in which floor lights flash in order. Releasing
 * the press, or tapping nothing, stops the hint, turns the room light off and starts a 1.5 second
 * cooldown. In the picture close-up "UpPicture0", four single-finger taps on tap points advance
 * tapCount. A fifth tap must be two fingers on tapPoint2 and tapPoint3 in either order; that
 * shakes the picture and drops the memo, whose pickup clears the stage.
 */
using UnityEngine;
using System.Collections;

public class Stage3 : GameManager
{
    #region Properties
    [SerializeField]
    private SpriteRenderer floorLightBase;
    [SerializeField]
    private SpriteRenderer[] floorLight;
	 [SerializeField]
    private tk2dSprite[] tapPoint;
    [SerializeField]
    private SpriteRenderer bgLamp;
    [SerializeField]
    private SpriteRenderer upPicture;
    [SerializeField]
    private Light roomLight;
    [SerializeField]
    private SpriteRenderer bgMemo;
    [SerializeField]
    private string[] answer;
    /// <summary>
    /// Holds the tap-point names of the first four single-finger taps; UnMatcTenkey clears it with
    /// string.Empty.
    /// </summary>
    private string[] playerAnswer = new string[4]; 
    /// <summary>
    /// Name of the tap point hit by the primary finger on the fifth tap; LastAnswerCheck tests it
    /// against tapPoint2 or tapPoint3.
    /// </summary>
    private string primaryAnswer = string.Empty; 
    private string secoundryAnswer = string.Empty; 
    #endregion

    #region 行動
    protected override void StagePerStart()
    {
        converSation = SetStartSerif;
        StartCoroutine("LateSetSerif");
        // Swipe input is enabled from the start, unlike the other stages shown.
        playerAction.SwipeOn();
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
        if (_hit.name == "UpLightBallssitem")
        {
            UpLightBall();
        }
        else if (_hit.name == "Itemst3_light")
        {
            GetLightBall();
        }
        else if (_hit.name == "BgFloorLamp")
        {
            SetLightBall();
        }
        else if (_hit.name == "st3_memo_ssitem")
        {
            UpMemo();
        }
        else if (_hit.name == "Itemst3_memo")
        {
            GetMemo();
        }

    }

    protected override void TouchAction2D(Transform _hit)
    {
        
    }
    #region イベント
    void UpMemo()
    {
        btnManager.GimmicItemAction("st3_memo",GameTextData.SoundSwitch.ON);
    }

    /// <summary>
    /// Set after StageClear, so a repeat tap on the memo item returns early.
    /// </summary>
    bool isGetMemo { get; set; }
    void GetMemo()
    {
        if (isGetMemo)
        {
            return;
        }
        itemManager.ItemGet(1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        StageClear();
        isGetMemo = true;
    }
    void UpLightBall()
    {
        btnManager.GimmicItemAction("st3_light", GameTextData.SoundSwitch.ON);
    }
    bool isGetLightball { get; set; }
    void GetLightBall()
    {
        if (isGetLightball)
        {
            return;
        }
        itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        isGetLightball = true;
    }
    bool isSetLightBall { get; set; }
    void SetLightBall()
    {
        if (itemManager.UseItemCheck("st3_light", false))
        {
            itemManager.UseItemViewDisable("st3_light");
            character.EnableUpSerif(LoadStageSerif(2));
            // isSetLightBall only becomes true 0.1 seconds after placing, so until then
            // GetTouchInfo and PlayHintAnime return early.
            Invoke("SetFlagLightBall", 0.1f);
        }
    }

    void SetFlagLightBall()
    {
        isSetLightBall = true;
    }
    
    /// <summary>
    /// The hint only runs on a held press on the floor lamp, with no hint running and the light
    /// ball placed; the room light is switched on before the coroutine starts.
    /// </summary>
    public override void GetTouchInfo(Transform _hit)
    {
        if (_hit.name == "BgFloorLamp" && playerAction.isPress)
        {
            if (isHintAnime)
            {
                return;
            }
            if(!isSetLightBall)
            {
                return;
            }
            if (!roomLight.ActiveSelf())
            {
                roomLight.SetActive(true);
            }
            StartCoroutine(PlayHintAnime());
        }
    }

    /// <summary>
    /// Any tap that hits no object ends the hint through StopHintAnime.
    /// </summary>
    public override void NothingTapFunction()
    {
        StopHintAnime();
    }

    bool isHintAnime { get; set; }
    IEnumerator PlayHintAnime()
    {
        // isSetLightBall and isHintAnime are checked again inside the coroutine because it
        // restarts itself by name at the end of each cycle.
        if(!isSetLightBall)
            {
                yield break;
            }
        if(isHintAnime)
        {
            yield break;
        }
        isHintAnime = true;
        // After each step, the press must still be held and no cooldown running; otherwise
        // StopHintAnime runs and the coroutine ends. With fade times of 0.3, 0.2 and 0.5 seconds,
        // the first step takes about 1 second.
        if (!playerAction.isPress && !coolTime)
        {
            yield break;
        }
        if (playerAction.isPress && !coolTime)
        {
            // floorLightBase is faded in first and stays lit, then floorLight 1, 3, 0 and 1 each
            // flash in that order.
            yield return StartCoroutine(MyEffect.AlphaFade(floorLightBase, 0.3f, 255f, null));
            yield return StartCoroutine(MyEffect.AlphaFade(floorLight[1], 0.2f, 255f, null));
            yield return StartCoroutine(MyEffect.AlphaFade(floorLight[1], 0.5f, 0f, null));
        }
        else
        {
            StopHintAnime();
            yield break;
        }
        if (playerAction.isPress && !coolTime)
        {
            yield return StartCoroutine(MyEffect.AlphaFade(floorLight[3], 0.2f, 255f, null));
            yield return StartCoroutine(MyEffect.AlphaFade(floorLight[3], 0.5f, 0f, null));
        }
        else
        {
            StopHintAnime();
            yield break;
        }
        if (playerAction.isPress && !coolTime)
        {
            yield return StartCoroutine(MyEffect.AlphaFade(floorLight[0], 0.2f, 255f, null));
            yield return StartCoroutine(MyEffect.AlphaFade(floorLight[0], 0.5f, 0f, null));
        }
        else
        {
            StopHintAnime();
            yield break;
        }
        if (playerAction.isPress && !coolTime)
        {
            yield return StartCoroutine(MyEffect.AlphaFade(floorLight[1], 0.2f, 255f, null));
            yield return StartCoroutine(MyEffect.AlphaFade(floorLight[1], 0.5f, 0f, null));
        }
        else
        {
            StopHintAnime();
            yield break;
        }
        // The final step runs MultiFade without waiting for it, waits 1 second, clears isHintAnime
        // and restarts PlayHintAnime by name, so the cycle repeats for as long as the press is
        // held.
        if(playerAction.isPress && !coolTime)
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine("MultiFade");
            yield return new WaitForSeconds(1f);
            isHintAnime = false;
            StartCoroutine("PlayHintAnime");
        }
        else
        {
            StopHintAnime();
            yield break;
        }
    }

    IEnumerator MultiFade()
    {
        // floorLight 2 and 3 fade in together, hold for 0.4 seconds, then fade out together.
        for (int i = 2; i < 4; i++)
        {
            StartCoroutine(MyEffect.AlphaFade(floorLight[i], 0.2f, 255f, null));
        }
        yield return new WaitForSeconds(0.4f);
        for (int i = 2; i < 4; i++)
        {
            StartCoroutine(MyEffect.AlphaFade(floorLight[i], 0.2f, 0f, null));
        }
    }

    bool coolTime { get; set; }
    void StopHintAnime()
    {
        // The room light is switched off even when no hint is running; the rest only runs while a
        // hint is active.
        if(roomLight.ActiveSelf())
        {
            roomLight.SetActive(false);
        }
        if (!isHintAnime)
        {
            return;
        }
        // coolTime blocks every step check in PlayHintAnime, and the lamp collider stays off until
        // VailBgLamp runs 1.5 seconds later and clears the cooldown.
        coolTime = true;
        Debug.Log("move it from StopHintAnime ============ ");
        bgLamp.InVailCollider();
        Invoke("VailBgLamp", 1.5f);
        // Fades all floor lights and the base to alpha 0 over 0.5 seconds.
        for (int i = 0; i < floorLight.Length; i++ )
        {
            StartCoroutine(MyEffect.AlphaFade(floorLight[i], 0.5f, 0, null));
        }
        StartCoroutine(MyEffect.AlphaFade(floorLightBase, 0.5f, 0, null));
        isHintAnime = false;
        
    }

    void VailBgLamp()
    {
        bgLamp.VailCollider();
        coolTime = false;
    }

    int tapCount { get; set; }
    public override void GetPrimaryFingerInfo(Transform _hit)
    {
        // Tap-point input only counts while the "UpPicture0" close-up is open and the puzzle is
        // not yet solved.
        if(btnManager.gimmicUpName!="UpPicture0")
        {
            return;
        }
        if (_hit.name.Contains("tapPoint"))
        {
            if(isMatchTap)
            {
                return;
            }
            PlayShakePictureAnime();
            SingleJudge(_hit);
        }
    }

    public override void GetSecoundryFingerInfo(Transform _hit)
    {
        if (btnManager.gimmicUpName != "UpPicture0")
        {
            return;
        }
        if (_hit.name.Contains("tapPoint"))
        {
            if (isMatchTap)
            {
                return;
            }
            // The second finger is only judged on the fifth tap, when tapCount has reached 4.
            if(tapCount == 4)
            {
                MultiJudge(_hit);
            }
        }
    }

    void SingleJudge(Transform _hit)
    {
        
        // For taps 1 to 4, tapCount 0 to 3, a single touch stores the name and advances the
        // counter. A second finger at this stage counts as a wrong answer and resets the puzzle.
        if(tapCount <= 3)
        {
            AudioController.Play("st3_額縁");
            if (Input.touchCount == 1)
            {
                playerAnswer[tapCount] = _hit.name;
                tapCount++;
            }
            else
            {
                StartCoroutine(UnMatcTenkey());
            }
        }
        else if (tapCount == 4)
        {
            // On the fifth tap, the primary name is always stored. With a single finger,
            // LastAnswerCheck runs at once with secoundryAnswer still empty, so the answer fails.
            primaryAnswer = _hit.name;
            if (Input.touchCount == 1)
            {
                LastAnswerCheck();
            }
        }
        
    }

    void MultiJudge(Transform _hit)
    {
        if (Input.touchCount == 2)
        {
            secoundryAnswer = _hit.name;
            Debug.Log("secoundryAnswer ========== " + secoundryAnswer);
            // The check is delayed 0.05 seconds, after the secondary name has been stored.
            Invoke("LastAnswerCheck", 0.05f);
        }
    }

    void LastAnswerCheck()
    {
        PlayShakePictureAnime();
        // Only the fifth tap's pair is compared. For example, primary "tapPoint3" with secondary
        // "tapPoint2" matches, while primary "tapPoint2" with an empty secondary does not.
        if (primaryAnswer.Contains("tapPoint2") && secoundryAnswer.Contains("tapPoint3")
            || primaryAnswer.Contains("tapPoint3") && secoundryAnswer.Contains("tapPoint2"))
        {
            AudioController.Play("st3_額縁");
            MatchTap();
        }
        else
        {
            StartCoroutine(UnMatcTenkey());
        }
    }

    void PlayShakePictureAnime()
    {
        upPicture.PlayAnime();
    }

    bool isMatchTap { get; set; }
    void MatchTap()
    {
        // All tap points are deactivated and the picture close-up is closed after 0.8 seconds.
        // btnManager.EnableDefence stays on until FallBgMemoAnime calls DisableDefece about 2.1
        // seconds later.
        for (int i = 0; i < tapPoint.Length; i++)
        {
            tapPoint[i].SetActive(false);
        }
        AudioController.Play("正解音");
        character.SetText(LoadCommomSerif(1));
        btnManager.EnableDefence();
        isMatchTap = true;
        StartCoroutine("FallBgMemoAnime");
    }

    IEnumerator FallBgMemoAnime()
    {
        yield return  new WaitForSeconds(0.8f);
        btnManager.GimmicClose(GameTextData.SoundSwitch.ON);
        yield return new WaitForSeconds(0.3f);
        bgMemo.PlayAnime();
        yield return new WaitForSeconds(1f);
        btnManager.DisableDefece();
    }

    /// <summary>
    /// Tap-point colliders stay off while the base wrong-answer routine runs. Afterwards they are
    /// restored, and all recorded answers and tapCount are reset.
    /// </summary>
    protected override IEnumerator UnMatcTenkey()
    {
        for (int i = 0; i < tapPoint.Length; i++)
        {
            tapPoint[i].InVailCollider();
        }
        yield return StartCoroutine(base.UnMatcTenkey());
        for (int i = 0; i < tapPoint.Length; i++)
        {
            tapPoint[i].VailCollider();
        }
        tapCount = 0;
        for (int i = 0; i < playerAnswer.Length; i++ )
        {
            playerAnswer[i] = string.Empty;
        }
        primaryAnswer = string.Empty;
        secoundryAnswer = string.Empty;
        
    }
    
    #endregion

    #endregion

    #region 種類ごとのイベント
    #region 1.初回
    //__台詞
    protected override void SetStartSerif()
    {
        // Unlike the other stages shown, the start line goes straight to the up-serif and the
        // conversation ends after this single call.
        string startSerif = LoadStageConversation(0, serifCount);
        character.EnableUpSerif(startSerif);

        converSation = null;
    }
    #endregion

    #region 6.吹き出し壊さずギミック発動
    protected override void WallPicture0Serif()
    {
        character.SetText(LoadStageSerif(1));
    }
    #endregion

    #endregion
}
