/*
 * Plays the ending scene. The white cover fades out, then each tap on the advance button fades in
 * the next ending text sprite, and the castle town background fades in on the first tap. The fifth
 * tap hides the button and starts FadeInAllClear. That coroutine fades the text out, fades in the
 * result background and buttons, and then enables their colliders. isAllClear is set at the start
 * of that coroutine, so any later tap does nothing. The home button fades the cover back in and
 * loads the title scene.
 */
using UnityEngine;
using System.Collections;

public class Ending : MonoBehaviour
{
    [SerializeField]
    private UISprite fadeSprite;

    [SerializeField]
    private UI2DSprite[] resultBtns; // タイトルに戻るボタン

    [SerializeField]
    private UI2DSprite resultBg;

    [SerializeField]
    private UISprite edText;

    [SerializeField]
    private UISprite adbanceBtn;

    [SerializeField]
    private tk2dSprite bgCastleTown;

    /// <summary>
    /// Number of advance taps so far; it picks which text sprite is shown and when the result
    /// appears.
    /// </summary>
    private int tapCount;

    private bool isAllClear;

    void Awake(){
        // Activated in Awake so the cover is already up before Start begins fading it.
        if (!fadeSprite.ActiveSelf()) {
            fadeSprite.SetActive(true);
        }
    }

    // Use this for initialization
    void Start ()
    {
        //　BGM変更
        AudioController.PlayMusic ("ED_ループ");

        // Reset to opaque white so the scene always opens from white, whatever colour the cover
        // had.
        fadeSprite.color = Color.white;
        AdManager.Instance.BannerHide();

        StartCoroutine (MyEffect.AlphaFade(fadeSprite, 1.5f, 0,
            () =>
            {
                // Taps are enabled only once the opening fade has finished, and the cover's
                // collider is turned off so it stops catching taps.
                adbanceBtn.VailCollider();
                fadeSprite.InVailCollider();
            }
            ));
    }

    void FadeText(){
        // The button is disabled during the fade and re-enabled in its callback so fades cannot
        // stack; edText is hidden first so each new line fades in from nothing.
        adbanceBtn.Invaild();
        edText.InVisible();
        StartCoroutine(
            MyEffect.AlphaFade(edText, 1.2f, 255, 
                () => {
                    adbanceBtn.Vaild();
                }
            )
        );
    }

    public void AdbanceText(){
        if(isAllClear) {
            return;
        }
        
        AudioController.Play("UIボタン系");

        tapCount++;
        // The fifth tap ends the text, skipping both FadeText and the sprite change below.
        if(tapCount == 5){
            adbanceBtn.SetActive(false);
            StartCoroutine("FadeInAllClear");
            return;
        }else if(tapCount == 1){
            // Only on the first tap does the background fade in, alongside the new text.
            FadeInCastleTown();
        }
        FadeText();
        // Example: tapCount 2 gives "ed_st_25_0" + 3, that is "ed_st_25_03". The name is swapped
        // right after FadeText hid the text, so the new line is the one that fades in.
        edText.spriteName = "ed_st_25_0" + (tapCount + 1);
    }

    void FadeInCastleTown(){
        StartCoroutine(MyEffect.AlphaFade(bgCastleTown, 0.6f, 255));
    }

    void FadeOutSerif(){
        StartCoroutine(MyEffect.AlphaFade(edText, 0.3f, 0));
    }

    IEnumerator FadeInAllClear(){
        // Set before the first yield, so taps that arrive during the sequence are ignored at once.
        isAllClear = true;
        yield return StartCoroutine(
            MyEffect.AlphaFade(edText, 0.3f, 0, 
                () => {
                  
                }
            )
        );
        yield return StartCoroutine(MyEffect.AlphaFade(resultBg, 0.8f, 255.0f));

        // These button fades run together and are not awaited; colliders are enabled only after
        // the following one-second wait.
        for(int i = 0; i < resultBtns.Length; i++){
            StartCoroutine(MyEffect.AlphaFade(resultBtns[i], 0.8f, 255.0f));
        }

        yield return new WaitForSeconds(1.0f);

        for(int i = 0; i < resultBtns.Length; i++){
            resultBtns[i].VailCollider();
        }
    }

    IEnumerator EnableReview() {
        yield return new WaitForSeconds(1.5f);
        yield return new WaitForSeconds(4.0f);
    }

    public void OnPressHomeBtn(){
        // The cover is reactivated before fading back in, and the title scene loads in the fade's
        // callback.
        fadeSprite.SetActive(true);
        StartCoroutine(MyEffect.AlphaFade(fadeSprite, 0.5f, 255.0f, 
            () => {
                Application.LoadLevel("Title");
            }
            ));
    }
}
