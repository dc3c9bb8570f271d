/*
 * Runs a safe stage with three linked parts. Tilting the device while the safe close-up is raised
 * fades in a steak picture and hint numbers. After that reveal, the selected sauce can be poured
 * on. A four-digit keypad built from "InputNoBtn" buttons is checked against the base
 * tenkeyAnswer; a match makes the safe door tappable, opening it swaps the sprites, and tapping
 * the open safe clears the stage. A protection pack yields a ball stored as collection 2.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Stage8 : GameManager {

    [SerializeField]
    private SpriteRenderer[] steakPicture;
    [SerializeField]
    private SpriteRenderer[] source;
    [SerializeField]
    private SpriteRenderer[] inputNobBtn;
    [SerializeField]
    private SpriteRenderer[] hintNo;
  
    [SerializeField]
    private  SpriteRenderer[] safeDoor;
    [SerializeField]
    private  SpriteRenderer[] bgSafeDoor;
    [SerializeField]
    private tk2dSprite bgTenkey;

    [SerializeField]
    private SpriteRenderer protection;


	protected bool isGetBalls;
    private bool isOpenSafe;
    private bool isGetSource;
	private int inputCount;
	private bool isShowPicture;
	/// <summary>
	/// Digits entered so far. inputCount selects the slot, and a wrong answer refills all four with
	/// 9.
	/// </summary>
	int[] playerAnswer = new int[4];



	protected override void StagePerStart()
	{
		converSation = SetStartSerif;
		StartCoroutine("LateSetSerif");
        // Turns on accelerometer input for the tilt reveal. Collection 2 from an earlier play
        // hides the protection pack.
        playerAction.AccelOn();

        if (isGetCollection (2))
            protection.SetActive(false);
	}

	IEnumerator LateSetSerif()
	{
		yield return new WaitForSeconds(0.2f);
		if(converSation != null)	converSation();
	}

	protected override void TouchAction(Transform _hit)
	{
		// Contains lets every digit button, such as "InputNoBtn0" or "InputNoBtn5", reach
		// GetInputNo.
		if (_hit.name.Contains("InputNoBtn")){
			GetInputNo(_hit);
        }
        else if (_hit.name == "st8_sause_ssitem"){
            UpSource();
        }
        else if (_hit.name == "Itemst8_sause"){
            GetSource();
        }
        else if (_hit.name == "OnSource"){
            FadeInSource(_hit);
        }
        else if (_hit.name == "safe_close"){
            OpenSafe();
        }
        else if (_hit.name == "safe_open"){
            StageClear();
        }
        else if (_hit.name == "st6_candyssitem"){
            UpProtectionPack();
        }
        else if (_hit.name == "Upcandy"){
            OpenProtectionPack();
        }
        else if (_hit.name == "Itemst6_ball"){
            GetBalls();
        }
	}

    #region GimmickAction

    void UpProtectionPack()
    {
        btnManager.GimmicAction("UpProtectionPack", GameTextData.SoundSwitch.ON);
    }

    void OpenProtectionPack()
    {
        btnManager.GimmicItemAction("st6_ball", GameTextData.SoundSwitch.ON);
    }

    void GetBalls ()
    {
        if( isGetBalls) return;
        
        // Grants item index 2. The flag below makes this one-shot.
        itemManager.ItemGet(2, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        MemoryGetCollection(2);
        
        itemManager.UseItemViewDisable("st6_ball");
        btnManager.ResetGimmicUp();
        
        isGetBalls = true;
    }

    void OpenSafe()
    {
        // Swaps both the close-up and background safe sprites from closed (index 0) to open (index
        // 1).
        safeDoor[0].SetActive(false);
        safeDoor[1].SetActive(true);
        bgSafeDoor[0].SetActive(false);
        bgSafeDoor[1].SetActive(true);
        character.SetText(LoadStageSerif(3));
        isOpenSafe = true;
    }
    
    void UpSource()
    {
    	btnManager.GimmicItemAction("st8_sause", GameTextData.SoundSwitch.ON);
    }
    
    void GetSource ()
    {
        if( isGetSource) return;
        // Grants item index 0. The flag makes this one-shot.
        itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        isGetSource = true;
    }

    #endregion

	void GetInputNo(Transform _hit)
	{
		// "InputNoBtn7" gives 7, which is also the index into inputNobBtn, so that array must be
		// ordered by digit. A suffix that is not a number makes int.Parse throw.
		int _no = int.Parse(_hit.name.Replace("InputNoBtn", string.Empty));
		playerAnswer[inputCount] = _no;
       
		AudioController.Play("矢印・テンキーボタン");
		StartCoroutine(MyEffect.PushEffect(inputNobBtn[_no], 0.1f));

		// The fourth digit (inputCount 3) runs the check instead of incrementing.
		if(inputCount == 3)
			AnswerChecker();
		else
			inputCount ++ ;
	}

    [SerializeField]
    void AnswerChecker()
    {
        // tenkeyAnswer comes from the base class and must list the four digits in entry order,
        // because SequenceEqual compares both order and length.
        if (tenkeyAnswer.SequenceEqual(playerAnswer))
        {
            Match();
        }
        else
            StartCoroutine(UnMatcTenkey());
    }

	void Match()
	{
		// The digit button colliders are turned off 0.15 seconds later, after the 0.1 second push
		// effect. The keypad background stops taking taps, and the safe door starts taking them.
		Invoke("InputBtnInvail", 0.15f);
		MatchTenkey();
		bgTenkey.InVailCollider();
        safeDoor[0].VailCollider();
		character.SetText(LoadCommomSerif(1));
	}

	void InputBtnInvail()
	{
		for (int i = 0; i < inputNobBtn.Length; i++)
		{
			inputNobBtn[i].InVailCollider();
		}
	}

	protected override IEnumerator UnMatcTenkey()
	{
        // Waits for the base failure routine to finish, then overwrites every slot with 9 and
        // restarts entry at the first slot.
        yield return StartCoroutine(base.UnMatcTenkey());
      
		for (int i = 0; i < playerAnswer.Length; i++) {
			playerAnswer [i] = 9;
		}
		inputCount = 0;
	}


	protected override void TouchAction2D(Transform _hit)
	{
		
	}

  
     public override void GetAccelerateInfo()
    {
       // Reads the accelerometer only while the "UpSafe" close-up is raised and before the picture
       // has been revealed.
       if(btnManager.gimmicUpName != "UpSafe") return;
       if(isShowPicture) return;

       
        Vector3 accel = Input.acceleration;
        Debug.Log("accel is  ============ " + accel);
        JudgeSlope(accel);
    }

    void JudgeSlope(Vector3 _accel)
    {
        // The y component is what gets tested: 0.8 reveals the picture, 0.7 does not, and exactly
        // 0.75 counts.
        float x = _accel.y;
        bool isL_Slope = x >= 0.75f ? true : false;
        
        if(isL_Slope)
            FadeInPicture();
    }

    void FadeInPicture()
    {
	    Debug.Log("accel is  ============  FadeInPicture " );

        // Fades every steak picture and hint number to full alpha over 0.8 seconds. It then turns
        // accelerometer input off and sets isShowPicture, which also makes GetAccelerateInfo
        // return early.
        for (int i = 0; i < steakPicture.Length; i++)
        {
            StartCoroutine(MyEffect.AlphaFade(steakPicture[i],0.8f, 255));
        }
        for (int i = 0; i < hintNo.Length; i++)
        {
            StartCoroutine(MyEffect.AlphaFade(hintNo[i],0.8f, 255));
        }
       
       	playerAction.AccelOFF();
        isShowPicture = true;
    }

    void FadeInSource(Transform _hit)
    {
        // Sauce can be poured only after the reveal and with the sauce selected. Hiding the tapped
        // target stops it from being poured twice.
        if(!isShowPicture)   return;
       
        if(!itemManager.UseItemCheck("st8_sause", false)) return;
       
        itemManager.UseItemViewDisable("st8_sause");
        AudioController.Play("st8_ソースかける");
        _hit.SetActive(false);
       
        for (int i = 0; i < source.Length; i++)
        {
            StartCoroutine(MyEffect.AlphaFade(source[i],0.8f, 255));
        }
    }

    protected override void SetStartSerif() // set conversation for character
    {
        // Call 0 turns the gimmick serif mode off and enables the advance button. The call where
        // serifCount reaches GetSerifLength(0) restores the mode, resets the counter and clears
        // converSation.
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

    protected override void st8SafeSerif()
    {
        // Priority: an open safe, then a revealed picture, otherwise the base line.
        if(isOpenSafe)
            character.SetText(LoadStageSerif(3));
        
        else if(isShowPicture && !isOpenSafe)
            character.SetText(LoadStageSerif(2));

        else
            base.st8SafeSerif();
    }

    protected override void CatSerif()
    {
        character.SetText(LoadCommomSerif(18));
    }
}
