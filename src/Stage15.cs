/*
 * Runs the final stage. A correct five-character text answer enables the door, and the handle item
 * removes wall covers. Removing cover 2 checks whether every collection item is held: if so the
 * ball drawer opens, and if not a line says how many are missing. Tapping the exit mark loads the
 * bad ending without the matatabi item. With it, a second conversation plays in catFont, and
 * closing the words window after it ends fades to the true ending. Both endings write their
 * PlayerPrefs flags before loading the scene.
 */
using UnityEngine;
using System.Collections;

public class Stage15 : GameManager {

	[SerializeField]
	SpriteRenderer bgTenkey;

	[SerializeField]
	SpriteRenderer bgShelfS;
	[SerializeField]
	SpriteRenderer bgKeyHall;

	[SerializeField]
	GameObject catPupil;

	[SerializeField]
	SpriteRenderer balls;
	[SerializeField]
	SpriteRenderer drawer;


	[SerializeField]
	GameObject[] catEye;


	bool isGetHandle;
	bool isGetMatatabi;
	int removeCount;

	bool isLastSerif;

	[SerializeField]
	UIFont catFont;

	 protected override void  StagePerStart ()
	{
		converSation = SetStartSerif;
		StartCoroutine ("LateSetSerif");
		// Limits text input to five characters and moves the player input up by 30. Closing an
		// optional item replays the cat eye animations.
		uiManager.SetLimitCharacter (5);
		MyAction.Y_Move (uiManager.PlayerInput, 30);
		btnManager.OptionalItemCloseAction = PlayCatEyeAnime;
	}
	IEnumerator LateSetSerif ()
	{
		yield return new WaitForSeconds (0.2f);
		if (converSation != null)
			converSation ();

	}
	/// <summary>
	/// Starts only the eyes whose animation is not already playing.
	/// </summary>
	void PlayCatEyeAnime ()
	{
		for (int i = 0; i < catEye.Length; i++) {
			if(!catEye[i].animation.isPlaying)
			{
				catEye [i].PlayAnime ();
			}
		}
	}

	protected override void TouchAction (Transform _hit)
	{

		if (_hit.name == "st15_handle_ssitem") {
			Uphandle ();
			return;
		}
		if (_hit.name == "Itemst15_handle") {
			GetHandle ();
			return;
		}
		if (_hit.name == "st15_matatabi_ssitem") {
			UpMatatabi ();
			return;
		}
		if (_hit.name == "Itemst15_matatabi") {
			GetMatatabi ();
			return;
		}
		if (_hit.name.Contains ("st15_wall_Cover")) {
			RemoveWallCaver (_hit);
			return;
		}

		if (_hit.name == "BgKeyHall") {
			UpKeyHall ();
			return;
		}
		if (_hit.name == "Gimmic_UpTenkey") {
			uiManager.EnableUIInput ();
			return;
		}

		if (_hit.name.Contains ("GoToNextMark")) {
			GoToEnding ();
			return;
		}
		

	}


	/// <summary>
	/// Closing the words window starts the true ending only once SetLastSerif has set isLastSerif.
	/// </summary>
	protected override void TouchAction2D (Transform _hit)
	{
		if (_hit.name == "BtnClose") {
			uiManager.DisableInput ();
		} else if (_hit.name == "WordsClose" && isLastSerif) {
			GoToTrueEnding ();
		}
	}

	void GoToTrueEnding ()
	{
		StartCoroutine (MyEffect.AlphaFade (uiManager.fadeAnime, 1.5f, 255, () => {
			PlayerPrefs.SetString ("ClearStage15", "Clear");
				PlayerPrefs.SetString("isEndingPlay","true");
				Application.LoadLevel ("TrueEnd");
			}));
	}

	protected override void OpenDoor (Transform _hit)
	{
		base.OpenDoor (_hit);
		bgTenkey.SetActive (false);
		bgKeyHall.SetActive (false);
	}

	/// <summary>
	/// With matatabi it sets the fade sprite to black and hidden, then starts SetLastSerif instead
	/// of loading a scene. Without it, input defence goes on and the fade runs to full alpha over
	/// 1.5 s before the flags are saved and BadEnd loads.
	/// </summary>
	void GoToEnding ()
	{
		string nextScene = string.Empty;
		if (isGetMatatabi) {
			nextScene = "TrueEnd";
			uiManager.fadeAnime.color = Color.black;
			uiManager.fadeAnime.InVisible ();

			converSation = SetLastSerif;

			converSation ();
			return;

        } else {
            btnManager.EnableDefence();
			nextScene = "BadEnd";
			uiManager.fadeAnime.color = Color.black;
			uiManager.fadeAnime.InVisible ();
		}
		if (nextScene == string.Empty) {
			return;
		}
		StartCoroutine (MyEffect.AlphaFade (uiManager.fadeAnime, 1.5f, 255, () => {
			PlayerPrefs.SetString ("ClearStage15", "Clear");
				PlayerPrefs.SetString("isEndingPlay","true");
			Application.LoadLevel (nextScene);
		}));
	}

	void UpKeyHall ()
	{
		btnManager.GimmicAction ("UpKeyHall");
	}

	/// <summary>
	/// Runs the text-answer check; a mismatch runs the base failure routine.
	/// </summary>
	protected override void AnswerCheckForTenkey ()
	{
		if (isTextAnswerMatch ()) {
			MatchText ();
		} else {
			StartCoroutine (UnMatcTenkey ());
		}
	}

	/// <summary>
	/// Invokes MatchTenkey by name after 0.15 s, enables the door collider and disables the keypad
	/// background.
	/// </summary>
	void MatchText ()
	{
		Invoke ("MatchTenkey", 0.15f);
		
		character.SetText (LoadCommomSerif (1));
		bgDoor.VailCollider ();
		bgTenkey.InVailCollider ();

	}

	void  Uphandle ()
	{
		btnManager.GimmicItemAction ("st15_handle");
	}

	void GetHandle ()
	{
		if (isGetHandle) {
			return;
		}
		itemManager.ItemGet (StageManager.FifteenStage.handle, GameTextData.SoundSwitch.ON);
		isGetHandle = true;
	}

	void UpMatatabi ()

	{
		btnManager.GimmicItemAction ("st15_matatabi");
	}

	void GetMatatabi ()
	{
		if (isGetMatatabi) {
			return;
		}
		itemManager.ItemGet (StageManager.FifteenStage.matatabi, GameTextData.SoundSwitch.ON);
		isGetMatatabi = true;
	}

	/// <summary>
	/// The cover number is the name suffix. Each removal made with the handle counts, and on the
	/// third (removeCount 2) the handle's view is disabled. Removing cover 2 runs the ending check,
	/// whatever the order.
	/// </summary>
	void RemoveWallCaver (Transform _hit)
	{
		int coverNo = int.Parse (_hit.name.Replace ("st15_wall_Cover", string.Empty));

		if (itemManager.UseItemCheck ("st15_handle")) {
			_hit.SetActive (false);
			if (coverNo == 2) {
				JudgeEndRoot ();
				
			}
			if (removeCount == 2) {
				itemManager.UseItemViewDisable ("st15_handle");
				return;
			} else {
				
				removeCount++;
			}
		}

		
	}

	void JudgeEndRoot ()
	{
		
		if (isComplateCollection ()) {
			StartCoroutine ("OpenDrawer");
			character.EnableUpSerif (LoadStageSerif (2));
		} else {
			
			character.EnableUpSerif (BadEndSerif ());
		
		}
	}

	/// <summary>
	/// The missing count is 5 minus the collections held, e.g. holding 3 shows 2.
	/// </summary>
	string BadEndSerif ()

	{
		int alreadyhave = countHaveCollection ();
		string text = PublicMethod.StringBuild( 
			"とっておいたボールがぴったり\nはまりそうなんだけど…数が",
			(5-alreadyhave).ToString(),
			"つ足りないわね。上のドアを開ける\n他の方法を探しましょう。"
		);

		return text;
	}

	/// <summary>
	/// Input is blocked while the balls fade in over 0.8 s, then the drawer appears.
	/// </summary>
	IEnumerator OpenDrawer ()
	{
		btnManager.EnableDefence ();
		yield return StartCoroutine( MyEffect.AlphaFade (balls, 0.8f, 255));
		drawer.SetActive (true);
		btnManager.DisableDefece ();
	}



	

	protected override void SetStartSerif ()
	{
		string serif = LoadStageConversation (0, serifCount);
		character.SetText (serif);

		if (serifCount == 0) {
			setModeForGimmic = OnUpSerif.OFF;
			character.EnableUpSerif (string.Empty);
			character.EnabledAdbanceBtn ();
		} else if (serifCount == GetSerifLength (0)) {
			setModeForGimmic = OnUpSerif.On;
			character.DisabledAdbanceBtn ();
			serifCount = 0;
			converSation = null;
			return;
		}
		serifCount++;
		
	}

	/// <summary>
	/// Steps conversation 1 the same way as SetStartSerif. Its first line hides the character image
	/// and switches the text to catFont. At the end it sets isLastSerif, and the return skips the
	/// increment, so serifCount stays 0.
	/// </summary>
	protected override void SetLastSerif ()
	{
		string serif = LoadStageConversation (1, serifCount);
		character.SetText (serif);

		if (serifCount == 0) {
			setModeForGimmic = OnUpSerif.OFF;
			character.CharaImage.SetActive (false);
			character.WordsText.bitmapFont = catFont;
			character.EnableUpSerif (string.Empty);
			character.EnabledAdbanceBtn ();
		} else if (serifCount == GetSerifLength (1)) {
			setModeForGimmic = OnUpSerif.On;
			character.DisabledAdbanceBtn ();
			serifCount = 0;
			isLastSerif = true;
			converSation = null;
			return;
		}
		serifCount++;
		
	}
}
