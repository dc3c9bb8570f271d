/*
 * Central UI controller for stage and menu scenes. Awake activates every object in inActivs. In
 * scenes whose name starts with "st", Start schedules LoadDefaultStage and HintOff.
 * LoadDefaultStage caches the other singletons and the stage number, sets the stage number sprites
 * and fades the cover out. The public methods handle the memo and announcement panels, the hint
 * view and its ad, the joint panel's next and retry buttons, and scene changes. Scene changes
 * share the Screenchenge flag, so only one load starts. Tap handlers route by object name.
 */
using UnityEngine;
using System.Collections;

public class UIManager : Singleton<UIManager> {
    [SerializeField]
    private GameObject[] inActivs;

    [SerializeField]
    private AdWebViewMenu hintObj;

    [SerializeField]
    private GameObject hint;

    [SerializeField]
    private UISprite jointStageNo;

    [SerializeField]
    private UISprite menuStageNo;

    [SerializeField]
    private UISprite memo = null;

    [SerializeField]
    private UILabel memoText;

    [SerializeField]
    private UI2DSprite memoShowBtn;

    /// <summary>
    /// Full-screen cover that fades out at stage start and in before scene loads; SelectSecene
    /// loads directly when it is null.
    /// </summary>
    public UISprite fadeAnime;

    [SerializeField]
    private UI2DSprite[] clearBtns;

    private GameObject closeBigBannerBtn;

    [SerializeField]
    private UISprite locationName;

    [SerializeField]
    private GameObject uiInput = null;

    [SerializeField]
    private UIInput playerInput = null;

    [SerializeField]
    private UI2DSprite[] menuBottomBtns;

    [SerializeField]
    private UISprite announsArrow1;

    [SerializeField]
    private tk2dSprite mapShowBtn;

    [SerializeField]
    private UISprite[] announsUI;

    [SerializeField]
    private UIPanel announs;

    [SerializeField]
    private UILabel announsText;

    public GameObject[] InActivs {
        get { return inActivs; }
    }

    /// <summary>
    /// Copied from GameManager in LoadDefaultStage; it stays 0 until then.
    /// </summary>
    private int NowStage { get; set; }

    /// <summary>
    /// Set when a scene change starts and never cleared in this class, so any later change request
    /// is ignored.
    /// </summary>
    private bool Screenchenge { get; set; }
    
    /// <summary>
    /// These four are filled only by LoadDefaultStage, so methods that use them assume a stage
    /// scene where it has already run.
    /// </summary>
    private GameManager GameManager { get; set; }

    private BtnManager BtnManager { get; set; }

    private Character Character { get; set; }

    private StageManager StageManager { get; set; }
	
    public UI2DSprite MemoShowBtn {
        get {
            return memoShowBtn;
        }
    }

    public UI2DSprite[] ClearBtns {
        get {
            return clearBtns;
        }
    }
    
    public UIInput PlayerInput {
        get {
            return playerInput;
        }
    }

    public UISprite AnnounsArrow1 {
        get {
            return announsArrow1;
        }
    }

    // Use this for initialization
    void Awake () {
        Avtivation();
    }

    private void Avtivation(){
        for(int i = 0; i < inActivs.Length; i++){
            // Null entries are skipped, and objects already active are left alone.
            if(inActivs[i] != null && !inActivs[i].activeSelf){
                inActivs[i].SetActive(true);
            }
        }
    }

    // Use this for initialization
    private void Start() {
        var now = MyAction.GetSceneName();
        if (now.Substring(0, 2) == "st") {
            // Invoke defers these by 0.1 s and 0.15 s, so they run after every object's Start in
            // the loaded scene, and the hint is hidden just after the stage is set up.
            Invoke("LoadDefaultStage", 0.1f);
            Invoke("HintOff", 0.15f);
        }
    }

    private void HintOff(){
        hint.SetActive(false);
    }

    private void LoadDefaultStage(){
        Character = Singleton<Character>.Instance;
        BtnManager = Singleton<BtnManager>.Instance;
        StageManager = Singleton<StageManager>.Instance;
        GameManager = Singleton<GameManager>.Instance;
        NowStage = GameManager.NowStage;
        SetStageNo();
        StartCoroutine("DisableJoint");
    }

    private string CreateName(int _no, int _order){
        // Example: _no 3 and _order 2 give "StNo3_2".
        return "StNo" + _no + "_" + _order;
    }

    // メモボタンをONにするかどうか
    private void SwitchGetMemoShowBtn() {
        // メモが必要なステージ
        int[] memo = new int[7] { 2, 4, 6, 8, 10, 12, 14 };
        
        // pass becomes true when NowStage is one of the even stages 2 to 14; for example, stage 6
        // enables the memo button and stage 7 disables it.
        bool pass = false;
        for (int i = 0; i < memo.Length; i++) {
            if (memo[i] == NowStage) {
                pass = true;
            }
        }

        if (pass) {
            memoShowBtn.Vaild();
        } else {
            memoShowBtn.Invaild();
        }
    }

    // コライダーのないフェードを開始
    private IEnumerator DisableJoint(){
        // After a 0.2 s wait the cover fades out. When the fade is done, BtnManager's input guard
        // is lowered and the cover's collider is disabled so taps reach the stage.
        yield return new WaitForSeconds(0.2f);

        StartCoroutine(MyEffect.AlphaFade(fadeAnime, 1.5f, 0.0f, 
         () => {
             BtnManager.DisableDefece();
             fadeAnime.InVailCollider();
         }
        ));
    }

    // コライダーのないフェードを開始
    public void StartFadeEffect(UISprite _sprite, float _time = 1.0f) {
        // The sprite is activated so the fade can be seen. Its colliders go off only after it has
        // faded out, so it blocks input while still visible.
        if (!_sprite.gameObject.activeSelf) {
            _sprite.gameObject.SetActive(true);
        }
        
        StartCoroutine(
            MyEffect.AlphaFade(_sprite, _time, 0.0f,
                () => {
                    if (_sprite.collider != null) {
                        _sprite.collider.enabled = false;
                    }

                    if (_sprite.collider2D != null) {
                        _sprite.collider2D.enabled = false;
                    }
                }
            )
        );
    }

    // コライダーのないフェードを終了
    public void EndFadeEffect(UISprite _sprite, float _time = 1.0f) {
        if (!_sprite.gameObject.activeSelf) {
            _sprite.gameObject.SetActive(true);
        }

        // Colliders are turned on before the fade starts, so the sprite blocks input straight
        // away, unlike StartFadeEffect, which drops them only at the end.
        if (_sprite.collider != null) {
            _sprite.collider.enabled = true;
        }

        if (_sprite.collider2D != null) {
            _sprite.collider2D.enabled = true;
        }

        StartCoroutine(
            MyEffect.AlphaFade(_sprite, _time, 255.0f)
        );
    }

    // ブロックを消したらクリアボタンを無効に
    public void DisableClearBtn() {
        // Hides every clear button, then saves through StageManager, which also shows the joint
        // panel on stages other than 15.
        for (int i = 0; i < clearBtns.Length; i++) {
            clearBtns[i].SetActive(false);
        }
        StageManager.Save();
    }

    // 左上に現在のステージを表示。
    private void SetStageNo(){
        // Both sprite names carry the stage number, so each stage needs its own menu and joint
        // number sprite.
        menuStageNo.spriteName = PublicMethod.StringBuild("menu_n_" + NowStage);
        jointStageNo.spriteName = PublicMethod.StringBuild("joint_n_" + NowStage);
    }

    // メモの表示
    public bool isShowMemo { get; private set; }
    public void ShowMemoText() {
        AdManager.Instance.IconHide();
        memo.SetActive(true);
        // defenceCollier is enabled while the memo is shown and disabled again by HideMemoText;
        // isShowMemo tracks which state is current.
        BtnManager.defenceCollier.VailCollider();
        AdManager.Instance.IconHide();
        isShowMemo = true;
    }

    public void HideMemoText() {
        AdManager.Instance.IconShow();
        memo.SetActive(false);
        BtnManager.defenceCollier.InVailCollider();
        AdManager.Instance.IconShow();
        isShowMemo = false;
    }

    // アナウンスの表示
    public IEnumerator FadeInAnnounsUI()
    {
        // The input guard goes up while the panel fades in; after 0.8 s only uIDefenceCollider's
        // collider is disabled again.
        BtnManager.EnableDefence();
        if(!announs.ActiveSelf())
            announs.SetActive(true);

        // Everything is hidden first so each fade starts from nothing; announsUI needs at least
        // two elements, and element 0 fades only to 150 rather than 255.
        announsText.InVisible();

        for(int i = 0; i < announsUI.Length; i++)
        {
            announsUI[i].InVisible();
        }
        StartCoroutine(MyEffect.AlphaFade(announsUI[0], 0.6f, 150));
        StartCoroutine(MyEffect.AlphaFade(announsUI[1], 0.6f, 255));
        StartCoroutine(MyEffect.AlphaFade(announsText, 0.6f, 255));

        yield return new WaitForSeconds(0.8f);

        BtnManager.uIDefenceCollider.InVailCollider();
    }

    public IEnumerator CloseAnnouns()
    {
         // Lowers the input guard before fading out; the panel is deactivated only after the
         // awaited text fade has finished.
         BtnManager.DisableDefece();
         for(int i = 0; i < announsUI.Length; i++)
         {
             // Each element's fade calls back to show the icon ad, so it runs once per element.
             StartCoroutine(MyEffect.AlphaFade(announsUI[i], 0.3f, 0,
              () => {
                  AdManager.Instance.IconShow();
              }
             ));
         }
         yield return StartCoroutine(MyEffect.AlphaFade(announsText, 0.6f, 0));
         announs.SetActive(false);
    }

    public void EnableUIInput(){
        if (!uiInput.activeSelf) {
            uiInput.SetActive(true);
        }
    }

    public void DisableInput(){
        if (uiInput.activeSelf) {
            uiInput.SetActive(false);
        }
    }

    public void SetLimitCharacter(int _limitNo){
        // Sets how many characters the player's input field accepts.
        playerInput.characterLimit = _limitNo;
    }

    public void UIAction(Transform _hit){
        var name = _hit.name;
        // Handles taps on 3D colliders by name: the hint close button hides the hint, and
        // MapShowBtn opens the memo through ShowMemoText.
        if(name == "BtnHintClose") {
             HintView(false);
        }else if (_hit.name == "MapShowBtn"){
            ShowMemoText();
        }
    }


    public void UIAction2D(Transform _hit2D){
        var name = _hit2D.name;
        // Branch order matters. In the stage select scene, any name containing "St" loads the
        // matching lower-case scene; for example, "St4" loads "st4". That check runs before the
        // generic "st" prefix check.
        if (name == "BtnHome" || name == "btn_home") {
             SelectSecene("Title");
        } else if(_hit2D.name.Contains("St") && MyAction.GetSceneName() == "StageSelect") {
            SelectSecene(_hit2D.name.Replace("St", "st"));
        }else if (name == "BtnHint") {
             HintView(true);
        } else if(name == "BtnHintClose") {
             HintView(false);
        } else if (name.Substring(0, 2) == "st") {
            SelectSecene(name);
        }
    }

    public void OnShowMemo(){
        AudioController.Play("UIボタン系");
        BtnManager.defenceCollier.VailCollider();
        if(Singleton<AdManager>.Instance != null){
            AdManager.Instance.IconHide();
        }
        // Activated before fading in, whereas OnHideMemo deactivates it only once its fade-out
        // ends.
        if(!memo.ActiveSelf())
            memo.SetActive(true);
        StartCoroutine(MyEffect.AlphaFade(memo, 0.3f, 255));
    }

    public void OnHideMemo(){
        AudioController.Play("UIボタン系");
        if(Singleton<AdManager>.Instance != null){
            AdManager.Instance.IconShow();
        }
        StartCoroutine(MyEffect.AlphaFade(memo, 0.3f, 0, () => {
            if(memo.ActiveSelf())
                memo.SetActive(false);
        }));
        // The guard collider is dropped at once, without waiting for the memo's fade-out.
        BtnManager.defenceCollier.InVailCollider();
    }

    private void EnableMenuBtns(){
        for(int i = 0; i < menuBottomBtns.Length; i++){
            menuBottomBtns[i].SetActive(true);
        }
    }

    private void DisableMenuBtns(){
        for(int i = 0; i < menuBottomBtns.Length; i++){
            menuBottomBtns[i].SetActive(false);
        }
    }

    public void SetLocationName(){
        int i = BtnManager.StateNo;
        // The sprite number is StateNo + 1; for example, state 3 gives "ui_roomname_4".
        locationName.spriteName = "ui_roomname_" + (i + 1);
    }

    public void ShowJoint() {
        GameObject Joint = inActivs[1];
        Joint.SetActive(true);
        AudioController.Play("ジョイント表示の時");
    }

    public void Next_Secene() {
        GameObject Joint = inActivs[1];
        // 次のステージへはジョイント表示中のみ
        if (!Joint.activeSelf) {
            return;
        }

        // The cover is set to opaque black and shown before the Screenchenge check, so it appears
        // even when a change is already under way.
        fadeAnime.SetActive(true);
        fadeAnime.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);

        if (Screenchenge) {
            return;
        }
        AudioController.Play("UIボタン系");

        // Set before loading so a second press cannot load the scene twice.
        Screenchenge = true;
        // The next level is the build index + 1.
        if (Joint.activeSelf) {
            Joint.SetActive(false);
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        if (Singleton<AdManager>.Instance != null) {
            AdManager.Instance.RectangleHide(string.Empty);
            GameManager.HideGameAd();
        }
    }

    public void Retry_Secene() {
        GameObject Joint = inActivs[1];

        fadeAnime.SetActive(true);
        fadeAnime.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        if (Screenchenge) {
            return;
        }
        AudioController.Play("UIボタン系");
        if (Joint != null && Joint.activeSelf) {
            Joint.SetActive(false);
        }
        Screenchenge = true;
        // Reloads the current build index, which restarts the stage; it uses the same Screenchenge
        // guard as Next_Secene.
        Application.LoadLevel(Application.loadedLevel);
        if (Singleton<AdManager>.Instance != null) {
            AdManager.Instance.RectangleHide(string.Empty);
            GameManager.HideGameAd();
        }
    }

    public void GoToHome() {
        AudioController.Play("UIボタン系");
        SelectSecene("Title");
        if (Singleton<AdManager>.Instance != null) {
            AdManager.Instance.RectangleHide(string.Empty);
            GameManager.HideGameAd();
        }
    }

    public void GoToSelect() {
        AudioController.Play("UIボタン系");
        SelectSecene("StageSelect");
        if (Singleton<AdManager>.Instance != null) {
            AdManager.Instance.RectangleHide(string.Empty);
            GameManager.HideGameAd();
        }
    }

    public void SelectSecene(string SeceneName) {
        // Every scene change here shares this flag, so the first request wins and later ones
        // return without effect.
        if (Screenchenge) {
            return;
        }
        Screenchenge = true;

        // With a cover, the scene loads when the fade to 255 ends; without one, it loads
        // immediately.
        if(fadeAnime != null){
            StartCoroutine(MyEffect.AlphaFade(fadeAnime, 0.8f, 255.0f,
                () => {
                    Application.LoadLevel(SeceneName);   
                }
            ));
        }else if(fadeAnime == null){
            Application.LoadLevel(SeceneName);
        }
    }

    // ーーーーーーーーヒントーーーーーーーーーー
    public bool isViewHint { get; private set; }

    public void ShowHint() {
        HintView(true);
    }

    public void HideHint() { 
        HintView(false);
    }

    /// <summary>
    /// Showing the hint also shows the ad banner, makes hintObj visible and hides the bottom menu
    /// buttons, and hiding does the reverse; isViewHint mirrors the argument.
    /// </summary>
    private void HintView(bool IconView) {
        if (IconView) {
            if (!hint.activeSelf) {
                hint.SetActive(true);
            }
            
            AdManager.Instance.BannerShow("レクタングル");
            hintObj.SetVisibilityOn();
            DisableMenuBtns();
            isViewHint = IconView;
        } else {
            AdManager.Instance.BannerHide("レクタングル");
            hintObj.SetVisibilityOff();
            EnableMenuBtns();
            isViewHint = IconView;

            if (hint.activeSelf) {
                hint.SetActive(false);
            }
        }
    }

    // ーーーーーーーーバグ報告ーーーーーーーーーー
    public void OnReport(){
        AudioController.Play("UIボタン系");

        var mail = "support@mail.example";
        var title = PublicMethod.StringBuild("脱出多注文店", "：不具合報告");
        // The title is escaped for use in a URL before the version text is appended, then used as
        // the subject of a mailto link that the platform opens.
        title = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(title), "ver", "101");
        var url = PublicMethod.StringBuild("mailto:", mail, "?subject=", title);
        Application.OpenURL(url);
    }

    public void OnReview(){
        AudioController.Play("UIボタン系");

        // The review flag is stored before the link opens; the URL is read from PlayerPrefs, so it
        // must have been saved earlier under "reviewurl".
        PlayerPrefs.SetString("ReviewFin", "Fin");
        string reviewURL = PlayerPrefs.GetString("reviewurl");
        Application.OpenURL(reviewURL);
    }
}
