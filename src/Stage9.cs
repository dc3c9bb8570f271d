/*
 * Runs a stage built around three memo papers and a locker opened by tilting the device. Each
 * paper is raised from its own spot and picked up as item 1 to 3; paper 3 lies in the book on page
 * 2. Tapping a placing spot puts down whichever paper is selected. Once all three are placed, a
 * sideways tilt with no view raised, or with the locker view raised, opens the locker. The top
 * memo can be raised only after the step item is placed, and taking it clears the stage.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Stage9 : GameManager {

    [SerializeField]
    private SpriteRenderer[] bgPaper;
    [SerializeField]
    private tk2dSprite[] setPaper;
    [SerializeField]
    private tk2dSprite[] bgSetPaper;
 
    [SerializeField]
    private SpriteRenderer[] magnet;
    [SerializeField]
    private SpriteRenderer[] bgMagnet;
    [SerializeField]
    private SpriteRenderer[] setMagnet;
    [SerializeField]
    private SpriteRenderer[] bgSetMagnet;
    [SerializeField]
    private SpriteRenderer[] items;
   
    [SerializeField]
    private tk2dSprite bgRocker;
    [SerializeField]
    private SpriteRenderer openRocker;
    [SerializeField]
    private tk2dSprite[] setMemo;

    private bool isSetStep;
    private bool isGetStep;
    /// <summary>
    /// Indexed by paper number minus one: slot 0 is paper 1 and slot 2 is paper 3.
    /// </summary>
    private bool[] isGetPaper = new bool[3];
    private bool[] isSetPaper = new bool[3];
    private bool isJudgeAccel;
    private bool isOpenRocker;
    /// <summary>
    /// Book page index on a 0–3 ring; paper 3 is shown on page 2.
    /// </summary>
    private int pageCount;
    
    protected override void StagePerStart()
    {
        converSation = SetStartSerif;
        StartCoroutine("LateSetSerif");
        // Accelerometer input is turned on here, but GetAccelerateInfo ignores readings until all
        // three papers are placed.
        playerAction.AccelOn();
    }
    
    IEnumerator LateSetSerif()
    {
        yield return new WaitForSeconds(0.2f);
        if (converSation != null)   converSation();
    }

    protected override void TouchAction(Transform _hit)
    {
        // Both substrings are required: "st9_memo_2_ss1ssitem" raises paper 2, while the top memo
        // "st9_memo_ssitem" lacks "ss1ssitem" and falls through to UpMemo. Likewise "Itemst9_memo"
        // lacks the trailing underscore and reaches GetMemo.
        if (_hit.name.Contains("st9_memo_") && _hit.name.Contains("ss1ssitem"))
            UpPaper(_hit);
       
        else if (_hit.name.Contains("Itemst9_memo_") && _hit.name.Contains("_ss2"))
            GetPapter(_hit);

        else if (_hit.name.Contains("SetPaper"))
            SetPaper(_hit);

        else if (_hit.name == "st9_step_ssitem")
            UpStep();

        else if (_hit.name == "Itemst9_step")
            GetStep();
        
        else if (_hit.name == "SetStep")
            SetStep(_hit);

        else if (_hit.name == "st9_memo_ssitem")
            UpMemo();

        else if (_hit.name == "Itemst9_memo")
            GetMemo();
    }

    protected override void TouchAction2D(Transform _hit)
    {

    }

    #region TapAction

    void SetStep(Transform _hit)
    {
        // Works only with the step selected. It consumes the step's view, shows the step sprite on
        // the tapped spot and sets isSetStep, which UpMemo requires.
        if (itemManager.UseItemCheck("st9_step",false)){
            itemManager.UseItemViewDisable("st9_step");
             _hit.GetComponent<SpriteRenderer>().enabled = true;
            isSetStep = true;
        }
    }

    void UpStep()
    {
        btnManager.GimmicItemAction("st9_step", GameTextData.SoundSwitch.ON);
    }
    
    void GetStep ()
    {
        if( isGetStep) return;
        itemManager.ItemGet(4, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        isGetStep = true;
    }

    void UpMemo()
    {
        if(!isSetStep){
            // Without the step, serif 5 is shown in the upper serif and no close-up opens.
            character.EnableUpSerif(LoadStageSerif(5));
           return;
        }

        btnManager.GimmicItemAction("st9_memo", GameTextData.SoundSwitch.ON);
    }

    void GetMemo()
    {
        // This has no one-shot flag: each tap grants item 0 and calls StageClear.
        itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        StageClear();
    }

    void UpPaper(Transform _hit)
    {
        // "st9_memo_2_ss1ssitem" becomes "2_ss1ssitem" and then "2"; the close-up item name
        // "st9_memo_2_ss2" is built from that number.
        int _no = int.Parse(_hit.name.Replace("st9_memo_", string.Empty).Replace("_ss1ssitem",string.Empty));
        string item = PublicMethod.StringBuild( "st9_memo_", _no, "_ss2");
        
        btnManager.GimmicItemAction(item, GameTextData.SoundSwitch.ON);
    }
    
    void GetPapter(Transform _hit)
    {
         // "Itemst9_memo_3_ss2" gives 3, which grants item 3 and sets isGetPaper[2]. The number
         // must lie between 1 and 3 to stay inside the array.
         int _no = int.Parse(_hit.name.Replace("Itemst9_memo_", string.Empty).Replace("_ss2",string.Empty));
        
        if (isGetPaper[_no - 1]) return;
        itemManager.ItemGet(_no, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        isGetPaper[_no - 1] = true;
    }
    
    void SetPaper(Transform _hit)
    {
        // Once all papers are placed, further taps are ignored.
        if(isAllSet()) return;
        
        // Checks papers in the order 1, 2, 3 and places only the first one selected, so one tap
        // places at most one paper.
        if(itemManager.UseItemCheck("st9_memo_1_ss2", false)){
            itemManager.UseItemViewDisable("st9_memo_1_ss2");
            setMemo[0].SetSprite("st9_memo_1_ss2");
            VisibleSetMemo(0);
            isSetPaper[0] = true;
        }
        
        else if (itemManager.UseItemCheck("st9_memo_2_ss2", false)){
            itemManager.UseItemViewDisable("st9_memo_2_ss2");
            setMemo[1].SetSprite("st9_memo_2_ss2");
            VisibleSetMemo(1);
            isSetPaper[1] = true;
        }
        
        else if (itemManager.UseItemCheck("st9_memo_3_ss2", false)){
            itemManager.UseItemViewDisable("st9_memo_3_ss2");
            setMemo[2].SetSprite("st9_memo_3_ss2");
             VisibleSetMemo(2);
            isSetPaper[2] = true;
        }

        // Checked again after placing, so the tap that places the last paper turns accelerometer
        // input on and shows serif 2.
        if(isAllSet()){
            playerAction.AccelOn();
            character.SetText(LoadStageSerif(2));
        }
    }

    bool isAllSet()
    {
        // Counts placed papers; the result is true only when all three slots are set.
        int _num = 0;
        for (int i = 0; i < isSetPaper.Length; i++)
        {
            if(isSetPaper[i]) _num++;
        }
        return _num == 3;
    }

    #endregion

    public override void GetAccelerateInfo()
    {
        // Returns unless the locker is still closed, all papers are placed, the menu is closed,
        // StateNo is 1, and no item close-up is up. A raised gimmick view must be "UpRocker".
        if(isJudgeAccel)  return;
        if(!isAllSet())  return;
        if (btnManager.isEnableMenu) return;
        if ( btnManager.StateNo != 1 )  return;
        if (btnManager.gimmicItemUpFlg) return;
        if (btnManager.gimmicUpName != "UpRocker" && 
            btnManager.gimmicUpFlg ) 	return;
        
        accelInfo = Input.acceleration;
        JudgeAccel();
    }

    void JudgeAccel()
    {
        // Uses the absolute x value so a tilt either way counts: -0.85 and 0.85 open the locker,
        // 0.79 does not.
        float x = System.Math.Abs(accelInfo.x);
        if (x >= 0.8)
            OpenRocker();
    }

    void OpenRocker()
    {
        // Swaps the locker sprite and turns the accelerometer off. isJudgeAccel then makes
        // GetAccelerateInfo return at once. The line goes to the main text while a gimmick view is
        // up, otherwise to the upper serif.
        bgRocker.SetActive(false);
        openRocker.SetActive(true);
        playerAction.AccelOFF();
        
        if(btnManager.gimmicUpFlg)
                character.SetText(LoadStageSerif(3));
        else
                character.EnableUpSerif(LoadStageSerif(3));
        
        isJudgeAccel = true;
        isOpenRocker = true;
    }

    void VisibleSetMemo(int _no)
    {
        // Shows paper _no placed in both the close-up (set*) and background (bgSet*) sprites. It
        // moves the magnet from its loose sprite to its placed sprite in both, and turns off the
        // collider on setMemo[_no].
        setPaper[_no].Show();
        bgSetPaper[_no].Show();
     
        setMagnet[_no].SetActive(true);
        bgSetMagnet[_no].SetActive(true);
        magnet[_no].SetActive(false);
        bgMagnet[_no].SetActive(false);
        setMemo[_no].InVailCollider();
    }

    protected override void OpenBook(Transform _hit)
    {
        base.OpenBook(_hit);
        // Paper 3 appears in the book only until it has been picked up.
        if (!isGetPaper[2])
            bgPaper[2].SetActive(true);
    }
    
    public override void CloseBook()
    {
        base.CloseBook();
        // Hides paper 3 on every close.
        bgPaper[2].SetActive(false);
    }

    protected override IEnumerator TurnPage(Transform _hit)
    {
        if(_hit.name.Contains("Left")) MinusPageCount();
        else if (_hit.name.Contains("Right")) PlusPageCount();
        
        // Arriving on page 2 fades paper 3 in 0.4 seconds later while the base turn runs; any
        // other page hides it at once.
        if( pageCount == 2){
            Invoke("ShowHintPage", 0.4f);
            yield return StartCoroutine(base.TurnPage(_hit));
        }
        
        else{
            HideHintPage();
            yield return StartCoroutine(base.TurnPage(_hit));
        }
    }


    void MinusPageCount()
    {
        pageCount -- ;
        // Wraps below zero: a left turn from page 0 gives -1, which becomes 3.
        if( pageCount == -1)		pageCount = 3;
    }
    void PlusPageCount()
    {
        pageCount ++ ;
        // Wraps at four: a right turn from page 3 gives 4, which becomes 0.
        if( pageCount == 4) 		pageCount = 0;
    }
    void ShowHintPage()
    {
        // Fades in only from fully transparent and passes a callback that enables the collider.
        // The fade-out passes a callback that disables it, so paper 3 takes taps only when made
        // visible this way.
        if(bgPaper[2].color.a == 0)
                StartCoroutine(MyEffect.AlphaFade(bgPaper[2], 0.1f, 255, delegate{ bgPaper[2].VailCollider();} ));
    }
    void HideHintPage()
    {
        if(bgPaper[2].color.a != 0)
                StartCoroutine(MyEffect.AlphaFade(bgPaper[2], 0.1f, 0, delegate{ bgPaper[2].InVailCollider();}));
    }


    protected override void SetStartSerif() // set conversation for character
    {
        string str = LoadStageConversation(0, serifCount);
        character.SetText(str); // set convrsation for player UI
        // Call 0 turns the gimmick serif mode off and enables the advance button. The call where
        // serifCount reaches GetSerifLength(0) restores the mode, resets the counter and clears
        // converSation.
        if (serifCount == 0)
        {
            setModeForGimmic = OnUpSerif.OFF; // clip = UpSertif is disable
            character.EnableUpSerif(string.Empty); // clip = UpSertif is disable
            character.EnabledAdbanceBtn();    // clip = UpSertif is disable
        }
        else if (serifCount == GetSerifLength(0))
        {
            setModeForGimmic = OnUpSerif.On;
            character.DisabledAdbanceBtn();
            serifCount = 0;                                   // clip = conversation end
            converSation = null;
        }
        serifCount++;
    }

    protected override void st9RockerSerif()
    {
        // Priority: an opened locker, then all papers placed with the locker closed, otherwise the
        // base line.
        if(isOpenRocker && isOpenRocker)
            character.SetText(LoadStageSerif(3));
       
        else if(isAllSet() && !isOpenRocker)
            character.SetText(LoadStageSerif(2));
        
        else 
            base.st9RockerSerif();
    }

}
