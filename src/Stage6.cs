/*
 * Runs a stage whose locker opens through a text keypad: tapping the closed locker opens it once
 * the base keypad state reports a match, and otherwise raises the keypad. Answering "cat" in one
 * of three spellings plays a one-time cat reveal instead of the normal check. A protection pack
 * yields a ball that is stored as collection 1, so a later start hides the candy background. The
 * book overrides track the page on a 0–3 ring and show a hint sprite and a hint line only on page
 * 2.
 */
using UnityEngine;
using System.Collections;

public class Stage6 : GameManager {

    [SerializeField]
    private SpriteRenderer hintPage;
    [SerializeField]
    private SpriteRenderer bgCat;
    [SerializeField]
    private SpriteRenderer bgCandy;
    [SerializeField]
    private SpriteRenderer[] rockerDoor;

    private bool isGetBall;
    private bool isShowCat;
    private bool isOpenBook;
    private int pageCount;

    /// <summary>
    /// Stores the opening conversation as the pending action and runs it after a short delay. The
    /// upper serif is limited to 5 characters.
    /// </summary>
    protected override void StagePerStart()
    {
        converSation = SetStartSerif;
        StartCoroutine("LateSetSerif");
        uiManager.SetLimitCharacter(5);                      // set Upser Serif length

        // Collection 1 is stored by GetBall, so on a replay the candy background is already
        // removed.
        if (isGetCollection (1)) {
            bgCandy.SetActive(false);
        }
    }

    IEnumerator LateSetSerif()
    {
        yield return new WaitForSeconds(0.2f);
        // The null check lets the conversation clear itself before the 0.2 second wait ends
        // without throwing.
        if(converSation != null)    converSation();
    }

    protected override void TouchAction(Transform _hit)
    {
        // Routes 3D taps by exact object name; any other name does nothing.
        if (_hit.name == "RockerDoorClose"){
             RockerTapAction();}
        
        else if (_hit.name == "protectionssitem"){
            UpProtectionPack();}
        
        else if (_hit.name == "Upcandy"){
            OpenProtectionPack();}
        
        else if (_hit.name == "Itemst6_ball"){
            GetBall();}
        
        else if (_hit.name == "RockerDoorOpen"){
            StageClear();}


    }

    protected override void TouchAction2D(Transform _hit)
    {
        if (_hit.name == "BtnClose")
            uiManager.DisableInput();
    }
    #region TapAction

        void RockerTapAction()
    {
        // isTenkeyMatch comes from the base class, so the same tap that raised the keypad opens
        // the locker after a correct answer.
        if (isTenkeyMatch)
            OpenRocker();
        else {
            uiManager.EnableUIInput();
            btnManager.GimmicAction("UpTenkey", GameTextData.SoundSwitch.ON);
        }
    }

    void OpenRocker()
    {
        // Index 0 is the closed door and index 1 the open one; both must be assigned.
        rockerDoor[0].SetActive(false);
        rockerDoor[1].SetActive(true);
    }

    void UpProtectionPack()
    {
        btnManager.GimmicAction("UpProtectionPack", GameTextData.SoundSwitch.ON);
    }

    void OpenProtectionPack()
    {
    	btnManager.GimmicItemAction("st6_ball", GameTextData.SoundSwitch.ON);
    }

    void GetBall ()
    {
        // The flag makes pickup one-shot, so a second tap cannot grant the item or record
        // collection 1 again.
        if( isGetBall ) return;
        
        itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        MemoryGetCollection(1);
        itemManager.UseItemViewDisable("st6_ball");
        btnManager.ResetGimmicUp();
        bgCandy.SetActive(false);
        isGetBall = true;
    }
    # endregion


    protected override void AnswerCheckForTenkey()
    {
        StartCoroutine(MyEffect.PushEffect(tnkeyOkBtn, 0.1f));
        string _answer = uiManager.PlayerInput.value;
        // Only these three exact spellings count: "cAt" or " cat" falls through to the normal
        // answer check.
        bool isCat = (_answer == "cat")|( _answer == "Cat")|(_answer == "CAT");

        // Once the cat has been shown, "cat" is checked like any other answer.
        if (isCat && !isShowCat)
            CaseCatAnswer();

        else if (isTextAnswerMatch())
            Invoke("MatchTenkey", 0.15f);

        else
           StartCoroutine(UnMatcTenkey());
    }

    protected override void MatchTenkey()
    {
        base.MatchTenkey();
        character.SetText("ロッカーの鍵が開いたみたい！");
    }

    void CaseCatAnswer()
    {
        if (isShowCat) return;

        StartCoroutine("CatShow");
    }

    IEnumerator CatShow()
    {
        // Input stays blocked while the keypad closes and the cat sprite fades in over 0.5
        // seconds. Only then is the cat view raised, its collider enabled and the block lifted.
        // isShowCat is set last.
        btnManager.EnableDefence();
        yield return new WaitForSeconds(0.5f);
       
        btnManager.GimmicClose(GameTextData.SoundSwitch.ON);
        uiManager.DisableInput();
        yield return new WaitForSeconds(0.5f);
       
        yield return StartCoroutine(MyEffect.AlphaFade(bgCat, 0.5f, 255));
       
        btnManager.GimmicAction("UpCat", GameTextData.SoundSwitch.ON);
        AudioController.Play("猫の鳴き声");
       
        bgCat.VailCollider();
        btnManager.DisableDefece();
       
        isShowCat = true;
    }


    // book page ==========================================================================

    protected override void OpenBook(Transform _hit)
    {
        base.OpenBook(_hit);
        // Reopening the book on page 2 sets the hint sprite to full white at once, since no page
        // turn runs to fade it in.
        if (pageCount == 2)
            hintPage.color = Color.white;
        isOpenBook = true;
        BookSerif();
    }
    public override void CloseBook()
    {
        // Hides the hint sprite on close so it is not left on screen outside the book.
        base.CloseBook();
        hintPage.InVisible();
        isOpenBook = false;
    }
    protected override IEnumerator TurnPage(Transform _hit)
    {
        // The page index changes before the base turn animation; a name containing neither "Left"
        // nor "Right" leaves it as it is.
        if(_hit.name.Contains("Left")) MinusPageCount();
        else if (_hit.name.Contains("Right")) PlusPageCount();
        
        if( pageCount == 2){
            // Arriving on page 2 fades the hint in 0.4 seconds later while the base page turn
            // runs; any other page hides it at once.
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
        // Fades only from fully transparent, so repeated turns onto page 2 do not restart the
        // fade.
        if (hintPage.color.a == 0)
                StartCoroutine(MyEffect.AlphaFade (hintPage, 0.1f, 255));

        // Completes any line still being typed before BookSerif replaces it.
        if (!character.isCompleteDispText) character.ShowAllChar();
        BookSerif();
    }
    void HideHintPage()
    {
        if(hintPage.color.a != 0)
                StartCoroutine(MyEffect.AlphaFade(hintPage, 0.1f, 0));

        if (!character.isCompleteDispText) character.ShowAllChar();
        BookSerif();
    }

    // end book page ==========================================================================




    protected override void SetStartSerif() // set conversation for character
    {
        // Each call shows line serifCount of conversation 0. Call 0 turns the gimmick serif mode
        // off, clears the upper serif and enables the advance button. The call where serifCount
        // equals GetSerifLength(0) restores the mode, hides the button and clears converSation.
        // With a length of 3, the fourth call ends the conversation, and the final increment
        // leaves serifCount at 1.
        string str = LoadStageConversation(0, serifCount);
        character.SetText(str); // set convrsation for player UI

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

    protected override void BookSerif()
    {
        // The hint line appears only while the book is open on page 2; otherwise the base book
        // line is used.
        if (pageCount == 2 && isOpenBook)
            character.SetText(LoadStageSerif(4));

        else 
            base.BookSerif();
    }
}
