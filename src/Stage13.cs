/*
 * Runs a puzzle stage by sending each tapped object, matched by its name, to a handler that checks
 * the selected item through itemManager, sets a progress flag and updates sprites or dialogue.
 * Progress is gated by flags in order. Using the glass on the fire changes the glass item's state
 * and sets isFireOff, which unlocks the dial and carbon pickups and the water step at the cat
 * dish. The dial must be mounted on the phone before tapping it raises the keypad. The keypad
 * takes seven taps into playerAnswer and compares them with the serialized answer, and picking up
 * the memo clears the stage.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;

public class Stage13 : GameManager {

	[SerializeField]
	SpriteRenderer bgDial;

	[SerializeField]
	SpriteRenderer bgShelfS;
	[SerializeField]
	SpriteRenderer shelfSLocker;

	[SerializeField]
	SpriteRenderer[] pushSprite;

	[SerializeField]
	SpriteRenderer[] fire;

	[SerializeField]
	SpriteRenderer protection;

	[SerializeField]
	SpriteRenderer bgCat;

	[SerializeField]
	SpriteRenderer bgCandy;

	/// <summary>
	/// Set once the cat background has faded, after which FadeCat ignores further arrow taps.
	/// </summary>
	bool isFadeCat;
	/// <summary>
	/// Set only when the changed glass item is used on the cat dish after the fire is out; FadeCat
	/// does nothing until then.
	/// </summary>
	bool isSetWater;
	protected bool isGetProtectionBall;
	/// <summary>
	/// Slot in playerAnswer for the next keypad tap, from 0 to 6; it goes back to 0 only after a
	/// wrong sequence.
	/// </summary>
	int tapCount = 0;
	[SerializeField]
	int[] answer;

	bool isMatchDail;
	bool isGetCup;
	bool isFireOff;
	bool isGetDial;
	bool isSetDial;
	bool isGetCarbon;
	bool isWrite;

	/// <summary>
	/// Seven entered digits, compared in order with answer, so answer must also hold seven entries
	/// to ever match.
	/// </summary>
	int[] playerAnswer = new int[7];

	/// <summary>
	/// Queues the opening conversation behind a short delay, and hides the protection sprite when
	/// the ball collection is already recorded.
	/// </summary>
	protected override  void StagePerStart ()
	{
		converSation = SetStartSerif;
		StartCoroutine ("LateSetSerif");
		if (isGetCollection (StageManager.ThirteenStage.ball)) {
			protection.SetActive (false);
		}
	
	}
	/// <summary>
	/// Waits 0.2 s before calling converSation; the null check skips the call if the conversation
	/// has been cleared by then.
	/// </summary>
	IEnumerator LateSetSerif ()
	{
		yield return new WaitForSeconds (0.2f);
		if (converSation != null)
			converSation ();
			
	}

	/// <summary>
	/// Each branch returns, so only one handler runs per tap. PushDial uses Contains because a
	/// digit follows it in the object name.
	/// </summary>
	protected override  void TouchAction (Transform _hit)
	{
		if (_hit.name.Contains ("PushDial")) {
			GetTapDialInfo (_hit);
			return;
		}
		if (_hit.name == "st13_glassitem") {
			UpCup ();
			return;
		}
		if (_hit.name == "Itemst13_glass") {
			GetCup ();
			return;
		}
		if (_hit.name == "Fire") {
			FireOFF ();
			return;
		}
		if (_hit.name == "st13_dial_ssitem") {
			UpDial ();
			return;
		}
		if (_hit.name == "Itemst13_dial") {
			GetDial ();
			return;
		}
		if (_hit.name == "Set_dial") {
			TapPhoneAction (_hit);
			return;
		}
		if (_hit.name == "st13_sumissitem") {
			UpCarbon ();
			return;
		}
		if (_hit.name == "Itemst13_sumi") {
			GetCarbon ();
			return;
		}
		if (_hit.name == "WriteHint") {
			WritePaper (_hit);
			return;
		}
		if (_hit.name == "st13_memo_ssitem") {
			UpMemo ();
			return;
		}
		if (_hit.name == "Itemst13_memo") {
			GetMemo ();
			return;
		}
		if (_hit.name == "st11_cat_dish") {
			SetWater ();
			return;
		}
		if (_hit.name == "st6_candyssitem") {
			UpProtectionPack ();
			return;
		}
		if (_hit.name == "Upcandy") {
			OpenProtectionPack ();
			return;
		}
		if (_hit.name == "Itemst6_ball") {
			GetPrtectionBall ();
			
			return;
		}


	}


	/// <summary>
	/// Either arrow button can start the cat fade; FadeCat decides whether it applies.
	/// </summary>
	protected override  void TouchAction2D (Transform _hit)
	{
		if (_hit.name == "BtnLeft" || _hit.name == "BtnRight") {
			FadeCat ();
			
		}
	}

	/// <summary>
	/// Runs at most once, only after water is set and not while btnManager.StateNo is 3. It fades
	/// bgCat to full alpha over 0.8 s, calls VailCollider on it when the fade ends, and shows
	/// bgCandy at once.
	/// </summary>
	void FadeCat ()
	{
		if (isFadeCat) {
			return;
		}
		if (!isSetWater) {
			return;
		}
		if(btnManager.StateNo == 3)
		{
			return;
		}
		StartCoroutine (MyEffect.AlphaFade (bgCat, 0.8f, 255, () => {
			bgCat.VailCollider ();
		}));
		bgCandy.SetActive (true);
		isFadeCat = true;
	}



	void SetWater ()
	{
		if (isFireOff) {
			if (itemManager.UseItemCheck ("st13_glass1")) {
				character.EnableUpSerif ("水をお皿に入れたわ。");
				itemManager.UseItemViewDisable ("st13_glass1");
				isSetWater = true;
			}
		} else {

			if (itemManager.UseItemCheck ("st13_glass")) {
				character.EnableUpSerif (LoadStageSerif (4));
			}
		}
	}

	void UpProtectionPack ()
	{
		btnManager.GimmicAction ("UpProtectionPack");
	}

	void OpenProtectionPack ()
	{
		btnManager.GimmicItemAction ("st6_ball");
	}

	/// <summary>
	/// isGetProtectionBall stops repeats. This gives the ball, records it as a collection, hides
	/// the gimmick item view, resets the raised gimmick and hides bgCandy.
	/// </summary>
	void GetPrtectionBall ()
	{
		if (isGetProtectionBall) {
			return;
		}
		itemManager.ItemGet (StageManager.ThirteenStage.ball, GameTextData.SoundSwitch.ON);
		MemoryGetCollection (StageManager.ThirteenStage.ball);
		itemManager.UseItemViewDisable ("st6_ball");
		btnManager.ResetGimmicUp ();
		bgCandy.SetActive (false);
		isGetProtectionBall = true;
	}



	void GetTapDialInfo (Transform _hit)
	{


		// The digit is the name suffix, e.g. PushDial3 gives 3, which also indexes pushSprite for
		// the press effect.
		int dialNo = int.Parse (_hit.name.Replace ("PushDial", string.Empty));
		StartCoroutine (MyEffect.PushShowEffect (pushSprite [dialNo], 0.1f));

		playerAnswer [tapCount] = dialNo;

		AudioController.Play ("矢印・テンキーボタン");

		// On the seventh tap (tapCount 6) the answer is checked instead of advancing, so tapCount
		// never reaches 7 and playerAnswer stays in bounds.
		if (tapCount == 6) {
			AnswerChecker ();
		} else {
			tapCount++;
		}



		
	}

	void AnswerChecker ()
	{
		// SequenceEqual checks both length and order, so the right digits in the wrong order fail.
		if (answer.SequenceEqual (playerAnswer)) {
			Match ();
		} else {
			StartCoroutine (UnMatcTenkey ());
		}
	}


	/// <summary>
	/// Enables the shelf collider and hides its locker. isMatchDail makes st13DialUpSerif repeat
	/// the success line, and TenkeyInVail is invoked by name after 0.15 s.
	/// </summary>
	void Match ()
	{
		character.SetText (LoadStageSerif (6));
		bgShelfS.VailCollider ();
		shelfSLocker.SetActive (false);
		Invoke ("TenkeyInVail", 0.15f);
		isMatchDail = true;

	}

	/// <summary>
	/// Extends the base keypad shutdown by calling InVailCollider on every digit sprite.
	/// </summary>
	protected override void  TenkeyInVail ()

	{
        

		base.TenkeyInVail ();
		for (int i = 0; i < pushSprite.Length; i++) {
			pushSprite [i].InVailCollider ();
		}


	}

	/// <summary>
	/// Shows the failure line for 0.8 s with btnManager defence on, then restores the earlier text
	/// and clears the entry, so the next tap fills slot 0.
	/// </summary>
	protected override IEnumerator UnMatcTenkey ()
	{
		string pretext = character.WordsText.text;
		character.SetText (LoadStageSerif (5));
		btnManager.EnableDefence ();
        
		yield return new WaitForSeconds (0.8f);
		btnManager.DisableDefece ();
		character.SetText (pretext);
		tapCount = 0;
		for (int i = 0; i < playerAnswer.Length; i++) {
			playerAnswer [i] = 0;
		}
	}



	void UpCup ()
	{
		btnManager.GimmicItemAction ("st13_glass");
	}

	void GetCup ()
	{
		if (isGetCup) {
			return;
		}
		itemManager.ItemGet (StageManager.ThirteenStage.glass, GameTextData.SoundSwitch.ON);
		isGetCup = true;

	}

	/// <summary>
	/// Needs the glass selected. It changes the glass item's state, fades every fire sprite to zero
	/// alpha over 0.5 s and sets isFireOff.
	/// </summary>
	void FireOFF ()
	{



		if (itemManager.UseItemCheck ("st13_glass")) {

			itemManager.ChangeItemState ("st13_glass", "st13_glass1");
			AudioController.Play("st13_水で火を消す");
			for(int i=0;i<fire.Length;i++)
			{
				StartCoroutine(MyEffect.AlphaFade(fire[i],0.5f,0));
			}
            character.SetText("火を消したわ。");
			fire [1].InVailCollider ();
			isFireOff = true;
		}

	}

	/// <summary>
	/// The dial pickup does nothing until the fire is out; GetDial and the carbon handlers check
	/// the same flag.
	/// </summary>
	void UpDial ()
	{
		if (!isFireOff) {
			return;
		}
		btnManager.GimmicItemAction ("st13_dial");
	}

	void GetDial ()
	{
		if (!isFireOff) {
			return;
		}

		if (isGetDial) {
			return;
		}
		itemManager.ItemGet (StageManager.ThirteenStage.dail, GameTextData.SoundSwitch.ON);
		isGetDial = true;
	}

	/// <summary>
	/// While isSetDial is false, a tap tries to mount the dial. Once it is set, every tap raises
	/// the dial keypad gimmick.
	/// </summary>
	void TapPhoneAction (Transform _hit)
	{
		if (isSetDial) {
			UpDailTenkey ();
		} else {
			SetDial (_hit);
		}

	}

	void SetDial (Transform _hit)
	{
		if (itemManager.UseItemCheck ("st13_dial")) {
			itemManager.UseItemViewDisable ("st13_dial");
			bgDial.SetActive (true);
			_hit.GetComponent<SpriteRenderer> ().Show ();
			character.SetText ("ダイヤルを取り付けたわ。");
			isSetDial = true;
		}

		
	}

	void UpDailTenkey ()
	{
		btnManager.GimmicAction ("UpDial");
	}

	void UpCarbon ()
	{
		if (!isFireOff) {
			return;
		}
		btnManager.GimmicItemAction ("st13_sumi");
	}

	void GetCarbon ()
	{
		if (!isFireOff) {
			return;
		}
		if (isGetCarbon) {
			return;
		}
		itemManager.ItemGet (StageManager.ThirteenStage.carbon, GameTextData.SoundSwitch.ON);
		isGetCarbon = true;
	}

	/// <summary>
	/// Using the carbon item fades the tapped paper to full alpha and sets isWrite, which changes
	/// the note line in st13NoteSerif.
	/// </summary>
	void WritePaper (Transform _hit)
	{
		if (itemManager.UseItemCheck ("st13_sumi")) {
			SpriteRenderer paper = _hit.GetComponent<SpriteRenderer> ();
            character.SetText("数字がみえてきたわ！");
			itemManager.UseItemViewDisable ("st13_sumi");
			StartCoroutine (MyEffect.AlphaFade (paper, 0.8f, 255));
			isWrite = true;
		}

	}

	void UpMemo ()
	{
		btnManager.GimmicItemAction ("st13_memo");
	}

	/// <summary>
	/// No flag guards this, so each call gives the memo and calls StageClear.
	/// </summary>
	void GetMemo ()
	{
		itemManager.ItemGet (StageManager.ThirteenStage.memo, GameTextData.SoundSwitch.ON);
        StageClear();
	}

	protected override void SetStartSerif ()
	{

		string serif = LoadStageConversation (0, serifCount);
		character.SetText (serif);

		if (serifCount == 0) {
			setModeForGimmic = GameManager.OnUpSerif.OFF;
			character.EnableUpSerif (string.Empty);
			character.EnabledAdbanceBtn ();
		} else if (serifCount == GetSerifLength (0)) {
			setModeForGimmic = GameManager.OnUpSerif.On;
			character.DisabledAdbanceBtn ();
			serifCount = 0;
			converSation = null;
		}


		serifCount++;
	}

	protected override void PhoneSerif ()
	{
		if (isSetDial) {
			base.PhoneSerif ();
		} else {
			character.SetText (LoadStageSerif (0));
		}
	}

    protected override void st13NoteSerif()
    {
        if (isWrite) {

			character.SetText("数字がみえてきたわ！");
		} else {
			base.st13NoteSerif();
		}
    }

    protected override void CatSerif()
    {
		character.SetText (LoadCommomSerif (18));
    }

	/// <summary>
	/// After a keypad match the dial view repeats the success line used by Match.
	/// </summary>
	protected override void st13DialUpSerif ()
	{
		if (isMatchDail) {
			character.SetText (LoadStageSerif (6));
		} else {
			base.st13DialUpSerif();
		}
	}

}
