/*
 * Drives room navigation and zoom views in one stage scene. It routes taps on 3D and 2D objects by
 * their names, swaps seven room backgrounds around a center spot, and opens or closes zoomed views
 * of gimmick and item children. Start waits for FindGimmic to cache the rooms, children and home
 * positions, so the tap entry points need that setup to have finished. gimmicUpFlg and
 * gimmicItemUpFlg record which zoom is open and, through BtnSetter, decide whether the arrows may
 * return; Character reads these flags and the btn array too. The current room lives both in
 * stateNo and in a Session key, and short-lived blocking colliders guard each transition.
 */
using UnityEngine;
using System.Collections;
using System;

public class BtnManager : Singleton<BtnManager>
{
    private Character character;
    private UIManager uiManager;
    private ItemManager itemManager;
    private GameManager gameManager;

    /// <summary>
    /// Parsed in Start from the scene name; Character skips restoring the arrows when it is 1.
    /// </summary>
    public int nowStage;
    /// <summary>
    /// Indexed buttons: 0 and 1 are the left and right arrows, 2 is shown while a gimmick zoom is
    /// open, and 3 while an item zoom is open. Start hides all but the arrows.
    /// </summary>
    public UISprite[] btn;
    public GameObject menu;
    public GameObject menuCollider;
    public GameObject wordsCollider;
    [SerializeField]
    UI2DSprite btnMenu;
    /// <summary>
    /// True while a gimmick zoom is open; gimmicUpName holds the shown child's name, and is empty
    /// after closing or when no child matched.
    /// </summary>
    public bool gimmicUpFlg;
    public string gimmicUpName;
    private int gimmicChildNum;
    /// <summary>
    /// Children of the Gimmic root. gimmicChildPos holds their world positions at setup, and
    /// closing a zoom moves the child back there; the item fields below mirror this for the
    /// GimmicItem root.
    /// </summary>
    GameObject[] gimmicChild;
    GameObject gimmic;
    GameObject gimmicNowChoice;
    Vector3[] gimmicChildPos;
    public bool gimmicItemUpFlg;
    public string gimmicItemUpName;
    private int gimmicItemChildNum;
    GameObject[] gimmicItemChild;
    GameObject gimmicItem;
    GameObject gimmicItemNowChoice;
    Vector3[] gimmicItemChildPos;

    /// <summary>
    /// The seven room backgrounds BG0 to BG6 and their local positions at setup; stagePos[0] also
    /// anchors where zoomed children are placed.
    /// </summary>
    public GameObject[] stageSet;
    public Vector3[] stagePos;
    /// <summary>
    /// stageState is the room at the center, read back from Session after each move; stateNo is the
    /// target room; prevStageState keeps the room left by OptionalRroomToMove.
    /// </summary>
    private int stageState;
    private int stateNo;
    private int prevStageState;

    /// <summary>
    /// BG0's world position at setup, the spot each newly entered room is moved to.
    /// </summary>
    Vector3 tempCenterPos;

    public UISprite wordsClose;
    public UISprite wordsAdbance;

    private string beforeScene;
    public tk2dSprite defenceCollier;
    public UISprite uIDefenceCollider;
    private bool failGetStageNo;

    public int StageState
    {
        get { return stageState; }
    }

    public int StateNo
    {
        get { return stateNo; }
    }

    /// <summary>
    /// Depth of the stack of opened gimmick zooms, raised by RegisterGimmicUp and lowered by
    /// GimmicClose.
    /// </summary>
    public int gimmicUpCount;

    #region Action
    /// <summary>
    /// The first runs when the last gimmick zoom fully closes, the second each time an item zoom
    /// opens.
    /// </summary>
    public Action optionalCloseAction;
    public Action OptionalItemCloseAction;
    #endregion

    private int adShowRate;

    void Awake()
    {
        // A missing key gives 0, which turns the menu interstitial off.
        adShowRate = PlayerPrefs.GetInt("inter_rate_menu",0);
    }

    IEnumerator Start()
    {
        // Drops the first two characters of the loaded scene name and parses the rest; if that
        // rest is not an integer this throws and Start stops.
        nowStage = int.Parse(Application.loadedLevelName.Substring(2));

        character = Singleton<Character>.Instance;
        itemManager = Singleton<ItemManager>.Instance;
        uiManager = Singleton<UIManager>.Instance;
        gameManager = Singleton<GameManager>.Instance;

        // Waits for FindGimmic so the caches exist before buttons are hidden; it is started by
        // name, so renaming FindGimmic breaks this call.
        yield return StartCoroutine("FindGimmic");

        for (int i = 0; i < btn.Length;i++)
        {
            //上下移動可能
            if (i == 0 || i == 1) continue;

            btn[i].SetActive(false);
        }

        wordsClose.SetActive(false);
        wordsAdbance.SetActive(false);
    }

    IEnumerator FindGimmic()
    {
        // Waits one frame before searching the scene with GameObject.Find.
        yield return null;

        gimmic = GameObject.Find("Gimmic");
        gimmicItem = GameObject.Find("GimmicItem");

        // Exactly seven rooms are looked up by name; a missing BG object leaves a null slot and
        // the position read throws.
        stageSet = new GameObject[7];
        stagePos = new Vector3[7];
        stageState = 0;
        for (int i = 0; i < stageSet.Length; i++)
        {
            stageSet[i] = GameObject.Find("BG" + i);
            stagePos[i] = stageSet[i].transform.localPosition;

        }

        tempCenterPos = stageSet[0].transform.position;

        // Starts in room 0, matching stageState set above.
        Session.SetInt("部屋番号", 0);

        gimmicUpName = string.Empty;
        // Home positions are saved before any zoom moves a child, so closing a zoom can put it
        // back.
        gimmicChildNum = gimmic.transform.childCount;
        gimmicChild = new GameObject[gimmicChildNum];
        gimmicChildPos = new Vector3[gimmicChildNum];
        for (int i = 0; i < gimmicChildNum; i++)
        {
            gimmicChild[i] = gimmic.transform.GetChild(i).gameObject;
            gimmicChildPos[i] = gimmicChild[i].transform.position;
        }
        gimmicItemUpName = string.Empty;
        gimmicItemChildNum = gimmicItem.transform.childCount;
        gimmicItemChild = new GameObject[gimmicItemChildNum];
        gimmicItemChildPos = new Vector3[gimmicItemChildNum];
        for (int i = 0; i < gimmicItemChildNum; i++)
        {
            gimmicItemChild[i] = gimmicItem.transform.GetChild(i).gameObject;
            gimmicItemChildPos[i] = gimmicItemChild[i].transform.position;
        }
        yield return new WaitForSeconds(0.1f);

        // Hidden only 0.1 s after setup finishes.
        menu.SetActive(false);
    }

    public void BtnAction(Transform _hit)
    {
        string hitName = _hit.name;

        //gimicとアイテムの選択画面表示設定 
        if (hitName.Length >= 7 && hitName.Substring(0, 6) == "Gimmic")
        {
            // Such names are "Gimmic", one more character, then the zoom name, so Substring(7)
            // skips both; the length check keeps the prefix test in range.
            GimmicAction(hitName.Substring(7), GameTextData.SoundSwitch.ON);
        }
        else if(hitName == "GoToUnderRoom")
        {
            // Room 6 is reached only through OptionalRroomToMove; the arrow cycle covers rooms 0
            // to 5 only.
            OptionalRroomToMove(stateNo, 6, GameTextData.SoundSwitch.ON);
        }
        else if(hitName == "BackFromUnderRoom")
        {
            // 離れの戻り先の場所がわからなくなるのでここはタイプわけ
            BackFromUnderRoom();
        }

        // Checked apart from the chain above: a five- or six-character name starting with "Item"
        // carries an item number, e.g. "Item3" gives 3 and "Item12" gives 12.
        if (hitName.Length == 5 || hitName.Length == 6)
        {
            if(hitName.Substring(0, 4) == "Item")
            {
                itemManager.ItemGet(int.Parse(hitName.Substring(4)), GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
            }
        }
    }

    public void BtnAction2D(Transform _hit)
    {
        string hitName = _hit.name;

        //Uiのアイテムボックスアイテムと
        //左右矢印ボタンの処理
        //ギミック選択UIのバックボタンと次へボタン
        //ギミック以外のメッセージを読んでいるときの次へボタン
        if (hitName.Length == 11 && hitName.Substring(0, 10) == "OwnItemBox")
        {
            // The eleventh character is the box slot, so only single-digit slots 0 to 9 are
            // routed.
            itemManager.UseItem(int.Parse(hitName.Substring(10)));
        }
        else if (hitName.Length == 7 && hitName == "BtnLeft")
        {
            ArrowMove("Left");
        }
        else if (hitName.Length == 8 && hitName == "BtnRight")
        {
            ArrowMove("Right");
        }
        else if (hitName.Length == 8 && hitName == "BtnClose")
        {
            GimmicClose(GameTextData.SoundSwitch.ON);
        }
        else if (hitName.Length == 9 && hitName == "BtnClose2")
        {
            GimmicItemClose(GameTextData.SoundSwitch.ON);
        }
        else if (hitName.Length == 10 && hitName == "WordsClose")
        {
            // Closes the spoken text first, then BtnSetter brings back the arrows if no zoom is
            // open.
            character.DisableSerif();  
            BtnSetter();
        }
    }

    private void BackFromUnderRoom()
    {
        //部屋による戻り先判定
        if(gameManager.StageType == GameTextData.StageType.Type0)
        {
            // Return room by stage type: Type0 goes back to 5, Type1 to 2, Type2 to 1; any other
            // type leaves the player in room 6.
            OptionalRroomToMove(stateNo ,5, GameTextData.SoundSwitch.ON);
        }
        else if (gameManager.StageType == GameTextData.StageType.Type1)
        {
            OptionalRroomToMove(stateNo, 2, GameTextData.SoundSwitch.ON);
        }
        else if (gameManager.StageType == GameTextData.StageType.Type2)
        {
            OptionalRroomToMove(stateNo, 1, GameTextData.SoundSwitch.ON);
        }   
    }

    public void ArrowMove(string _vectol)
    {
        // The starting room comes from Session, not stateNo, so moves that updated Session
        // elsewhere are respected.
        int prevStageVal = Session.GetInt("部屋番号",0);

        if (_vectol == "Right")
        {
            stateNo = prevStageVal + 1;
            // ControlStateNo wraps the new value around rooms 0 to 5.
            ControlStateNo(_vectol);
        }
        else if (_vectol == "Left")
        {
            stateNo = prevStageVal - 1;
            ControlStateNo(_vectol);
        }

        Session.SetInt("部屋番号", stateNo);

        stageState = Session.GetInt("部屋番号", 0);

        // Must run after stageState is updated, since StageMove swaps the old room out and the new
        // one in.
        StageMove(prevStageVal);
        uiManager.SetLocationName();
        BtnSetter();
        AudioController.Play("矢印・テンキーボタン");
    }

    /// <summary>
    /// Wraps arrow moves over rooms 0 to 5: Left from 0 gives -1, which becomes 5; Right from 5
    /// gives 6, which becomes 0. Other values pass through unchanged.
    /// </summary>
    private void ControlStateNo(string _vectol)
    {
        if (_vectol == "Left")
        {
            if (stateNo == -1)
            {
                stateNo = 5;
            }
        }
        else if(_vectol == "Right")
        {
            if (stateNo == 6)
            {
                stateNo = 0;
            }
        }
    }

    // ギミック部屋に移動、戻りに入れて部屋は(移動元の番号、対象の番号)として運用
    // 本来、移動の際の部屋は残しておく予定だったがテストプレイの結果残さないことに                           
    public void OptionalRroomToMove( int _preRoomNo, int _stateNo, GameTextData.SoundSwitch _switch = GameTextData.SoundSwitch.OFF)
    {

        // Unlike ArrowMove, there is no wrap and no sound; _stateNo must index stageSet (0 to 6),
        // and _preRoomNo should be the room now at the center for StageMove's swap to keep each
        // background in place.
        prevStageState = _preRoomNo;
        stateNo = _stateNo;
        Session.SetInt("部屋番号", stateNo);

        stageState = Session.GetInt("部屋番号", 0);
        
        StageMove(prevStageState);

        uiManager.SetLocationName();

        BtnSetter();
    }

    //ボタン非表示
    public void DisableBtns()
    {
        // Hides every indexed button and the close-text button; BtnSetter or the zoom methods show
        // the needed ones again.
        for (int i = 0; i < btn.Length; i++)
        {
            if (btn[i].gameObject.activeSelf)
            {
                btn[i].SetActive(false);
            }
        }
        if(wordsClose.ActiveSelf())
        {
            wordsClose.SetActive(false);
        }
    }

    public void HideArrowBtns()
    {
        // Only the two arrow buttons, indices 0 and 1.
        for (int i = 0; i < 2; i++)
        {
            btn[i].gameObject.SetActive(false);
        }

    }
    //ボタン表示　
    public void BtnSetter()
    {
        // Arrows return only when neither a gimmick zoom nor an item zoom is open.
        if(!gimmicUpFlg && !gimmicItemUpFlg)
        {
            EnableMoveArrowBtn();
        }
    }

    /// <summary>
    /// Brings each arrow's visibility in line with whether stateNo allows it, calling SetActive
    /// only when the state actually changes.
    /// </summary>
    private void EnableMoveArrowBtn()
    {
        Debug.Log("move from EnableMoveArrowBtn ======================");

        //ここから左右矢印ができない部屋
        if (!btn[0].ActiveSelf() && IsRoomEnableLeftArrow())
        {
            btn[0].SetActive(true);
        }
        else if (btn[0].ActiveSelf() && !IsRoomEnableLeftArrow())
        {
            btn[0].SetActive(false);
        }

        if (!btn[1].ActiveSelf() && IsRoomEnableRightArrow())
        {
            btn[1].SetActive(true);
        }
        else if (btn[1].ActiveSelf() && !IsRoomEnableRightArrow())
        {
            btn[1].SetActive(false);
        }
    }

    /// <summary>
    /// Rooms with a left arrow; room 6 is absent, so both arrows hide there and the player leaves
    /// through BackFromUnderRoom.
    /// </summary>
    int[] enabelLeftArrowRoom = 
        new int[]{0, 1, 2, 3, 4, 5};
    
    private bool IsRoomEnableLeftArrow()
    {
        Debug.Log("move from IsRoomEnableLeftArrow ======================");
        for (int i = 0; i < enabelLeftArrowRoom.Length; i++)
        {
            if (stateNo == enabelLeftArrowRoom[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Rooms with a right arrow, the same set as for the left.
    /// </summary>
    int[] enabelRightArrowRoom =
        new int[] { 0, 1, 2, 3, 4, 5 };
    private bool IsRoomEnableRightArrow()
    {
        for (int i = 0; i < enabelRightArrowRoom.Length; i++)
        {
            if (stateNo == enabelRightArrowRoom[i])
            {
                return true;
            }
        }
        return false;
    }

    private void EnableArrowAndReturnBtn()
    {
        if (stateNo == 3 || stateNo == 7 || stateNo == 9)
        {
            if (!btn[3].ActiveSelf() && !gimmicUpFlg && !gimmicItemUpFlg)
            {
                btn[3].SetActive(true);
            }

            if (!btn[0].gameObject.activeSelf)
            {
                btn[0].SetActive(true);
            }
            if (!btn[1].gameObject.activeSelf)
            {
                btn[1].SetActive(true);
            }
        }
    }

    //ステージ移動の座標をスワップ
    void StageMove(int _prevstage)
    {
        stageSet[_prevstage].transform.localPosition = stageSet[stageState].transform.localPosition;
        stageSet[stageState].transform.localPosition = tempCenterPos;
    }

    public void GimmicAction(string _gimmicName , GameTextData.SoundSwitch _switch = GameTextData.SoundSwitch.OFF)
    {

        // Blocks taps during the change; DisableDefece is invoked by name 0.15 s later at the end.
        EnableDefence();

        Singleton<AdManager>.Instance.BannerHide("下段バナー");
        Singleton<AdManager>.Instance.BannerShow("下段Up中バナー");

        // The root may have been hidden by HideGimmicUp while an item zoom covered it.
        if (!gimmic.activeSelf)
        {
            gimmic.SetActive(true);
        }

        //押された同時に閉まる
        if(gimmicUpName != string.Empty)
        {
            // An open gimmick zoom closes through GimmicClose2, which leaves the zoom stack
            // untouched, and an open item zoom closes too, so only the new zoom shows.
            GimmicClose2(GameTextData.SoundSwitch.ON);
        }
        if (gimmicItemUpName != string.Empty)
        {
            GimmicItemClose(GameTextData.SoundSwitch.ON);
        }
        gimmicUpFlg = true;

        // Taps pass SoundSwitch.ON, so this sound plays only for calls that keep the default OFF.
        if (_switch == GameTextData.SoundSwitch.OFF)
        {
            AudioController.Play("アイテムアップ・アイテムゲット");
        }
        gameManager.GimmicUpSerifs(_gimmicName);

        // Pushes the name onto the stack that GimmicClose walks back through.
        RegisterGimmicUp(_gimmicName);

        DisableBtns();
        //ボタン表示
        if (!character.isConverSation)
        {
            // While a conversation runs the button stays hidden; Character.DisableSerif shows it
            // when the conversation ends.
            btn[2].SetActive(true);
        }

        for (int i = 0; i < gimmicChild.Length; i++)
        {
            // Moves the matching child to a fixed offset from room 0's saved position, keeping its
            // own z; with no match, gimmicUpName stays empty and nothing moves.
            if (_gimmicName == gimmicChild[i].name)
            {
                gimmicUpName = _gimmicName;
                gimmicNowChoice = gimmicChild[i];
                gimmicChild[i].transform.position = new Vector3(stagePos[0].x + 3.2f, stagePos[0].y + 4.8f, gimmicChild[i].transform.position.z);
                break;
            }
        }

        character.ShowTextWindow();

        Invoke("DisableDefece", 0.15f);
    }

    //以前まで選んだアイテムの検証
    void RegisterGimmicUp(string _name)
    {
        // A stack of opened zoom names. Slot 0 is never written because the count is raised before
        // storing; the count stops at 4 and names beyond the third are not stored.
        if (gimmicUpCount < 4) gimmicUpCount += 1;
        if (gimmicUpCount >= 4) return;

        registerGimmicUpName[gimmicUpCount] = _name;
    }
    string[] registerGimmicUpName = new string[4];

    public void GimmicClose( GameTextData.SoundSwitch _sound = GameTextData.SoundSwitch.OFF)
    {
        // A tap while text is still revealing only completes the text; the next tap closes.
        if(!(character.isCompleteDispText))
        {
            character.ShowAllChar();
            return;
        }

        Singleton<AdManager>.Instance.BannerShow("下段バナー");
        Singleton<AdManager>.Instance.BannerHide("下段Up中バナー");

        if (!gimmicUpFlg) return;

        //ボタン非表示
        btn[2].SetActive(false);

        // Pops the stack. With zoom A then zoom B opened, the count is 2, with A in slot 1 and B
        // in slot 2; closing gives 1 and reopens A, and closing again gives 0 and takes the else
        // branch.
        gimmicUpCount -= 1;

        if (_sound == GameTextData.SoundSwitch.OFF)
        {
            //SE
            AudioController.Play("アイテム選択オフ");
        }

        if (gimmicUpCount >= 1 && registerGimmicUpName[gimmicUpCount] != string.Empty)
        {
            // GimmicAction2 reopens the earlier zoom without pushing it again, then its lines are
            // replayed.
            GimmicAction2(registerGimmicUpName[gimmicUpCount]);
            ReturnGimmicActionName(registerGimmicUpName[gimmicUpCount]);
        }
        else
        {

            // Full close: the flag is cleared before BtnSetter so the arrows can return, then the
            // close hooks run and the child goes back to its home position.
            gimmicUpFlg = false;

            BtnSetter();

            if (Singleton<GameManager>.Instance != null)
            {
                Singleton<GameManager>.Instance.CloseBook();
            }

            if (optionalCloseAction != null)
            {
                optionalCloseAction();
            }

            //所持クエストGImmi演出のUI非表示
            character.DisableUpSerif();

            for (int i = 0; i < gimmicChild.Length; i++)
            {
                if (gimmicNowChoice.name == gimmicChild[i].name)
                {
                    gimmicUpName = string.Empty;
                    gimmicNowChoice = null;
                    gimmicChild[i].transform.position = gimmicChildPos[i];
                    break;
                }
            }
        }


    }

    void ReturnGimmicActionName(string _name)
    {
        gameManager.GimmicUpSerifs(_name);
    }


    /// <summary>
    /// Same placement as GimmicAction but without banners, sound, lines, stack push or text window;
    /// GimmicClose uses it to restore an earlier zoom.
    /// </summary>
    public void GimmicAction2(string _gimmicName)
    {

        EnableDefence();

        if (gimmicUpName != string.Empty)
        {
            GimmicClose2(GameTextData.SoundSwitch.ON);
        }
        if (gimmicItemUpName != string.Empty)
        {
            GimmicItemClose(GameTextData.SoundSwitch.ON);
        }
        gimmicUpFlg = true;

        DisableBtns();
        //ボタン表示
        if (!character.isConverSation)
        {
            btn[2].SetActive(true);
        }

        for (int i = 0; i < gimmicChild.Length; i++)
        {
            if (_gimmicName == gimmicChild[i].name)
            {
                gimmicUpName = _gimmicName;
                gimmicNowChoice = gimmicChild[i];
                gimmicChild[i].transform.position = new Vector3(stagePos[0].x + 3.2f, stagePos[0].y + 4.8f, gimmicChild[i].transform.position.z);
                break;
            }
        }

        Invoke("DisableDefece", 0.15f);
    }

    /// <summary>
    /// Closes the gimmick zoom without touching the stack, text, banners or sound; the open methods
    /// use it when a new zoom replaces the current one.
    /// </summary>
    public void GimmicClose2(GameTextData.SoundSwitch _sound = GameTextData.SoundSwitch.OFF)
    {
        if (!gimmicUpFlg) return;

        //ボタン非表示
        btn[2].SetActive(false);

        gimmicUpFlg = false;

        BtnSetter();

        //所持クエストGImmi演出のUI非表示
        for (int i = 0; i < gimmicChild.Length; i++)
        {
            if (gimmicNowChoice.name == gimmicChild[i].name)
            {
                gimmicUpName = string.Empty;
                gimmicNowChoice = null;
                gimmicChild[i].transform.position = gimmicChildPos[i];
                break;
            }
        }
    }

    //ギミック２つで重複アイテム名が発生したので対策
    private string ReName(string _name)
    {
        // Any name containing one of these keys maps to the key itself, so both variants select
        // the one child named "Item_" plus the key; other names pass through.
        if (_name.Contains("st6_meat"))
        {
            return "st6_meat";
        }
        else if (_name.Contains("st12_bottle"))
        {
            return "st12_bottle";
        }

        return _name;
    }

    public void GimmicItemAction(string _gimmicItemName , GameTextData.SoundSwitch _switch = GameTextData.SoundSwitch.OFF)
    {
        EnableDefence();

        // The renamed value is used for the child lookup, the stored name and the lines.
        string gimmicItemName = ReName(_gimmicItemName);

        Singleton<AdManager>.Instance.BannerHide("下段バナー");
        Singleton<AdManager>.Instance.BannerShow("下段Up中バナー");

        //押された同時に閉まる
        if (gimmicItemUpName != string.Empty)
        {
            GimmicItemClose(GameTextData.SoundSwitch.ON);
        }
        DisableBtns();
        //ボタン表示

        btn[3].SetActive(true);

        gimmicItemUpFlg = true;

        if (_switch == GameTextData.SoundSwitch.OFF)
        {
            AudioController.Play("アイテムアップ・アイテムゲット");
        }

        for (int i = 0; i < gimmicItemChild.Length; i++)
        {
            // Item children are matched as "Item_" plus the name; with no match, gimmicItemUpName
            // stays empty and GimmicItemClose later returns early.
            if ("Item_" + gimmicItemName == gimmicItemChild[i].name)
            {
                gimmicItemUpName = gimmicItemName;
                gimmicItemNowChoice = gimmicItemChild[i];
                gimmicItemChild[i].transform.position = new Vector3(stagePos[0].x + 3.2f, stagePos[0].y + 4.8f, gimmicItemChild[i].transform.position.z);
                break;
            }
        }
        gameManager.ItemUpSerifs(gimmicItemName);

        character.ShowTextWindow();
        uiManager.DisableInput();

        // An item zoom over a gimmick zoom hides the gimmick root but keeps gimmicUpFlg set, so
        // GimmicItemClose can show it again.
        if (gimmicUpFlg)
        {
            HideGimmicUp();
        }
        //選択終了イベント
        if(OptionalItemCloseAction != null)
        {
            OptionalItemCloseAction();
        }

        // Input stays blocked for 0.2 s here.
        Invoke("DisableDefece", 0.2f);

    }

    private void HideGimmicUp()
    {
        gimmic.SetActive(false);
    }

    private void HideGimmicUpItem()
    {
        gimmicItem.SetActive(false);
    }

    public void GimmicItemClose( GameTextData.SoundSwitch _sound = GameTextData.SoundSwitch.OFF)
    {

        if(!(character.isCompleteDispText))
        {
            character.ShowAllChar();
            return;
        }

        Singleton<AdManager>.Instance.BannerShow("下段バナー");
        Singleton<AdManager>.Instance.BannerHide("下段Up中バナー");

        // Returns with nothing else done when no item zoom is showing; the banners above are
        // switched regardless.
        if (gimmicItemUpName == string.Empty) return;

        // Receives the stored name before it is cleared below.
        itemManager.BtnClose2Push(gimmicItemUpName);
        character.DisableUpSerif();

        gimmicItemUpFlg = false;

        if (wordsCollider.collider.enabled)
        {
            wordsCollider.collider.enabled = false;
        }

        //ボタン非表示
        btn[3].SetActive(false);

        // While a gimmick zoom is still open, BtnSetter leaves the arrows hidden.
        BtnSetter();

        for (int i = 0; i < gimmicItemChild.Length; i++)
        {
            if (gimmicItemNowChoice.name == gimmicItemChild[i].name)
            {
                gimmicItemUpName = string.Empty;
                gimmicItemNowChoice = null;
                gimmicItemChild[i].transform.position = gimmicItemChildPos[i];
                break;
            }
        }

        //Item画面たたんだ際Gimmic表示
        if (gimmicUpFlg)
        {
            ShowGimmicUp();
            HideArrowBtns();
            if(gimmicUpFlg)
            {
                gameManager.GimmicUpSerifs(gimmicUpName);

            }
        }

    }

    private void ShowGimmicUp()
    {
        gimmic.SetActive(true);
        if (!btn[2].gameObject.activeSelf)
        {
            btn[2].SetActive(true);

        }
        if (!character.words.activeSelf)
        {
            character.words.SetActive(true);
        }
    }

    private void ShowGimmicUpItem()
    {
        gimmicItem.SetActive(true);
    }

    public void OnOpenMenu()
    {
        MenuDisp(true);
        
    }

    public void OnCloseMenu()
    {
        MenuDisp(false);
    }

    public bool isEnableMenu{ get; private set; }

    /// <summary>
    /// adShowRate is a percent chance per menu close. Random.Range(0, 100) gives 0 to 99, so a rate
    /// of 30 shows the ad for 30 of the 100 values; 100 or more always shows it.
    /// </summary>
    private void ShowInterstitialAd()
    {
        if (Singleton<AdManager>.Instance == null) return;

        if (adShowRate == 0 ) return;

        int randomVal = UnityEngine.Random.Range(0, 100);

        if( randomVal < adShowRate)
        {
            Singleton<AdManager>.Instance.NendInterstitialShow();
        }

    }

    /// <summary>
    /// Opening hides buttons and text, swaps the ad layout when AdManager.IsAd is set, and calls
    /// VailCollider on the defence collider and InVailCollider on the menu button. Closing reverses
    /// this, may show an interstitial, and restores the buttons for whatever is open.
    /// </summary>
    private void MenuDisp(bool _disp)
    {
        menuCollider.collider.enabled = _disp;

        menu.SetActive(_disp);

        if(_disp == true)
        {
            isEnableMenu = _disp;

            if (AdManager.IsAd)
            {
                Singleton<AdManager>.Instance.RectangleShow(string.Empty);
                Singleton<AdManager>.Instance.IconHide(new string[0]);
                Singleton<AdManager>.Instance.BannerHide("下段バナー");
                Singleton<AdManager>.Instance.BannerHide("下段Up中バナー");
                Singleton<AdManager>.Instance.BannerHide("上段バナー");
            }
            
            DisableBtns();

            character.HideTextWindow();
            defenceCollier.VailCollider();
            btnMenu.InVailCollider();
        }
        else
        {
            isEnableMenu = _disp;

            if(AdManager.IsAd)
            {
                Singleton<AdManager>.Instance.RectangleHide(string.Empty);
                Singleton<AdManager>.Instance.IconShow(new string[] { "ツールバーアイコン" });
                Singleton<AdManager>.Instance.BannerShow("下段バナー");
                Singleton<AdManager>.Instance.BannerShow("上段バナー");
                ShowInterstitialAd();
                
            }

            
            // The menu button gets VailCollider again 0.2 s later through EnableMenuBtn, called by
            // name.
            Invoke("EnableMenuBtn", 0.2f);
            
            defenceCollier.InVailCollider();
            character.ShowTextWindow();

            //画面復帰時にメモボタンを消灯
            uiManager.MemoShowBtn.VailCollider();

            // The close-text button returns only when text is showing and the advance button is
            // not.
            if (character.isActiveTextWindow && !wordsAdbance.ActiveSelf())
            {
                wordsClose.SetActive(true);
            }
            if (gimmicUpFlg)
            {
                // While text or a conversation is showing, the zoom close buttons stay hidden and
                // the method stops here.
                if (character.isConverSation || character.isActiveTextWindow)
                {
                    return;
                }
                btn[2].SetActive(true);
            }
            if (gimmicItemUpFlg)
            {
                if (character.isConverSation || character.isActiveTextWindow)
                {
                    return;
                }
                if (btn[3].ActiveSelf() == false)
                {
                    btn[3].SetActive(true);
                }
            }
                
            else if (!character.isConverSation && !character.isActiveTextWindow && !gimmicUpFlg && !gimmicItemUpFlg)
            {
                BtnSetter();
            }

            

        }
    }

    private void EnableMenuBtn()
    {
        btnMenu.VailCollider();
    }

    /// <summary>
    /// Blocks taps on both the 3D and the 2D layer. DisableDefece is the matching call and is often
    /// invoked by name after a delay, so it must keep its name.
    /// </summary>
    public void EnableDefence()
    {
        defenceCollier.collider.enabled = true;
        uIDefenceCollider.collider2D.enabled = true;
    }

    public void DisableDefece()
    {

        defenceCollier.collider.enabled = false;
        uIDefenceCollider.collider2D.enabled = false;
    }

    /// <summary>
    /// Blocks input for _time seconds; it runs only when started with StartCoroutine.
    /// </summary>
    public IEnumerator ProtectControlTime(float _time)
    {
        EnableDefence();
        yield return new WaitForSeconds(_time);
        DisableDefece();
    }

    /// <summary>
    /// Only buttons active at the moment are changed; a button shown later is not affected, and
    /// VaildBtns likewise touches only active ones.
    /// </summary>
    public void InVaildBtns()
    {
        for (int i = 0; i < btn.Length; i++)
        {
            if (btn[i].ActiveSelf())
            {
                btn[i].Invaild();
            }
        }

        if (wordsClose.ActiveSelf())
        {
            wordsClose.Invaild();
        }
        if (wordsAdbance.ActiveSelf())
        {
            wordsAdbance.Invaild();
        }
    }

    public void VaildBtns()
    {
        for (int i = 0; i < btn.Length; i++)
        {
            if (btn[i].ActiveSelf())
            {
                btn[i].Vaild();
            }
        }
        if (wordsClose.ActiveSelf())
        {
            wordsClose.Vaild();
        }

        if (wordsAdbance.ActiveSelf())
        {
            wordsAdbance.Vaild();
        }
    }

    /// <summary>
    /// Adds the item box and the menu button to InVaildBtns; VailUIBtns undoes all three.
    /// </summary>
    public void InVailUIBtns()
    {
        InVaildBtns();
        itemManager.EnableItemBoxProtect();
        btnMenu.Invaild();

    }

    public void VailUIBtns()
    {
        VaildBtns();
        itemManager.DisableItemBoxProtect();
        btnMenu.Vaild();
    }

    public void ResetGimmicUp()
    {
        // Started by name, so renaming iResetGimmicUp breaks this.
        StartCoroutine("iResetGimmicUp");
    }

    /// <summary>
    /// Closes every open zoom, items first since an item zoom sits above a gimmick one. In the
    /// frame the text was set, isCompleteDispText stays false even after ShowAllChar, so a close
    /// may only finish the text and return; each loop yields a frame and retries. GimmicClose may
    /// reopen a stacked zoom, so that loop repeats until the flag clears.
    /// </summary>
    IEnumerator iResetGimmicUp()
    {

        //会話倍速を考慮して
        if (! (character.isCompleteDispText))
        {
            character.ShowAllChar();
        }

        while (gimmicItemUpFlg)
        {
            GimmicItemClose(GameTextData.SoundSwitch.ON);
            yield return null;
        }

        while (gimmicUpFlg)
        {
            GimmicClose(GameTextData.SoundSwitch.ON);
            yield return null;
        }
    }
}
