/*
 * Adds stage 1 behaviour to GameManager. Shortly after start it shows the opening dialogue, then
 * lets the player slide a box sideways by tilting the device. Touching the memo item raises it,
 * and touching the raised memo collects item 0 and clears the stage. isGetMemo blocks a second
 * pickup and stops any further box movement once the memo is taken.
 */
using UnityEngine;
using System.Collections;

public class Stage1 : GameManager {
    [SerializeField]
    private SpriteRenderer oneBox;

    private bool isGetMemo = false;

    /// <summary>
    /// Current x position of the box, kept between 1.2 and 5.2 by MoveObject.
    /// </summary>
    private float xPos = 3.2f;
    protected override void StagePerStart() {
        playerAction.p_加速度は必要か = PlayerAction.isUseAccelerate.取得する;

        // The opening dialogue is stored as a delegate and run by LateSetSerif after a 0.2 s wait,
        // not called at once.
        converSation = SetStartSerif;
        StartCoroutine("LateSetSerif");
    }

    private IEnumerator LateSetSerif(){
        yield return new WaitForSeconds(0.2f);
        // Null-checked because SetStartSerif clears the delegate after its first run.
        if(converSation != null){
            converSation();
        }
    }

    protected override void TouchAction(Transform _hit) {
        if (_hit.name == "st1_memo_ssitem") {
            UpMemo();
        } else if (_hit.name == "Itemst1_memo_up") {
            GetMemo();
        }
    }

    protected override void TouchAction2D(Transform _hit) {
    }

    // ギミック作動
    private void UpMemo() {
        btnManager.GimmicItemAction("st1_memo_up", GameTextData.SoundSwitch.ON);
    }

    private void GetMemo() {
        // Guard so that a repeated touch cannot give the item twice or call StageClear again.
        if (isGetMemo) {
            return;
        }
        itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        isGetMemo = true;
        StageClear();
    }

    protected override void MoveObject(Vector3 _accel) {
        // The box moves only when all of these hold: no text window is open, state 4 is active, no
        // menu or gimmick close-up is shown, and the memo has not been taken. Any failed check
        // skips the frame.
        if (character.isActiveTextWindow) {
            return;
        }

        if (btnManager.StateNo != 4) {
            return;
        }

        if (btnManager.isEnableMenu) {
            return;
        }

        if (btnManager.gimmicUpFlg) {
            return;
        }

        if (btnManager.gimmicItemUpFlg) {
            return;
        }

        if (isGetMemo) {
            return;
        }

        // Each frame adds one hundredth of the x tilt; the position is limited to 1.2 to 5.2.
        xPos = Mathf.Clamp(xPos + _accel.x * 0.01f, 1.2f, 5.2f);
        oneBox.SetXPos(Mathf.Clamp(xPos, 1.2f, 5.2f));
    }

    protected override void JudgeAccel() {
        base.JudgeAccel();

        Debug.Log("stop get accele");
    }

    protected override void SetStartSerif() {
        var serif = LoadStageConversation(0, serifCount);
        character.EnableUpSerif(serif);

        // Cleared so the opening dialogue runs only once.
        converSation = null;
    }
}
