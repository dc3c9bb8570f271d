/*
 * Runs a picture-frame stage. Four screws can be removed only while the picked-up screwdriver is
 * the selected item. The removal order, recorded as screw-name suffixes, is compared with the
 * serialized answerColor sequence. A correct order hides the screws and makes the first frame
 * cover tappable; removing it exposes the memo, and taking the memo clears the stage. Turning the
 * picture over registers a close action that turns it back until the cover is gone.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Stage7 : GameManager {

    [SerializeField]
    private SpriteRenderer frontPicture;
    [SerializeField]
    private SpriteRenderer backPicture;
    [SerializeField]
    private SpriteRenderer[] frameCover;
    [SerializeField]
    private SpriteRenderer bgMemo;


    private bool isGetDriver;
    private bool isGetMemo;
    /// <summary>
    /// Slot in playerAnswer for the next screw; it runs from 0 to 3 and is reset after a wrong
    /// order.
    /// </summary>
    private int tapCount;
    [SerializeField]
    private string[] answerColor;
    private string[] playerAnswer = new string[4];

    private bool isMatchScrew;
    [SerializeField]
    private SpriteRenderer[] screw;
    private bool isRemoveCover;
    private bool isTurn;


    protected override void StagePerStart()
    {
        converSation = SetStartSerif;
        StartCoroutine("LateSetSerif");
    }

    IEnumerator LateSetSerif()
    {
        yield return new WaitForSeconds(0.2f);
        if(converSation != null)   converSation();
    }

    protected override void TouchAction(Transform _hit)
    {
        // Routes taps by name; every screw object shares the "st7_screw_" prefix.
        if (_hit.name == "st7_driver_ssitem"){
            UpDriver();
        }
        else if (_hit.name == "Itemst7_driver"){
            GetDriver();
        }
        
        else if (_hit.name == "bg_picture_1_up"){
            TurnBackPicture();
        }
        
        else if (_hit.name.Contains("st7_screw_")){
            RemoveScrew(_hit);
        }
        
        else if (_hit.name == "st7_picture_close"){
            RemoveCover(_hit);
        }
        
        else if (_hit.name == "st7_memo_ss_2"){
            UpMemo();
        }
        
        else if (_hit.name == "Itemst7_memo"){
            GetMemo();
        }
    }

    protected override void TouchAction2D(Transform _hit)
    {
        if (_hit.name == "BtnClose")
            uiManager.DisableInput();
    }

    #region TapAction

    void UpDriver()
    {
    	btnManager.GimmicItemAction("st7_driver", GameTextData.SoundSwitch.ON);
    }

    void GetDriver ()
    {
        if( isGetDriver) return;
        itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        isGetDriver = true;
    }

    void UpMemo()
    {
    	btnManager.GimmicItemAction("st7_memo", GameTextData.SoundSwitch.ON);
    }
    
    void GetMemo ()
    {
        if( isGetMemo) return;
        itemManager.ItemGet(1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        // Taking the memo clears the stage right away.
        StageClear();
        isGetMemo = true;
    }

    void RemoveScrew(Transform _hit)
    {
        // Returns silently unless the driver is selected, so the screws cannot be taken by hand.
        if(!itemManager.UseItemCheck("st7_driver", false)) return;
        // For example, "st7_screw_3" gives "3"; the suffix string itself is stored and compared.
        string _no = _hit.name.Replace("st7_screw_", string.Empty);
        SpriteRenderer cover = _hit.GetComponent<SpriteRenderer>();


        AudioController.Play("st7_ネジ外す");
        playerAnswer[tapCount] = _no;
        // The tapped screw is marked with Invaild; after a wrong order, UnMatcTenkey calls Vaild
        // on every screw to restore them.
        cover.Invaild();
       

        // The fourth tap (tapCount 3) runs the check instead of incrementing, so playerAnswer is
        // never indexed past 3.
        if (tapCount == 3)
            AnswerChecker();
        else
            tapCount ++ ;
    }

    void AnswerChecker()
    {
        if ( playerAnswer.SequenceEqual(answerColor))
        {
            Match();
        }
        else
            StartCoroutine(UnMatcTenkey());
    }

    void Match()
    {
        // Makes only the first cover tappable; RemoveCover later swaps in frameCover[1].
        frameCover[0].VailCollider();
        for (int i = 0; i < screw.Length; i++)
        {
            screw[i].SetActive(false);
        }
        itemManager.UseItemViewDisable("st7_driver");
          character.SetText(LoadStageSerif(4));
        
        // Clearing the close action stops the close button from turning the picture back once the
        // screws are solved.
        btnManager.optionalCloseAction = null;
        isMatchScrew = true;
    }

      protected override IEnumerator UnMatcTenkey()
    {
        // Shows the wrong-order line for 0.8 seconds behind the input block, then restores the
        // earlier text, re-enables every screw and resets tapCount. The old playerAnswer values
        // stay until the next four taps overwrite them.
        string pretext = character.WordsText.text;   // mark pre_speak
        
        character.SetText(LoadStageSerif(3));      // speak serif
        btnManager.EnableDefence();
        yield return new WaitForSeconds(0.8f);
        btnManager.DisableDefece();
        character.SetText(pretext);       // back to pre_speak
        for (int i = 0; i < screw.Length; i++)
        {
            screw[i].Vaild();
        }
        tapCount = 0 ;
    }

    void RemoveCover(Transform _hit)
    {
        _hit.SetActive(false);
        frameCover[1].SetActive(true);
        bgMemo.VailCollider();
        isRemoveCover = true;
    }

    void TurnBackPicture()
    {
        // While the cover is still on, closing the view runs TurnFrontPicture; after the cover is
        // removed, the back stays shown.
        if(!isRemoveCover){
            btnManager.optionalCloseAction = TurnFrontPicture;
        }
        frontPicture.SetActive(false);
        backPicture.SetActive(true);
        
        if (!character.isCompleteDispText) 
            character.ShowAllChar();

        character.SetText(LoadStageSerif(2));
        isTurn = true;
    }
    void TurnFrontPicture()
    {
        frontPicture.SetActive(true);
        backPicture.SetActive(false);
        btnManager.optionalCloseAction = null;
     
        if (!character.isCompleteDispText) 
            character.ShowAllChar();
        
        character.SetText(LoadStageSerif(0));
        isTurn = false;
    }
    
    #endregion


    protected override void SetStartSerif() // set conversation for character
    {
        // Shows one conversation line in the upper serif and clears converSation, so the start
        // conversation runs once.
        string str = LoadStageConversation(0, serifCount);
        character.EnableUpSerif(str); // set convrsation for player UI
        converSation = null;
    }

    protected override void WallPicture1Serif()
    {
        // Priority: solved screws first, then the back side shown, otherwise the front line.
        if(isMatchScrew)
            character.SetText(LoadStageSerif(4));

        else if (isTurn && !isMatchScrew)
            character.SetText(LoadStageSerif(2));

        else
            character.SetText(LoadStageSerif(0));
    }

}
