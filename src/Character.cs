/*
 * Shows the speaker window and its text, revealing the text one character at a time in interval
 * mode or all at once otherwise. SetText stores the text and starts the reveal clock,
 * ClassPerUpdate advances it when called, and isCompleteDispText tells BtnManager whether a tap
 * should first finish the text. The isConverSation and isActiveTextWindow flags, with BtnManager's
 * zoom flags and btn array, decide which buttons return when the window closes. Manager references
 * are taken in Start, so calls that use them need Start to have run.
 */
using UnityEngine;
using System;

public class Character : Singleton<Character>
{
    [SerializeField]
    GameData gameData;

    public GameObject words;
    [SerializeField]
    UISprite charaImage;
    [SerializeField]
    UISprite face;
    [SerializeField]
    UILabel wordsText;

    private BtnManager btnManager { get; set; } 
    private ItemManager itemManager { get; set; }
    private GameManager gameManager { get; set; }

    public GameData GameData { get { return gameData; } }

    public UISprite CharaImage { get { return charaImage; } }

    public UISprite Face { get { return face; } }

    public UILabel WordsText { get { return wordsText; } }

    [SerializeField]
    private GameTextData.TextDispMode textDispMode;
    public GameTextData.TextDispMode TextDispMode{ get { return textDispMode; } }

    private string charaSerif{get ; set;}

    private float timeShowDisp;
    private int charLength{get; set; }
    private float timeElapsed{get; set;}
    private int nowDispCharNo{get; set; }
    private int lastUpdateCharaNo{get;set;}

    [SerializeField]
    [Range(0.001f, 0.3f)]
    private float intervalCharacterDisp;

    private bool isInterValMode;
    public bool isCompleteDispText 
    { 
        // True once Time.time is strictly past the start time plus the reveal time. ShowAllChar
        // makes it true from the next frame; in instant mode both values keep their default of 0,
        // so it is true at once.
        get { return Time.time > timeElapsed + timeShowDisp;}
    }

    private bool IsInterValMode
    {
        get { return TextDispMode == GameTextData.TextDispMode.interval; }
    }

    public bool isActiveTextWindow { get; private set; }

    public bool isConverSation { get; private set; }
    
    void Awake()
    {
        // Keeps only the registered singleton; any extra component removes itself.
        if (this != Singleton<Character>.Instance)
        {
            Destroy(this);
            return;
        }
    }

     void Start()
    {
        if (Singleton<BtnManager>.Instance != null)
        {
            btnManager = Singleton<BtnManager>.Instance;
        }
        if (Singleton<ItemManager>.Instance != null)
        {
            itemManager = Singleton<ItemManager>.Instance;
        }
        if (Singleton<GameManager>.Instance != null)
        {
            gameManager = Singleton<GameManager>.Instance;
        }

        // The mode is read once here, so changing textDispMode later has no effect.
        isInterValMode = IsInterValMode;    
        // Takes the label's existing text as the first line before the window is hidden.
        SetText(WordsText.text);
        words.SetActive(false);
    }

    /// <summary>
    /// There is no Update here; the text advances only when something calls this.
    /// </summary>
    public  void ClassPerUpdate()
    {
        if(isInterValMode)
        {
            TextUpdate();
        }
    }

    private void TextUpdate()
    {
       
        // The share of reveal time passed, from 0 to 1, scales the character count. For example,
        // 20 characters at 0.05 s each take 1 s, so after 0.5 s 10 characters show. A zero
        // duration shows every character.
        nowDispCharNo =(int)((timeShowDisp > 0 ? Mathf.Clamp01((Time.time - timeElapsed) / timeShowDisp) : 1) * charLength);
        
        // The label is rewritten only when the count changes.
        if (nowDispCharNo != lastUpdateCharaNo)
        {
            WordsText.text = charaSerif.Substring(0,nowDispCharNo);
            lastUpdateCharaNo = nowDispCharNo;
        }
    }

    public void ShowAllChar()
    {
        // With a reveal time of 0, TextUpdate's ratio becomes 1 and every character shows.
        timeShowDisp = 0.0f;
    }
    
    public void SetText(string _text)
    {
        if(isInterValMode)
        {
            // In interval mode null or empty text keeps the previous text, timing and length.
            bool IsEmpty = _text == null | _text == string.Empty;

            if (IsEmpty) return;

            charaSerif = _text;
            charLength = charaSerif.Length;

            InitTextTimeAndCount();
        }
        else
        {
            wordsText.text = _text;
        }

    }

    private void InitTextTimeAndCount()
    {
        // The reveal time grows with length: 40 characters at 0.05 s each give 2 s.
        timeShowDisp = charLength * intervalCharacterDisp;
        timeElapsed = Time.time;

        // Resets the last count so the next change in the count rewrites the label.
        lastUpdateCharaNo = 0;
    }

    public void ShowChara()
    {
        if (!charaImage.ActiveSelf())
        {
            charaImage.SetActive(true);
        }
    }

    /// <summary>
    /// Marks a text window as open, hides BtnManager's buttons and shows the close-text button; an
    /// empty argument, the default, keeps the current text.
    /// </summary>
    public void EnableUpSerif(string _text = "")
    {
        isActiveTextWindow = true;

        if (!words.activeSelf)
        {
            words.SetActive(true);
        }
        btnManager.DisableBtns();
        btnManager.wordsClose.SetActive(true);
        btnManager.wordsCollider.VailCollider();

        if(_text == string.Empty)
        {
            return;
        }

        SetText(_text);
    }

    public void ShowTextWindow()
    {
        // Opens the window only when a zoom, a conversation or a text window needs it; it never
        // hides it.
        if(btnManager.gimmicUpFlg || btnManager.gimmicItemUpFlg ||isConverSation || isActiveTextWindow)
        {
            words.SetActive(true);
        }
    }

    public void HideTextWindow()
    {
        if(words.activeSelf)
        {
            words.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the close button for the advance button and locks the item box; DisabledAdbanceBtn
    /// reverses both.
    /// </summary>
    public void EnabledAdbanceBtn()
    {
        btnManager.wordsClose.SetActive(false);
        btnManager.wordsAdbance.SetActive(true);

        itemManager.EnableItemBoxProtect();
    }

    public void DisabledAdbanceBtn()
    {
        btnManager.wordsClose.SetActive(true);
        btnManager.wordsAdbance.SetActive(false);

        itemManager.DisableItemBoxProtect();
    }

    /// <summary>
    /// Ending a conversation restores at most one button and then returns, checking btn[4] for an
    /// item zoom before btn[2] for a gimmick zoom. With no zoom open it shows both arrows, except
    /// on stage 1. Without a conversation it closes a plain text window instead.
    /// </summary>
    public void DisableSerif()
    {
        if (isConverSation)
        {
            isConverSation = false;
            words.SetActive(false);

            btnManager.wordsClose.SetActive(false);
            itemManager.DisableItemBoxProtect();

            if (btnManager.btn[4].ActiveSelf() == false && btnManager.gimmicItemUpFlg)
            {
                btnManager.btn[4].SetActive(true);
                return;
            }
            if (btnManager.btn[2].ActiveSelf() == false && btnManager.gimmicUpFlg)
            {
                btnManager.btn[2].SetActive(true);
                return;
            }
            if (btnManager.nowStage == 1) return;
            if (btnManager.btn[0].ActiveSelf() == false)
            {
                btnManager.btn[0].SetActive(true);
            }

            if (btnManager.btn[1].ActiveSelf() == false)
            {
                btnManager.btn[1].SetActive(true);
            }
        }
        else if (isActiveTextWindow)//GimmickUpやテキスト読んだ時
            DisableUpSerif();
    }

    /// <summary>
    /// Acts only while the window is visible; the item zoom's button takes priority over the
    /// gimmick zoom's.
    /// </summary>
    public void DisableUpSerif()
    {
        if (words.activeSelf)
        {
            words.SetActive(false);
            isActiveTextWindow = false;
            btnManager.wordsCollider.InVailCollider();


            if (btnManager.btn[3].ActiveSelf() == false && btnManager.gimmicItemUpFlg)
            {
                btnManager.btn[3].SetActive(true);
            }
            else if (btnManager.btn[2].ActiveSelf() == false && btnManager.gimmicUpFlg)
            {
                btnManager.btn[2].SetActive(true);
            }
        }
    }
}
