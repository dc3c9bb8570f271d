/*
 * Shared base for stage scenes that subclasses extend through its many virtual hooks. Awake reads
 * the stage number from the scene name and the clear style from PlayerPrefs. Start caches the
 * other singletons and the serif data, moves to the start room 0.15 s later, runs the
 * StagePerStart hook and shows ads. Taps arrive at CommonTouchAction or CommonTouchAction2D, which
 * route by object name to built-in gimmicks (door, tenkey, lid, book), then to the close-up serif
 * table, and last to the per-stage TouchAction hook. Tenkey digits live in tapTenkeyCount and are
 * checked against tenkeyAnswer. StageClear locks input and either saves or fades in the clear
 * buttons.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ここにゲームの共通アクションを実装
/// </summary>
public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// Selects how StageClear finishes: popUp calls stageManager.Save at once, while fade fades in
    /// the clear buttons and returns without saving.
    /// </summary>
    public enum ClearPhaseType
    {
        popUp,
        fade
    }

#region インスペクター設定
    [SerializeField]
    protected GameObject[] bgType;
    [SerializeField]
    protected tk2dSprite tk2dFade;
    [SerializeField]
    private int startRoom;
    [SerializeField]
    private GameTextData.StageType stageType;
    [SerializeField]
    private Light flashLight;
    [SerializeField]
    private tk2dSprite book;
    [SerializeField]
    protected tk2dSprite[] bookPage;
    [SerializeField]
    protected tk2dSprite bgDoor;
    [SerializeField]
    private tk2dSprite gotoNextMark;
    [SerializeField]
    protected tk2dSprite[] tenkeyUpBtn;
    [SerializeField]
    protected tk2dSprite[] tenkeyDownBtn;
    [SerializeField]
    protected tk2dSprite[] tenkeyNumber;
    [SerializeField]
    protected SpriteRenderer tnkeyOkBtn;
    [SerializeField]
    protected tk2dSprite tenkeyLamp;
    [SerializeField]
    protected tk2dSprite clearLamp;
#endregion

#region 状態
    /// <summary>
    /// Defaults to popUp, the first enum member, when the stored PlayerPrefs value is neither
    /// "popup" nor "fade".
    /// </summary>
    private ClearPhaseType clearPhaseType;
    protected bool isEndStartSerif;
    protected int serifCount;
    /// <summary>
    /// Run by EventConversation just before each event line is shown; EventConversation logs and
    /// does nothing while it is null.
    /// </summary>
    protected System.Action eventConversation;
    /// <summary>
    /// Index of the next line within the event conversation; EventConversation reads it and then
    /// advances it by one.
    /// </summary>
    protected int eventSerifCount;
    protected bool isEndLastSerif;
    protected int lastSerifCount;
    protected Vector3 accelInfo;
    protected Touch playerTouch;
    /// <summary>
    /// Swipe state: sartPos is set when the touch begins, direction is the current position minus
    /// sartPos, and endPos is set when the touch ends.
    /// </summary>
    protected Vector2 sartPos;
    protected Vector2 direction;
    protected Vector2 endPos;
    [SerializeField]
    protected float judgeRange;
    protected bool judgeSwipe;
    protected int swipeCount;
    [SerializeField]
    protected int[] tapTenkeyCount;
    [SerializeField]
    protected int[] tenkeyAnswer;
    /// <summary>
    /// Accepted text answers; isTextAnswerMatch passes if any one equals the player's input
    /// exactly.
    /// </summary>
    [SerializeField]
    protected List<string> textAnswer;
    protected bool isTenkeyMatch;
    /// <summary>
    /// Advances the dialogue when WordsAdbance is tapped after the current text has fully appeared.
    /// </summary>
    protected System.Action converSation;
#endregion

#region Manager参照
    /// <summary>
    /// These references are assigned in Start, so they are null during Awake; code that runs before
    /// Start must not use them.
    /// </summary>
    protected BtnManager btnManager { get; private set; }
    protected Character character { get; private set; }
    protected ItemManager itemManager { get; private set; }
    protected UIManager uiManager { get; private set; }
    protected StageManager stageManager { get; private set; }
    protected PlayerAction playerAction { get; private set; }
#endregion


#region 基本情報
    public GameData GameData { get; private set; }
    protected SerifText CommonSerif { get; private set; }
    protected SerifText StageSerif { get; private set; }

    protected string SceneName { get; private set; }
    /// <summary>
    /// Stays 0 when the scene name does not parse, and 0 also means no StageSerif is loaded.
    /// </summary>
    public int NowStage { get; private set; }
    public GameTextData.StageType StageType { 
        get {
            return stageType;
        }
    }
#endregion

#region BGオブジェクトタップ判定
    /// <summary>
    /// Last tapped background object whose name contains "ssitem", kept only while the menu and
    /// memo are closed; nothing here resets it.
    /// </summary>
    public Transform tapItemBgObject { get; set; }

    private void MemoryPreTapBgObject(Transform _hit)
    {
        if(!_hit.name.Contains("ssitem"))
            return;

        if(btnManager.isEnableMenu)
            return;

        if(uiManager.isShowMemo)
            return;

        tapItemBgObject = _hit;
    }
#endregion


#region 共通セリフ
    //　完成メッセージが、広告表示中だと、
    // Fade()に切り替わらない問題があったので、
    // AD中か判別する機能を追加したよ！

    public static bool isPouse { get; private set; }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and false when it returns.
    /// isPouse records the pause, and on return the ad call runs only if a pause was recorded, so
    /// repeated false calls do not repeat GoodAdShow.
    /// </summary>
    protected virtual void OnApplicationPause(bool _is)
    {
        if (_is)
        {
            if (!isPouse)
                isPouse = !isPouse;
        }
        else
        {
            if (isPouse)
            {
                isPouse = !isPouse;
                if (AdManager.Instance != null)
                    AdManager.Instance.GoodAdShow();
            }
        }
    }

    /// <summary>
    /// Sets values that need no other manager, so it can run before any Start.
    /// </summary>
    protected void Awake()
    {
        SceneName = MyAction.GetSceneName();

        // シーン名からステージを取得
        try
        {
            // Takes everything after the first two characters, so a scene named "St12" gives 12. A
            // non-numeric tail, or a name shorter than two characters, throws and is caught, which
            // leaves NowStage at 0.
            NowStage = int.Parse(SceneName.Substring(2));
        }
        catch(System.Exception)
        {
            Debug.Log("ステージ数の取得に失敗。通常ステージ外?");
        }
        // Set here so clearPhaseType is ready before any StageClear call.
        SetClearPhaseType();
    }

    // ステージクリアの演出タイプ:クリア後に何をするかを変更したり出来まス
    private void SetClearPhaseType()
    {
        // A missing key falls back to "popup".
        string jointType = PlayerPrefs.GetString("show_joint_type", "popup");
        if (jointType == "popup")
        {
            clearPhaseType = ClearPhaseType.popUp;
        }
        else if (jointType == "fade")
        {
            clearPhaseType = ClearPhaseType.fade;
        }
    }

    /// <summary>
    /// Caches the manager singletons before anything that calls into them.
    /// </summary>
    private void Start()
    {
        btnManager = Singleton<BtnManager>.Instance;
        character = Singleton<Character>.Instance;
        itemManager = Singleton<ItemManager>.Instance;
        uiManager = Singleton<UIManager>.Instance;
        stageManager = Singleton<StageManager>.Instance;
        playerAction = Singleton<PlayerAction>.Instance;

        // The serif data below is read through character, so its GameData must already be loaded.
        GameData = character.GameData;

        CommonSerif = GameData.SerifData.CommomSerif;
        // Stage numbers start at 1 but the list starts at 0, so stage 1 uses element 0 and stage 3
        // uses element 2. Outside a numbered stage (NowStage 0) there is none.
        if (NowStage > 0) StageSerif = GameData.SerifData.StageSerif[NowStage - 1];

        // Deferred by name with a 0.15 s delay, so the room move happens after StagePerStart and
        // ShowGameAd below. The string must match the method name.
        Invoke("SetStartRoom", 0.15f);

        // Subclass start hook, placed after the references and serif data are set so overrides can
        // use them.
        StagePerStart();
        ShowGameAd();
    }

    //ゲーム画面に来たときに広告を出す
    public void ShowGameAd()
    {
        // All ad calls are skipped when AdManager.Instance is null.
        if (AdManager.Instance != null)
        {
            AdManager.Instance.IconShow();
            AdManager.Instance.BannerShow("下段バナー");
            AdManager.Instance.BannerShow("上段バナー");
        }
    }

    //ゲームからCrope画面に行くときに広告を消す
    public void HideGameAd()
    {
        // Mirrors ShowGameAd with the same icon and the same two banner keys.
        if (AdManager.Instance != null)
        {
            AdManager.Instance.IconHide();
            AdManager.Instance.BannerHide("下段バナー");
            AdManager.Instance.BannerHide("上段バナー");
        }
    }

    protected virtual void StagePerStart() { }

    // 指定部屋配置
    private void SetStartRoom()
    {
        if(startRoom == 0)
            return;

        btnManager.OptionalRroomToMove(
            btnManager.StageState, startRoom, GameTextData.SoundSwitch.OFF);
    }
#endregion

#region 図鑑機能
    /// <summary>
    /// Saves "true" under "Collection" plus the number, so _no 2 writes the key "Collection2". It
    /// writes only when the value is not already "true", and it does not call PlayerPrefs.Save.
    /// </summary>
    protected void MemoryGetCollection(int _no)
    {
        // ステージ達成状態判定変数
        bool isComplete = PlayerPrefs.GetString("Collection" + _no, string.Empty) == "true";

        // クリアしていたら達成状態をセーブ！
        if(!isComplete)
            PlayerPrefs.SetString("Collection" + _no, "true");
    }

    protected bool isGetCollection(int _no)
    {
        return PlayerPrefs.GetString("Collection" + _no, string.Empty) == "true";
    }

    /// <summary>
    /// Counts the saved slots 0 through 4; with slots 0 and 3 saved the result is 2.
    /// </summary>
    protected int countHaveCollection()
    {
        int count = 0;

        for(int i = 0; i < 5; i++)
        {
            bool isComlete = isGetCollection(i);
            if(isComlete)
                count++;
        }
        return count;
    }

    /// <summary>
    /// True only when all five keys from Collection0 to Collection4 hold "true", using the same
    /// test as isGetCollection.
    /// </summary>
    protected bool isComplateCollection()
    {
        int count = 0;
        for(int i = 0; i < 5; i++)
        {
            bool isComlete = PlayerPrefs.GetString("Collection" + i, string.Empty) == "true";
            if(isComlete)
                count++;
        }
        return (count == 5) ? true : false;
    }
#endregion

#region 開始・イベント会話「会話内容には「＠」は使えません」
    // 開始セリフ付きの会話
    protected virtual void SetStartSerif() { }

    // イベント会話
    protected void EventConversation(int _loadNo)
    {
        if(eventConversation == null)
        {
            Debug.Log("イベント会話のデリゲートがnullだよ");
            return;
        }

        // The line is fetched before the delegate runs, so the delegate sees the old
        // eventSerifCount. An index past the conversation's end throws; GetSerifLength gives the
        // last valid index.
        string serif = LoadStageConversation(_loadNo, eventSerifCount);
        eventConversation();
        character.SetText(serif);
        eventSerifCount++;
    }
#endregion

#region 終了会話「会話内容には「＠」は使えません」
    // 終了会話
    protected virtual void SetLastSerif()
    {
        // The default closing line is common short text 1, the same text MatchSerif shows.
        character.SetText(CommonSerif.ShortTextData[1].Serif);
        lastSerifCount++;
    }
#endregion

#region 機能:ステージクリアが出来るかどうか

    protected bool isOpenDoor { get; set; }
    /// <summary>
    /// Disables the door's collider so it cannot be opened twice, then fades the next mark to 255
    /// over 0.4 s. The mark's collider comes back only in the fade callback, so it cannot be tapped
    /// mid-fade.
    /// </summary>
    protected virtual void OpenDoor(Transform _hit)
    {
        _hit.InVailCollider();
        bgDoor.SetSprite("bg_door_open");
        gotoNextMark.Show();
        AudioController.Play("ドア");
        StartCoroutine(gotoNextMark.AlphaFade(0.4f, 255f,()=> { gotoNextMark.VailCollider(); }));
        isOpenDoor = true;
    }

    public int minFadeTime { get; private set; }
    public int maxFadeTime { get; private set; }
    /// <summary>
    /// Fixed order: enable the fade object, hide the speech, close any open close-up with sound,
    /// block buttons and menus, and protect the item box. Only then does it branch on
    /// clearPhaseType.
    /// </summary>
    protected void StageClear()
    {
        // フェード有効
        if (!uiManager.fadeAnime.ActiveSelf())
            uiManager.fadeAnime.gameObject.SetActive(true);

        // ステージクリアになったら、セリフを非表示
        if(character.words.activeSelf)
            character.words.SetActive(false);

        // アイテム類を非表示
        if(btnManager.gimmicUpFlg)
            btnManager.GimmicClose(GameTextData.SoundSwitch.ON);
        // Normal and item close-ups are checked separately because both flags can be set.
        if(btnManager.gimmicItemUpFlg)
            btnManager.GimmicItemClose(GameTextData.SoundSwitch.ON);

        // ボタンタップ処理、メニューボタン処理を無効に
        btnManager.InVaildBtns();
        // Both the tap handling and the menu buttons are turned off, and defence is enabled, so no
        // input reaches the stage after clearing.
        btnManager.DisableBtns();
        btnManager.EnableDefence();

        // ボタン類のレイヤー移行
        itemManager.EnableItemBoxProtect();

        // フェード演出ならクリアボタンをフェードイン
        if(clearPhaseType == ClearPhaseType.fade)
        {
            FadeInClearbtn();
            return;
        }

        // クリア
        stageManager.Save();
    }
#endregion

#region フェード表示
    // クリアボタンをフェードインさせる
    private void FadeInClearbtn()
    {
        // Both keys default to 1, which gives a 1 s fade. With min 0.5 and max 2, Random.Range
        // picks a float somewhere in that span.
        float min = PlayerPrefs.GetFloat("fadetime_clearbtn_min",1);
        float max = PlayerPrefs.GetFloat("fadetime_clearbtn_max",1);
        float fadeTimer = Random.Range(min, max);

        // Button 0 is tappable at once while it fades to 128 on the 255 scale. Button 1 becomes
        // tappable only when its fade to 255 completes.
        uiManager.ClearBtns[0].VailCollider();
        StartCoroutine(uiManager.ClearBtns[0].AlphaFade(fadeTimer, 128f));
        StartCoroutine(uiManager.ClearBtns[1].AlphaFade(fadeTimer, 255f, () =>
        {
            uiManager.ClearBtns[1].VailCollider();
        }));
    }
#endregion

#region オブジェクトタップ共通処理
    /// <summary>
    /// At most one of the built-in branches runs, chosen by the first name that matches.
    /// GimmicUpSerifs and TouchAction then run for every hit, including ones a branch already
    /// handled.
    /// </summary>
    public void CommonTouchAction(Transform _hit)
    {
        MemoryPreTapBgObject(_hit);

        // キャラオブジェクトタップ
        if(_hit.name.Contains("Character_"))
            SetCharactorsSerif(_hit);
        else if(_hit.name.Contains("BgDoor"))
            OpenDoor(_hit);
        else if(_hit.name.Contains("TenkeyBtn"))
            ChangeTenkeyNumber(_hit);
        else if(_hit.name == "TenkeyOkBtn")
            AnswerCheckForTenkey();
        else if(_hit.name == "OpenLid")
            OpenLid(_hit);
        else if(_hit.name == "BookLeftSide" || _hit.name == "BookRightSide")
            TapBookAction(_hit);
        
        // Gimmic系セリフ表示
        GimmicUpSerifs(_hit.name);

        // 各ステージによって処理を変える識別子
        TouchAction(_hit);
    }

    /// <summary>
    /// Per-stage hook, called last for each 3D tap.
    /// </summary>
    protected virtual void TouchAction(Transform _hit){}
#endregion

#region 加速度センサー処理			
    /// <summary>
    /// Reads the accelerometer on each call and passes it to MoveObject; the caller decides how
    /// often this happens.
    /// </summary>
    public virtual void GetAccelerateInfo()
    {
        accelInfo = Input.acceleration;
        MoveObject(accelInfo);
    }

    protected virtual void MoveObject(Vector3 _accel){}
    protected virtual void JudgeAccel()
    {
        // The default sets p_加速度は必要か to isUseAccelerate.取得しない; stages that use tilt override this.
        playerAction.p_加速度は必要か = PlayerAction.isUseAccelerate.取得しない;
    }
#endregion			

#region タッチ処理
    // タッチイベントを受け取る
    public virtual void GetTouchInfo(Transform _hit){}

    public virtual void NothingTapFunction(){}
#endregion

#region 滑る処理
    // 入力通知
    protected virtual void GetSwipeInfo()
    {
        // Input.GetTouch(0) throws when there is no touch, so this may only be called while
        // Input.touchCount is above 0.
        playerTouch = Input.GetTouch(0);

        // Stationary and Canceled change nothing, but JudgeSwipe still runs after every phase.
        switch(playerTouch.phase)
        {
        case TouchPhase.Began:
            sartPos = playerTouch.position;
            direction = Vector2.zero;
            print("  sartPos  =========== " + sartPos);
            break;

        case TouchPhase.Moved:
            // Measured from the starting point, not from the last frame: a start of (100,200) and
            // a current point of (160,190) give (60,-10).
            direction = playerTouch.position - sartPos;
            print("  direction  =========== " + direction);
            break;

        case TouchPhase.Ended:
            endPos = playerTouch.position;
            print("  endPos  =========== " + endPos);
            // Runs before JudgeSwipe in the same call, so JudgeSwipe sees the final endPos.
            JudgeDirectionEndPos();
            break;
        }
        JudgeSwipe();
    }

    protected virtual void JudgeSwipe()
    {
    }

    protected virtual void JudgeDirectionEndPos()
    {
    }
#endregion

#region テンキー・タップ回数
    // テンキー・タップ回数変更
    protected virtual void ChangeTenkeyNumber(Transform _hit)
    {
        // それぞれの数値を確認
        if(_hit.name.Contains("Up"))
        {
            // The digit index follows a fixed-length prefix: 11 characters for Up names, as in
            // TenkeyBtnUp2 giving 2; 13 for Down names, as in TenkeyBtnDown0 giving 0; and 9
            // otherwise, as in TenkeyBtn3 giving 3, which counts up. Any other suffix makes
            // int.Parse throw.
            int no = int.Parse(_hit.name.Substring(11));
            UpTenkeyNumber(no) ;
        }
        else if(_hit.name.Contains("Down"))
        {
            int no = int.Parse(_hit.name.Substring(13));
            DownTenkeyNumber(no);
        }
        else
        {
            int no = int.Parse(_hit.name.Substring(9));
            UpTenkeyNumber(no);
        }
    }

    protected virtual void UpTenkeyNumber(int _no)
    {
        AudioController.Play("矢印・テンキーボタン");
        // 9 plus 1 reaches 10 and wraps to 0, so the sprite name stays between tenkey_n_0 and
        // tenkey_n_9.
        tapTenkeyCount[_no]++;

        //テンキーをあふれさせないための処理
        if(tapTenkeyCount[_no] == 10)
            tapTenkeyCount[_no] = 0;

        tenkeyNumber[_no].SetSprite("tenkey_n_" + tapTenkeyCount[_no]);
    }

    protected virtual void DownTenkeyNumber(int _no)
    {
        AudioController.Play("矢印・テンキーボタン");
        // 0 minus 1 reaches -1 and wraps to 9.
        tapTenkeyCount[_no]--;

        // テンキーをあふれさせないための処理
        if(tapTenkeyCount[_no] == -1)
            tapTenkeyCount[_no] = 9;

        tenkeyNumber[_no].SetSprite("tenkey_n_" + tapTenkeyCount[_no]);
    }

    protected virtual void AnswerCheckForTenkey()
    {
        // OKボタン押下時、色を明暗にくり返しかえる
        StartCoroutine(MyEffect.PushEffect(tnkeyOkBtn, 0.1f));

        // 回答判定
        // 正解ならテンキー無効化
        if(tenkeyAnswer.SequenceEqual(tapTenkeyCount))
        {
            MatchTenkey();
        }
        else  // 不正解ならセリフで教える
        {
            // Started by its name string, so the string must match the coroutine's method name.
            StartCoroutine("UnMatcTenkey");
        }
    }
#endregion

#region テキスト入力式回答シーケンス共通処理			

    /// <summary>
    /// Case-sensitive exact comparison; an empty list always gives false.
    /// </summary>
    protected virtual bool isTextAnswerMatch()
    {
        for(int i = 0; i < textAnswer.Count; i++)
        {
            if(textAnswer[i] == uiManager.PlayerInput.value)
                return true;
        }
        return false;
    }
#endregion

#region テンキー回答
    protected virtual void MatchTenkey()
    {
        AudioController.Play("正解音");

        //開いた扉から明かりが漏れる処理
        tenkeyLamp.SetSprite("bg_door_lamp_open");

        // Set before the colliders are disabled so the tenkey reads as solved.
        isTenkeyMatch = true;
        TenkeyInVail();
    }

    /// <summary>
    /// Null entries are skipped, so positions without a button are allowed.
    /// </summary>
    protected virtual void TenkeyInVail()
    {
        for(int i = 0; i < tenkeyUpBtn.Length; i++)
        {
            if(tenkeyUpBtn[i] != null)
                tenkeyUpBtn[i].InVailCollider();

            if(tenkeyDownBtn[i] != null)
                tenkeyDownBtn[i].InVailCollider();
        }

        if(tnkeyOkBtn != null)
            tnkeyOkBtn.InVailCollider();
    }

    protected virtual IEnumerator UnMatcTenkey()
    {
        string pretext = character.WordsText.text; // セリフ保留
        AudioController.Play("不正解音");
        character.SetText(LoadCommomSerif(0));
        btnManager.EnableDefence();
        yield return new WaitForSeconds(0.8f);
        btnManager.DisableDefece();
        character.SetText(pretext);
    }
#endregion

#region 蓋を開ける処理
    private void OpenLid(Transform _hit)
    {
        _hit.SetActive(false);
    }
#endregion

#region ライト処理
    public void HandleLight(Vector3 _pos)
    {
        // The light follows the position only in state 6 with no close-up open.
        if(btnManager.StateNo != 6) return;	
        if(btnManager.gimmicUpFlg) return;
        if(btnManager.gimmicItemUpFlg) return;

        Debug.Log("getting pos info ======= " + _pos);
        flashLight.SetLightPos(_pos);
    }
#endregion


#region マルチタップ処理
    public virtual void MultiTapInfo(Transform _hit)
    {
    }
    
    // 指1探知
    public virtual void GetPrimaryFingerInfo(Transform _hit)
    {
    }

    // 指2探知
    public virtual void GetSecoundryFingerInfo(Transform _hit)
    {
    }
#endregion

#region 本処理
    protected bool isOpenBook { get; set; }
    /// <summary>
    /// Whichever side is tapped, the first tap only opens the book; later taps turn pages until
    /// CloseBook resets isOpenBook.
    /// </summary>
    protected virtual void TapBookAction(Transform _hit)
    {
        if(isOpenBook)
            StartCoroutine(TurnPage(_hit));
        else
            OpenBook(_hit);
    }

    protected virtual void OpenBook(Transform _hit)
    {
        AudioController.Play("本めくる");
        book.SetSprite("bg_book_up2");
        isOpenBook = true;
    }

    /// <summary>
    /// Blocks the side's collider and all input for the whole flip. Left shows page 0 then page 1
    /// and hides them in the same order; Right does the reverse. Each step waits for the last,
    /// about 0.6 s in total. A name with neither side restores input at once.
    /// </summary>
    protected virtual IEnumerator TurnPage(Transform _hit)
    {
        _hit.InVailCollider();
        btnManager.EnableDefence();
        AudioController.Play("本めくる");
        if(_hit.name.Contains("Left"))
        {
            yield return StartCoroutine(bookPage[0].AlphaFade(0.1f, 255f));
            yield return StartCoroutine(bookPage[1].AlphaFade(0.1f, 255f));
            yield return StartCoroutine(bookPage[0].AlphaFade(0.2f, 0f));
            yield return StartCoroutine(bookPage[1].AlphaFade(0.2f, 0f));
        }
        else if(_hit.name.Contains("Right"))
        {
            yield return StartCoroutine(bookPage[1].AlphaFade(0.1f, 255f));
            yield return StartCoroutine(bookPage[0].AlphaFade(0.1f, 255f));
            yield return StartCoroutine(bookPage[1].AlphaFade(0.2f, 0f));
            yield return StartCoroutine(bookPage[0].AlphaFade(0.2f, 0f));
        }
        _hit.VailCollider();
        btnManager.DisableDefece();
    }

    /// <summary>
    /// Called from CommonTouchAction2D when a close button is tapped, as well as by subclasses.
    /// </summary>
    public virtual void CloseBook()
    {
        book.SetSprite("bg_book_up1");
        isOpenBook = false;
    }
#endregion

#region ギミックアップ
    /// <summary>
    /// These defaults index the common short texts; some share a line, such as both wall pictures
    /// using 7 and the box and item box using 15.
    /// </summary>
    protected virtual void SofaSSerif() {character.SetText(LoadCommomSerif(2));}
    protected virtual void PhoneSerif() {character.SetText(LoadCommomSerif(3));}
    protected virtual void ShelfSerif() {character.SetText(LoadCommomSerif(4));}
    protected virtual void WallMemoSerif() {character.SetText(LoadCommomSerif(5));}
    protected virtual void FirePlaceSerif() {character.SetText(LoadCommomSerif(6));}
    protected virtual void WallPicture0Serif() {character.SetText(LoadCommomSerif(7));}
    protected virtual void WallPicture1Serif() {character.SetText(LoadCommomSerif(7));}
    protected virtual void BookSerif() {character.SetText(LoadCommomSerif(8));}
    protected virtual void SofaLSerif() {character.SetText(LoadCommomSerif(9));}
    protected virtual void MirrorSerif() {character.SetText(LoadCommomSerif(10));}
    protected virtual void BoardSerif() {character.SetText(LoadCommomSerif(11));}
    protected virtual void QuestionSerif() {character.SetText(LoadCommomSerif(12));}
    protected virtual void FindMemoSerif() {character.SetText(LoadCommomSerif(13));}
    protected virtual void GreenSerif() {character.SetText(LoadCommomSerif(14));}
    protected virtual void BoxSerif() {character.SetText(LoadCommomSerif(15));}
    protected virtual void ItemBoxSerif() {character.SetText(LoadCommomSerif(15));}
    /// <summary>
    /// Called for every 3D tap, so any hit name listed here shows its line. Names must match
    /// exactly, except anything containing "UpString". Only the first match runs, unknown names do
    /// nothing, and setModeForGimmic OFF silences it all.
    /// </summary>
    public void GimmicUpSerifs(string _name)
    {
        if(setModeForGimmic == OnUpSerif.OFF) return;

        if(_name == "UpSofaS")  SofaSSerif();
        else if(_name == "UpPhone")  PhoneSerif();
        else if(_name == "UpShelfS")  ShelfSerif();
        else if(_name == "UpWallMemo")  WallMemoSerif();
        else if(_name == "UpFirePlace")  FirePlaceSerif();
        else if(_name == "UpPicture0")  WallPicture0Serif();
        else if(_name == "UpPicture1")  WallPicture1Serif();
        else if(_name == "UpBook")  BookSerif();
        else if(_name == "UpSofaL")  SofaLSerif();
        else if(_name == "UpMirror")  MirrorSerif();
        else if(_name == "UpBoard")  BoardSerif();
        else if(_name == "UpTenkey")  QuestionSerif();
        else if(_name == "UpGreen")  GreenSerif();
        else if(_name == "Upbox")  BoxSerif();

        else if(_name == "UpCandy")  CandySerif();
        else if(_name == "UpItemBox")  ItemBoxSerif();
        else if(_name.Contains("UpString")) StringUpSerif();
        else if(_name == "UpWatch") WatchSerif();
        else if(_name == "UpDish")  DishSerif();
        else if(_name == "UpSafe")  st8SafeSerif();
        else if(_name == "UpRocker")  st9RockerSerif();
        else if(_name == "UpFloorBox")  st10FloorBoxSerif();

        // ST11 アイテムアップ
        else if(_name == "UpCatfood")  st11CatFoodSerif();
        else if(_name == "UpCandyPack")  st11CandyPackSerif();
        else if(_name == "UpProtectionPack")  st11ProtectionPackSerif();

        // St12 ギミック
        else if(_name == "UpPiano")  st12PianoSerif();
        
        // St13 ギミック
        else if(_name == "UpNote")  st13NoteSerif();
        else if(_name == "UpDial")  st13DialUpSerif();

        // St14 ギミック
        else if(_name == "UpCalender")  st14CalenderSerif();
        
        // St15 ギミック
        else if(_name == "UpKeyHall")  st15KeyHallSerif();

        // キャット専用
        else if(_name == "UpCat")  CatSerif();
    }

    //ギミック
    //B1デク
    protected virtual void StringUpSerif() {character.SetText(LoadStageSerif(3));}

    // B1腐時計
    protected virtual void WatchSerif() {character.SetText(LoadStageSerif(0));}
    
    // B1銀皿
    protected virtual void DishSerif() {character.SetText(LoadStageSerif(1));}

    //B1拡大鏡
    protected virtual void CatSerif() {AudioController.Play("猫の鳴き声");character.SetText(LoadStageSerif(2));}

    // ST8秘密金庫ギミック
    protected virtual void st8SafeSerif() {character.SetText(LoadStageSerif(0));}

    // ST9銀皿
    protected virtual void st9RockerSerif() {character.SetText(LoadStageSerif(0));}

    // ST10 大きな木箱
    protected virtual void st10FloorBoxSerif() {character.SetText(LoadCommomSerif(15));}

    // ST11 パッション通常セリフ
    protected virtual void st11CatFoodSerif() {character.SetText(LoadStageSerif(0));}

    // ST11 クッキーのアイテム：通常セリフ
    protected virtual void st11CandyPackSerif() {character.SetText(LoadCommomSerif(16));}

    // ST11 アメ玉の包みのアイテム：通常セリフ
    protected virtual void st11ProtectionPackSerif() {character.SetText(LoadCommomSerif(16));}

    // ST12 ピアノギミック
    protected virtual void st12PianoSerif() {character.SetText(LoadStageSerif(1));}

    // ST13 歌のメモ
    protected virtual void st13NoteSerif() {character.SetText(LoadStageSerif(7));}

    // ST13 台座のギミック
    protected virtual void st13DialUpSerif() {character.SetText(LoadStageSerif(2));}

    // ST14 カレンダーのギミック
    protected virtual void st14CalenderSerif() {character.SetText(LoadStageSerif(0));}

    // ST15 鍵穴ギミック
    protected virtual void st15KeyHallSerif() {AudioController.Play("st15_鍵穴のぞいた時");character.SetText(LoadStageSerif(0));}
#endregion

#region アイテムアップ
    /// <summary>
    /// Maps the name of an item shown in close-up to its line; several names can share one method.
    /// setModeForItemUp OFF disables it.
    /// </summary>
    public void ItemUpSerifs(string _name)
    {
        if(setModeForItemUp == OnUpSerif.OFF) return;

        if(_name == "st6_candy")  CandySerif();
        else if(_name == "st6_ball")  ProtectBallSerif();
        else if(_name == "st1_memo_up")  st1MemoSerif();
        else if(_name == "st2_brush_1")  st2DeckBrushSerif();
        else if(_name == "st2_brush_2")  st2BrushSerif();
        else if(_name == "st3_light")  st3LightBallSerif();
        else if(_name == "st3_memo")  st3MemoSerif();
        else if(_name == "st4_hanger")  st4HangerSerif();
        else if(_name == "st5_glass")  st5GlassSerif();
        else if(_name == "st5_memo")  st5MemoSerif();
        else if(_name == "st7_driver")  st7DriverSerif();
        else if(_name == "st7_memo")  st7MemoSerif();
        else if(_name == "st8_sause")  st8SourseSerif();
        else if(_name == "st9_memo")  st9MemoSerif();
        else if(_name == "st9_memo_1_ss2" || _name == "st9_memo_2_ss2" || _name == "st9_memo_3_ss2")  st9RockerMemoSerif();
        else if(_name == "st9_step")  st9StepSerif();
        else if(_name == "st10_vase")  st9VaseSerif();
        else if(_name == "st11_karikari")  st11KariKariSerif();
        else if(_name == "st11_film")  st11FilmSerif();
        else if(_name == "st6_ball_notCol")  st11CandyBallSerif();
        else if(_name == "st11_chikin")  st11ChikinSerif();
        else if(_name == "st11_memo")  st11MemoSerif();
        else if(_name == "st12_tsubo")  st12VaseSerif();
        else if(_name == "st13_glass")  st13CupSerif();
        else if(_name == "st13_glass1")  st13Cup2Serif();
        else if(_name == "st13_dial")  st13DialSerif();
        else if(_name == "st13_sumi")  st13CarbonSerif();
        else if(_name == "st13_memo")  st13MemoSerif();
        else if(_name == "st14_tile_4" || _name == "st14_tile_A" || _name == "st14_tile_B")  st14TileSerif();
        else if(_name == "st14_bottol")  st14BottolSerif();
        else if(_name == "st15_handle")  st15HandleSerif();
        else if(_name == "st15_matatabi")  st15MatatabiSerif();
    }

    protected virtual void CandySerif() {character.SetText(LoadCommomSerif(16));}

    /// <summary>
    /// The sound plays before the text is set.
    /// </summary>
    protected virtual void ProtectBallSerif() {AudioController.Play("アメの包みあける");character.SetText(LoadCommomSerif(17));}

    protected virtual void st1MemoSerif() {character.SetText(LoadCommomSerif(13));}

    protected virtual void st2DeckBrushSerif() {character.SetText(LoadStageSerif(2));}

    protected virtual void st2BrushSerif() {character.SetText(LoadStageSerif(3));}

    protected virtual void st3LightBallSerif() {character.SetText(LoadStageSerif(0));}
    protected virtual void st3MemoSerif() {character.SetText(LoadCommomSerif(13));}

    // ハンガーアイテム通常セリフ
    protected virtual void st4HangerSerif() {character.SetText(LoadStageSerif(0));}

    // ST5 キラキラガラスアイテム 通常セリフ
    protected virtual void st5GlassSerif() {character.SetText(LoadStageSerif(0));}
    protected virtual void st5MemoSerif() {character.SetText(LoadCommomSerif(13));}

    protected virtual void st7DriverSerif() {character.SetText(LoadStageSerif(1));}
    protected virtual void st7MemoSerif() {character.SetText(LoadCommomSerif(13));}

    // ST8
    protected virtual void st8SourseSerif() {character.SetText(LoadStageSerif(1));}

    // ST9柵メモ
    protected virtual void st9MemoSerif() {character.SetText(LoadCommomSerif(13));}
    
    /// <summary>
    /// Shared by the three st9 memo names in ItemUpSerifs.
    /// </summary>
    protected virtual void st9RockerMemoSerif() {character.SetText(LoadStageSerif(1));}

    // ST9 金属製階段
    protected virtual void st9StepSerif() {character.SetText(LoadStageSerif(4));}

    // 銀花瓶
    protected virtual void st9VaseSerif() {character.SetText(LoadStageSerif(3));}

    /// <summary>
    /// LoadStageSerif indexes the current stage's list, so these calls throw when NowStage is 0 and
    /// StageSerif is null.
    /// </summary>
    protected virtual void st11KariKariSerif() {character.SetText(LoadStageSerif(1));}

    // ST11シネマフィルム
    protected virtual void st11FilmSerif() {character.SetText(LoadStageSerif(3));}

    // ST11 クッキー	
    protected virtual void st11CandySerif() {character.SetText(LoadStageSerif(4));}

    // ST11 　クッキー1
    protected virtual void st11CandyBallSerif() {character.SetText(LoadStageSerif(4));}

    protected virtual void st11ChikinSerif() {character.SetText(LoadStageSerif(6));}
    protected virtual void st11MemoSerif() {character.SetText(LoadCommomSerif(13));}

    // ST12　毒々しい青い壷
    protected virtual void st12VaseSerif() {character.SetText(LoadStageSerif(4));}

    // ST13　大きなコップ
    protected virtual void st13CupSerif() {character.SetText(LoadStageSerif(1));}

    // まずいジュースが中に入ったコップ
    protected virtual void st13Cup2Serif() {character.SetText(LoadStageSerif(1));}

    // ST13台座
    protected virtual void st13DialSerif() {character.SetText(LoadStageSerif(2));}

    // ST13黒いインク入り瓶
    protected virtual void st13CarbonSerif() {character.SetText(LoadStageSerif(3));}
    protected virtual void st13MemoSerif() {character.SetText(LoadCommomSerif(13));}

    // ST14 柄が違うタイル
    protected virtual void st14TileSerif() {character.SetText(LoadStageSerif(1));}

    // ST14 虹色の液体が入った瓶
    protected virtual void st14BottolSerif() {character.SetText(LoadStageSerif(2));}

    // グニャガネの蓋（ST15）
    protected virtual void st15HandleSerif() {character.SetText(LoadStageSerif(1));}
    
    // 作り物のマタタビの敷物（ST15）
    protected virtual void st15MatatabiSerif() {character.SetText(LoadStageSerif(4));}
#endregion

#region 2Dオブジェ, 3Dからコールする場合は、記入の必要なし
    /// <summary>
    /// The first WordsAdbance tap while text is still appearing shows all of it and returns without
    /// calling TouchAction2D; the next tap runs converSation. If converSation is null, the tap
    /// falls through to TouchAction2D.
    /// </summary>
    public void CommonTouchAction2D(Transform _2Dhit)
    {
        if(_2Dhit.name == "WordsAdbance"&& converSation!=null)
        {
            // 文字の高速処理
            if(!character.isCompleteDispText)
            {
                character.ShowAllChar();
                return;
            }
            converSation();
        }
        else if(_2Dhit.name == "WordsClose" || _2Dhit.name == "BtnClose" || _2Dhit.name == "BtnClose2")
            CloseBook();
        
        TouchAction2D(_2Dhit);
    }

    /// <summary>
    /// Per-stage hook for 2D taps, called after the shared handling above.
    /// </summary>
    protected virtual void TouchAction2D(Transform _hit)
    {
    }
#endregion

#region おクリシステム
    // ギミック　表示状態なら非表示に
    private void CloseUpGimmic()
    {
      // Normal
      if(btnManager.gimmicUpFlg)
        btnManager.GimmicClose(GameTextData.SoundSwitch.ON);
      
      // Item
      if(btnManager.gimmicItemUpFlg)
        btnManager.GimmicItemClose(GameTextData.SoundSwitch.ON);
    }

    // 会話の最後のセリフ番号を取得
    protected int GetSerifLength(int _no)
    {
      // Last valid line index: a conversation of 4 lines gives 3, and an empty one gives -1.
      return StageSerif.Conversation[_no].SeirfData.Count - 1;
    }
#endregion			

#region キャラタップ時
    private void SetCharactorsSerif(Transform _hit)
    {
        AudioController.Play("アイテムゲット_アイテムアップ");
    }
#endregion

#region セリフロード
    /// <summary>
    /// Index into the common short texts; an index out of range throws.
    /// </summary>
    protected string LoadCommomSerif(int _no)
    {
        return CommonSerif.ShortTextData[_no].Serif;
    }

    // セリフロード
    protected string LoadStageSerif(int _no)
    {
        return StageSerif.ShortTextData[_no].Serif;
    }
#endregion

#region 会話専用
    // 会話用
    protected string LoadCommonConversation(int _oneNo, int _twoNo)
    {
        // The first index picks the conversation and the second picks the line within it.
        return CommonSerif.Conversation[_oneNo].SeirfData[_twoNo].Serif;
    }

    // 会話用
    protected string LoadStageConversation(int _oneNo, int _twoNo)
    {
        // Same two-level lookup as the common version, but uses StageSerif, which stays null
        // outside a numbered stage.
        return StageSerif.Conversation[_oneNo].SeirfData[_twoNo].Serif;
    }
#endregion

#region 以下、アイテム固定文セリフ
    // 不正解メッセージ
    protected virtual void UnMatchSerif() {character.SetText(LoadCommomSerif(0));}

    // 正解メッセージ
    protected virtual void MatchSerif() { character.SetText(LoadCommomSerif(1));}
#endregion

#region ギミックセリフ表示設定
    /// <summary>
    /// Switch for the close-up serif tables; both modes start On and subclasses may set them OFF.
    /// </summary>
    protected enum OnUpSerif
    {
      On,
      OFF
    }
    protected OnUpSerif setModeForGimmic = OnUpSerif.On;
    protected OnUpSerif setModeForItemUp = OnUpSerif.On;
#endregion


}
