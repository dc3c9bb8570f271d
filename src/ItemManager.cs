/*
 * Manages a three-slot item box. Picking up a scene object puts its sprite name into a free slot,
 * and tapping a slot moves it through select, enlarge and close, with BtnManager doing the
 * enlarging. Slot state is kept in parallel arrays indexed 0 to 2: ItemName holds the contents,
 * where an empty string means a free slot; ownItem and ownItemBox hold the sprites; itemPush and
 * itemUpPush hold the selected and enlarged flags. Slot numbers passed to UseItem count from 1,
 * while everything else counts from 0. Start must run before any other member, because it finds
 * OwnItem1..3 and OwnItemBox1..3 in the scene and fills the arrays.
 */
using UnityEngine;

public class ItemManager : Singleton<ItemManager> {

    // アイテム画像の入れ物リスト
    UISprite[] ownItemBox;

    // 手に入れたアイテム格納リスト
    UISprite[] ownItem;

    // 所持アイテム名保存
    public string[] ItemName
    {
        get;
        private set;
    }

    /// <summary>
    /// Index of the slot the next pickup tries first. It starts at 0, InToItemBox recomputes it
    /// after a placement, and UseItemViewDisable sets it to the lowest slot that is not rendered.
    /// </summary>
    int itemEmpty;

    // プッシュ管理
    bool[] itemPush;
    /// <summary>
    /// Set once the selected slot's item has been enlarged through GimmicItemAction, which marks
    /// the next tap on that slot as the closing tap.
    /// </summary>
    bool[] itemUpPush;

    /// <summary>
    /// Number of the slot tapped last, counting from 1. It is 0 until any slot has been tapped, so
    /// the first tap never matches it.
    /// </summary>
    int preTapItemBox;

    BtnManager btnManager;
    Character character;

	// Use this for initialization
	void Start () {
        int itemCount = 3;
        btnManager = Singleton<BtnManager>.Instance;
        character = Singleton<Character>.Instance;

        ownItem = new UISprite[itemCount];
        ownItemBox = new UISprite[itemCount];
        ItemName = new string[itemCount];
        itemPush = new bool[itemCount];
        itemUpPush = new bool[itemCount];

        for (int i = 0; i < ownItem.Length; i++)
        {
            ownItem[i] = GameObject.Find("OwnItem" + (i + 1)).GetComponent<UISprite>();
            ownItemBox[i] = GameObject.Find("OwnItemBox" + (i + 1)).GetComponent<UISprite>();
            ItemName[i] = string.Empty;
        }
	}

    /// <summary>
    /// Deselects the slot holding the named item. If no slot holds that name, itemNo stays 0 and
    /// slot index 0 is deselected instead.
    /// </summary>
    public void BtnClose2Push(string _itemUpName)
    {
        int itemNo = 0;
        for (int i = 0; i < ItemName.Length; i++)
        {
            if (ItemName[i] == _itemUpName)
            {
                itemNo = i;
                break;
            }
        }
        ownItemBox[itemNo].spriteName = "ui_itembox_off";
        itemPush[itemNo] = false;
        itemUpPush[itemNo] = false;
    }

    /// <summary>
    /// Taps on a slot whose item sprite isRenderer reports false are ignored. The first tap on a
    /// slot selects it and later taps go to PushedDecision.
    /// </summary>
    public void UseItem(int _no)
    {
        if (ownItem[_no - 1].isRenderer())
        {
            if (!itemPush[_no - 1])
            {
                PushFlagOn(_no);
            }
            else
            {
                PushedDecision(_no);
            }
        }
    }

    void PushFlagOn(int _no)
    {
        // Tapping a different slot clears every slot's flags first, so only one slot is selected
        // at a time.
        if (_no != preTapItemBox)
        {
            ResetPushFlag();
        }
        ownItemBox[_no - 1].spriteName = "ui_itembox_on";
        itemPush[_no - 1] = true;
        preTapItemBox = _no;
        AudioController.Play("アイテム選択オン");
    }

    void ResetPushFlag()
    {
        for (int i = 0; i < itemPush.Length; i++)
        {
            itemPush[i] = false;
            itemUpPush[i] = false;
            ownItemBox[i].spriteName = "ui_itembox_off";
        }
    }

    /// <summary>
    /// The second tap on the selected slot enlarges its item. The third tap closes it, unless the
    /// character text is still being shown; in that case the tap only completes the text and the
    /// slot stays enlarged. Any other case resets all flags and selects the slot afresh.
    /// </summary>
    void PushedDecision(int _no)
    {
        if (_no == preTapItemBox && !itemUpPush[_no - 1])
        {
            btnManager.GimmicItemAction(ItemName[_no - 1], GameTextData.SoundSwitch.ON);

            itemUpPush[_no - 1] = true;
        }
        else if (_no == preTapItemBox && itemUpPush[_no - 1])
        {
            if (!character.isCompleteDispText)
            {
                character.ShowAllChar();
                return;
            }

            ownItemBox[_no - 1].spriteName = "ui_itembox_off";
            itemPush[_no - 1] = false;
            itemUpPush[_no - 1] = false;

            btnManager.GimmicItemClose(GameTextData.SoundSwitch.OFF);

            AudioController.Play("アイテム選択オフ");
        }
        else
        {
            ResetPushFlag();
            PushFlagOn(_no);
        }
    }

    /// <summary>
    /// プレイヤのアイテムボックス内に指定したアイテムが存在しているか
    /// </summary>
    /// <param name="_name">指定したアイテム名</param>
    /// <returns>存在しているか</returns>
    public bool isHaveItem(string _name)
    {
        for (int i = 0; i < ItemName.Length; i++)
        {
            if (ItemName[i] == _name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 選択中のアイテム名を返す
    /// </summary>
    /// <returns>選択中のアイテム名(選択していない場合はstring.Empty)</returns>
    public string GetUsingItemName()
    {
        // Returns the first selected slot's name. Normally only one slot is selected, because
        // PushFlagOn resets the others.
        for (int i = 0; i < itemPush.Length; i++)
        {
            if (itemPush[i])
            {
                return ItemName[i];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 指定したアイテムの中身を変更する
    /// </summary>
    /// <param name="_nowItemName">変更したいアイテムの名前</param>
    /// <param name="_changeName">変更する画像名</param>
    public void ChangeItemState(string _nowItemName, string _changeName = "")
    {
        for (int i = 0; i < itemPush.Length; i++)
        {
            // Every slot holding the name gets both its sprite and its stored name replaced, so
            // later lookups must use the new name. An empty _changeName changes nothing.
            if (ItemName[i] == _nowItemName && _changeName != string.Empty)
            {
                ownItem[i].spriteName = _changeName;
                ItemName[i] = _changeName;
            }
        }
    }

    /// <summary>
    /// アイテム使用チェック関数
    /// </summary>
    /// <param name="_name">チェックしたいアイテムの名前</param>
    /// <param name="_nowDisable">未使用</param>
    /// <returns>アイテムを使ったか</returns>
    public bool UseItemCheck(string _name = "", bool _nowDisable = false)
    {
        if (_name == string.Empty)
        {
            return false;
        }

        // Succeeds only when the named item is in a slot that is currently selected, and in that
        // case records the name in usedItemName.
        for (int i = 0; i < itemPush.Length; i++)
        {
            if (itemPush[i] && ItemName[i] == _name)
            {
                UsedItemNameChecker(_name);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 使ったアイテム名を記録しておく
    /// </summary>
    /// <param name="_name">使ったアイテム名</param>
    void UsedItemNameChecker(string _name)
    {
        usedItemName = _name;
    }

    public string usedItemName
    {
        get;
        private set;
    }

    /// <summary>
    /// Greys every box and calls InVailCollider on every item. DisableItemBoxProtect reverses both,
    /// using white and VailCollider.
    /// </summary>
    public void EnableItemBoxProtect()
    {
        for (int i = 0; i < ownItem.Length; i++)
        {
            ownItem[i].InVailCollider();
            ownItemBox[i].color = Color.gray;
        }
    }

    public void DisableItemBoxProtect()
    {
        for (int i = 0; i < ownItem.Length; i++)
        {
            ownItem[i].VailCollider();
            ownItemBox[i].color = Color.white;
        }
    }

    /// <summary>
    /// Empties every slot holding the given name, hides its sprite and clears its flags. It then
    /// records the lowest slot that is not rendered as itemEmpty, so the next pickup fills that
    /// slot. If every slot is still rendered, itemEmpty is left unchanged.
    /// </summary>
    public void UseItemViewDisable(string UseItemName)
    {
        bool isEmptyFlg = false;
        for (int i = 0; i < ownItem.Length; i++)
        {
            if (UseItemName == ItemName[i])
            {
                ItemName[i] = string.Empty;
                ownItem[i].Hide();
                ownItemBox[i].spriteName = "ui_itembox_off";
                itemPush[i] = false;
                itemUpPush[i] = false;
            }

            // アイテムが空いている場所を検知しておく
            if (!ownItem[i].isRenderer() && !isEmptyFlg)
            {
                isEmptyFlg = true;
                itemEmpty = i;
            }
        }
    }

    /// <summary>
    /// True only when all three names are non-empty, since an empty string marks a free slot.
    /// </summary>
    public bool isMaxItemStrage()
    {
        int itemCount = 0;
        for (int i = 0; i < ItemName.Length; i++)
        {
            if (ItemName[i] != string.Empty)
            {
                itemCount++;
            }
        }

        if (itemCount == ItemName.Length)
        {
            return true;
        }
        return false;
    }

    ///////////////////////////////////////////////////////////////////////////////
    // アイテムゲット処理////////////////////////////////

    void DisableBgObject()
    {
        // Hides the GameManager's tapped background object when both exist, then clears the
        // reference so this happens only once per object.
        if (Singleton<GameManager>.Instance != null && Singleton<GameManager>.Instance.tapItemBgObject != null)
        {
            Singleton<GameManager>.Instance.tapItemBgObject.SetActive(false);
            Singleton<GameManager>.Instance.tapItemBgObject = null;
        }
    }

    public enum ScreenUp
    {
        OFF,
        On
    }
    /// <summary>
    /// Hides the scene object named "Item" plus the argument and stores its sprite name in the box.
    /// Any text still being shown is completed first, and the pickup sound plays unless _sound is
    /// OFF.
    /// </summary>
    public void ItemGet(int _messageArgment, GameTextData.SoundSwitch _sound = GameTextData.SoundSwitch.ON, ScreenUp _upMode = ScreenUp.On)
    {
        // アイテムの見た目を非表示にする Version2パーツにもしっかり対応
        string itemSpriteName;
        // If the object has no tk2dSprite, the chained call throws, and the catch reads the name
        // from a SpriteRenderer instead. If that component is also absent, the catch itself throws
        // out of ItemGet.
        try
        {
            tk2dSprite itemInfo = GameObject.Find("Item" + _messageArgment).GetComponent<tk2dSprite>();
            itemSpriteName = itemInfo.GetCurrentSpriteDef().name;
            itemInfo.SetActive(false);
        }
        catch (System.Exception)
        {
            SpriteRenderer itemInfo2 = GameObject.Find("Item" + _messageArgment).GetComponent<SpriteRenderer>();
            itemSpriteName = itemInfo2.sprite.name;
            itemInfo2.SetActive(false);
        }


        //ページ進行メソッドの呼び出し
        if (character.isCompleteDispText == false)
        {
            character.ShowAllChar();
        }

        if(_sound == GameTextData.SoundSwitch.ON)
        {
            AudioController.Play("アイテムアップ・アイテムゲット");
        }

        InToItemBox(itemSpriteName);
    }

    /// <summary>
    /// First tries slot itemEmpty. If that slot is already shown, it scans for the first slot with
    /// an empty name instead, and returns without storing anything when there is none. After any
    /// placement, an open enlarged item view is closed.
    /// </summary>
    void InToItemBox(string _itemSpriteName)
    {
        // 一番若い番号のアイテム欄に空きがまだ存在するか
        if (itemEmpty < ownItem.Length && !ownItem[itemEmpty].isRenderer())
        {
            ItemName[itemEmpty] = _itemSpriteName;
            ownItem[itemEmpty].spriteName = ItemName[itemEmpty];
            ownItem[itemEmpty].Show();
            ownItem[itemEmpty].FitItemBox(80);

            ownItemBox[itemEmpty].spriteName = "ui_itembox_off";

            // 背景オブジェクト解除
            DisableBgObject();
            if (btnManager.gimmicItemUpFlg)
            {
                btnManager.GimmicItemClose(GameTextData.SoundSwitch.ON);
            }
        }
        else if(itemEmpty < ownItem.Length) // 空きがないため一番始めのスロットから置き換える
        {
            // 本当に置き換えできるの？
            bool findFlg = true;
            // Example: with names {"a", "", "b"} and slot itemEmpty shown, slot 1 is used. With
            // {"a", "b", "c"} no slot is found, and the method returns before the recount below.
            for (int i = 0; i < ItemName.Length; i++)
            {
                if (ItemName[i] == string.Empty)
                {
                    itemEmpty = i;
                    findFlg = false;
                    break;
                }
            }
            // 無理だったら中断
            if (findFlg)
            {
                return;
            }

            ItemName[itemEmpty] = _itemSpriteName;
            ownItem[itemEmpty].Show();
            ownItem[itemEmpty].spriteName = ItemName[itemEmpty];
            ownItem[itemEmpty].FitItemBox(80);

            ownItemBox[itemEmpty].spriteName = "ui_itembox_off";

            // 背景オブジェクト解除
            DisableBgObject();
            if (btnManager.gimmicItemUpFlg)
            {
                btnManager.GimmicItemClose(GameTextData.SoundSwitch.ON);
            }
        }

        // 何番目のアイテム欄に空があるか探しておく
        itemEmpty = 0;
        // itemEmpty becomes the count of rendered slots. With slots 0 and 1 shown it is 2, so slot
        // 2 comes next. With slots 0 and 2 shown it is also 2, which points at a shown slot, so
        // the scan above picks slot 1 instead. With all three shown it is 3, and neither branch
        // above runs.
        for (int i = 0; i < ownItem.Length; i++)
        {
            if (ownItem[i].isRenderer())
            {
                itemEmpty++;
            }
        }
    }
}
