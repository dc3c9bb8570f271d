/*
 * Runs a stage that sends tapped objects, matched by name, to handlers for a switch grid, a
 * three-slot tile puzzle, a movable cushion and item pickups. Each of the 35 switches toggles red
 * on its own, and the drawer opens only when exactly five chosen switches are lit. Tiles picked up
 * in the room are placed into three slots, and after the third placement their sprite names are
 * compared in order with tileAnswer. A wrong order gives every tile back, while a correct order
 * lets the panel board come off. Picking up the bottle clears the stage.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class Stage14 : GameManager {

	[SerializeField]
	tk2dSprite[] pushSwitch;

	[SerializeField]
	SpriteRenderer bgTenkey;

	[SerializeField]
	SpriteRenderer bgShelfS;

	[SerializeField]
	SpriteRenderer[] cushion;

	[SerializeField]
	SpriteRenderer bgOnSofaTile;

	[SerializeField]
	SpriteRenderer[] panelBoard;

	[SerializeField]
	tk2dSprite[] setTile;

	[SerializeField]
	SpriteRenderer[] items;

	bool isMatchSwitch;
	/// <summary>
	/// Counts placed tiles; the third placement (setCount 2) runs CheckTile instead of
	/// incrementing.
	/// </summary>
	int setCount = 0;

	[SerializeField]
	string[] tileAnswer;

	/// <summary>
	/// Sprite names read from the three slots when CheckTile runs.
	/// </summary>
	string[] playerAnswer = new string[3];

	bool isMatchTile;
	bool isRemovePanel;
	bool isMove;

	bool isGetTile4;
	bool isGetTileA;
	bool isGetTileB;
	bool isUpBottol;

	/// <summary>
	/// Lit state of each switch, indexed by the number in its object name, so names must carry 0 to
	/// 34.
	/// </summary>
	bool[] isPush = new bool[35];

	 protected override void  StagePerStart ()
	{
		converSation = SetStartSerif;
		StartCoroutine ("LateSetSerif");
	}

	IEnumerator LateSetSerif ()

	{
		yield return new WaitForSeconds (0.2f);
		if (converSation != null)
			converSation ();
			

	}


	protected override  void TouchAction (Transform _hit)
	{

		if (_hit.name == "st14_cushion") {
			MoveUpCushion ();
			return;
		}
		if (_hit.name == "st14_tile_4_ssitem") {
			UpTile4 ();
			return;
		}
		if (_hit.name == "Itemst14_tile_4") {
			GetTile4 ();
			return;
		}
		if (_hit.name == "st14_tile_A_ssitem") {
			UpTileA ();
			return;
		}
		if (_hit.name == "Itemst14_tile_A") {
			GetTileA ();
			return;
		}
		if (_hit.name == "st14_tile_B_ssitem") {
			UpTileB ();
			return;
		}
		if (_hit.name == "Itemst14_tile_B") {
			GetTileB ();
			return;
		}
		if (_hit.name == "st14_bottol_ssitem") {
			UpBottol ();
			return;
		}
		if (_hit.name == "Itemst14_bottol") {
			GetBottol ();
			return;
		}
		if (_hit.name.Contains ("SetTile")) {
			SetTile (_hit);
			return;
		}
		if (_hit.name == "st14_board") {
			RemovePanelBoard ();
			return;
		}
		if (_hit.name.Contains ("PushSwitch")) {
			PushSwitch (_hit);
			return;
		}
	}

	protected override void TouchAction2D (Transform _hit)
	{

	}

	/// <summary>
	/// Ignored once solved. Otherwise it flips the switch's sprite and isPush entry, then rechecks
	/// the whole grid on every press.
	/// </summary>
	void PushSwitch (Transform _hit)
	{
		if (isMatchSwitch) {
			return;
		}
		int i = int.Parse (_hit.name.Replace ("PushSwitch", string.Empty));
		AudioController.Play ("矢印・テンキーボタン");
		if (isPush [i]) {
			pushSwitch [i].SetSprite ("st14_tenkey_btn");
			isPush [i] = false;
		} else {

			pushSwitch [i].SetSprite ("st14_tenkey_btn_red");
			isPush [i] = true;
		}
		CheckPushSwith ();

	}

	void CheckPushSwith ()
	{
		// Solved only when switches 7, 14, 15, 21 and 28 are lit and 30 of 35 are unlit, which
		// means those five and no others. Lighting a sixth switch drops unLightCount to 29 and the
		// check fails.
		bool RedPushCheck = isPush [7] & isPush [14] & isPush [15] & isPush [21] & isPush [28];
		int unLightCount = 0;
		for (int i = 0; i < isPush.Length; i++) {
			if (!isPush [i]) {
				unLightCount++;
			}
		}



		if ((RedPushCheck) && (unLightCount == 30)) {
			MatchSwitch ();
		}

	}

	/// <summary>
	/// Enables the shelf collider, disables the keypad background, plays the correct sound and sets
	/// the inherited tenkeyLamp to its open sprite.
	/// </summary>
	void MatchSwitch ()
	{
		
		character.SetText ("引出しが開いたわ。");
		bgShelfS.VailCollider ();
		bgTenkey.InVailCollider ();
		AudioController.Play ("正解音");
		tenkeyLamp.SetSprite ("bg_door_lamp_open");
		isMatchSwitch = true;

	}

	/// <summary>
	/// Acts only if one of the three tile items is in use. The slot comes from the name, e.g.
	/// SetTile2 gives setTile[2], and the item's name becomes the slot's sprite, which CheckTile
	/// reads back.
	/// </summary>
	void SetTile (Transform _hit)
	{
		bool isUse = itemManager.UseItemCheck ("st14_tile_4") | itemManager.UseItemCheck ("st14_tile_A") | itemManager.UseItemCheck ("st14_tile_B");

		if (isUse) {
			_hit.InVailCollider ();
			int tileNo = int.Parse (_hit.name.Replace ("SetTile", string.Empty));

			string useItemName = itemManager.GetUsingItemName ();
			itemManager.UseItemViewDisable (useItemName);
			setTile [tileNo].SetSprite (useItemName);
			if (!setTile [tileNo].isRenderer ()) {
				setTile [tileNo].Show ();
			}
			if (setCount == 2) {
				CheckTile ();
			} else {
				setCount++;
			}
		}
	}

	/// <summary>
	/// tileAnswer must hold sprite names in slot order, 0 to 2.
	/// </summary>
	void CheckTile ()
	{
		for (int i = 0; i < playerAnswer.Length; i++) {
			playerAnswer [i] = setTile [i].GetCurrentSpriteDef ().name;
		}

		if (tileAnswer.SequenceEqual (playerAnswer)) {
			MatchTile ();
		} else {
			StartCoroutine ("UnMatchTile");
		}
	}

	void MatchTile ()
	{
		character.SetText (LoadCommomSerif (1));
		isMatchTile = true;
	}

	/// <summary>
	/// Waits for the base failure routine, then resets the count and the slots. For each slot i it
	/// reactivates items[i], hides and re-enables the slot, and passes i to ItemGet with sound off,
	/// so items and the item indexes must line up with setTile.
	/// </summary>
	IEnumerator UnMatchTile ()
	{
		yield return StartCoroutine (UnMatcTenkey ());
		setCount = 0;
		for (int i = 0; i < playerAnswer.Length; i++) {
			playerAnswer [i] = string.Empty;
		}
		for (int i = 0; i < setTile.Length; i++) {
			if (!items [i].ActiveSelf ()) {
				items [i].SetActive (true);
			}
			setTile [i].Hide ();
			setTile [i].VailCollider ();
			itemManager.ItemGet (i, GameTextData.SoundSwitch.OFF);

		}
		
	}

	/// <summary>
	/// Runs only after the tile match and only once. It fades board 0 out over 0.4 s, plays board
	/// 1's animation and then shows the fireplace line.
	/// </summary>
	void RemovePanelBoard ()
	{
		if (!isMatchTile) {
			return;
		}

		if (isRemovePanel) {
			return;
		}
		StartCoroutine (MyEffect.AlphaFade (panelBoard [0], 0.4f, 0f));
		panelBoard [1].PlayAnime ();
		isRemovePanel = true;
		FirePlaceSerif ();
	}

	/// <summary>
	/// Toggles both cushions between two sets of Y targets over 0.3 s. Input defence stays on until
	/// the second cushion's move finishes.
	/// </summary>
	void MoveUpCushion ()
	{
		btnManager.EnableDefence ();
		if (isMove) {
			
			StartCoroutine (MyAction.Move_Y (cushion [0], 0.3f, 0.26f));
			StartCoroutine (MyAction.Move_Y (cushion [1], 0.3f, 0f, () => {
				btnManager.DisableDefece ();
			}));

			isMove = false;
		} else {
			StartCoroutine (MyAction.Move_Y (cushion [0], 0.3f, 0.84f));
			StartCoroutine (MyAction.Move_Y (cushion [1], 0.3f, 1f, () => {
				btnManager.DisableDefece ();
			}));
			isMove = true;
		}
		
	}

	void UpTile4 ()
	{
		btnManager.GimmicItemAction ("st14_tile_4");
	}

	/// <summary>
	/// Besides giving the tile, this hides bgOnSofaTile.
	/// </summary>
	void GetTile4 ()
	{
		if (isGetTile4) {
			return;
		}
		itemManager.ItemGet (StageManager.FourteenStage.tile_4, GameTextData.SoundSwitch.ON);
		bgOnSofaTile.SetActive (false);
		isGetTile4 = true;
	}

	void UpTileA ()
	{
		btnManager.GimmicItemAction ("st14_tile_A");
	}

	void GetTileA ()
	{
		if (isGetTileA) {
			return;
		}
		itemManager.ItemGet (StageManager.FourteenStage.tile_A, GameTextData.SoundSwitch.ON);
		isGetTileA = true;
	}

	void UpTileB ()
	{
		btnManager.GimmicItemAction ("st14_tile_B");
	}

	void GetTileB ()
	{
		if (isGetTileB) {
			return;
		}
		itemManager.ItemGet (StageManager.FourteenStage.tile_B, GameTextData.SoundSwitch.ON);
		isGetTileB = true;
	}

	void UpBottol ()
	{
		btnManager.GimmicItemAction ("st14_bottol");
	}

	/// <summary>
	/// isUpBottol stops a second pickup, and the stage is cleared on the first.
	/// </summary>
	void GetBottol ()
	{
		if (isUpBottol) {
			return;
		}
		itemManager.ItemGet (StageManager.FourteenStage.bottol, GameTextData.SoundSwitch.ON);
        StageClear();
		isUpBottol = true;
	}

    
	/// <summary>
	/// Steps conversation 0 with serifCount, ending when the count reaches GetSerifLength(0), as in
	/// Stage13.
	/// </summary>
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

	protected override void FirePlaceSerif ()
	{
		if (isRemovePanel) {

			base.FirePlaceSerif ();

		} else if (isMatchTile && !isRemovePanel) {
			character.SetText (LoadCommomSerif (1));
        } else {
            
			character.SetText (LoadStageSerif (3));
		}

	}
}
