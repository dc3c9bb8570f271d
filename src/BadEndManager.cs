/*
 * Runs the bad-ending scene. Start fades the cover sprite out, shows the advance button and
 * records the bad end in PlayerPrefs. Each press of the button hides the current text sprite and
 * fades in the next one from fonts. At the last text, the picture fades in, the cover fades back
 * in and the result scene loads. count starts at 0, so fonts[0] must already be visible when the
 * scene opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BadEndManager : MonoBehaviour
{
    [SerializeField]
    private UISprite fadeSprite;

    [SerializeField]
    private UISprite[] eye;
        
    [SerializeField]
    private UI2DSprite btnFrame;

    [SerializeField]
    private UI2DSprite adbanceBtn;

    [SerializeField]
    private UI2DSprite[] btns;

    [SerializeField]
    private UI2DSprite[] fonts;

    [SerializeField]
    private UI2DSprite badPicture;

    [SerializeField]
    private UI2DSprite catEye;

    /// <summary>
    /// Index of the text sprite in fonts now on screen; only AdbanceText raises it, and never past
    /// fonts.Length - 1.
    /// </summary>
    private int count;

    // Use this for initialization
    void Start ()
    {
        // The cover is activated before it is faded out, and the advance button is shown only in
        // the fade's callback, once the fade has ended.
        if (!fadeSprite.ActiveSelf()) {
            fadeSprite.SetActive(true);
        }

        StartCoroutine(
            MyEffect.AlphaFade(fadeSprite, 0.8f, 0.0f,
                () => {
                    adbanceBtn.SetActive(true);
                }
            )
        );
        AudioController.PlayMusic ("OP_ED");

        // PlayerPrefs has no bool type, so the flag is stored as the string "true" and must be
        // read back as a string.
        PlayerPrefs.SetString("isBadEnd", "true");
    }

    public void AdbanceText(){
        // Checked before the increment, so the cat eye fades in on the press that finds count at
        // 3, alongside that press's own step.
        if(count == 3){
            StartCoroutine(MyEffect.AlphaFade(catEye, 0.8f, 255.0f));
        }

        // At the last index the press ends the sequence instead of advancing, which keeps count,
        // and so fonts[count], within range.
        if(count == (fonts.Length - 1)){
            StartCoroutine("FadePicture");
        }else{
            count++;
            AudioController.Play("UIボタン系");
            StartCoroutine("Fadetext");
        }
    }

     IEnumerator Fadetext(){
        // フェードイン
        adbanceBtn.Invaild();
        // count was just raised, so count - 1 is the previous text; it hides at once while the new
        // one fades in, and the button stays disabled until that fade completes so presses cannot
        // overlap.
        fonts[count - 1].InVisible();
        yield return StartCoroutine(MyEffect.AlphaFade(fonts[count], 0.8f, 255.0f));
        adbanceBtn.Vaild();
    }

    // 画像フェードイン
    IEnumerator FadePicture(){
        adbanceBtn.Invaild();
        // The last text's fade is not awaited, so it runs at the same time as the picture fade.
        StartCoroutine(MyEffect.AlphaFade(fonts[count], 0.3f, 0.0f));
        yield return StartCoroutine(MyEffect.AlphaFade(badPicture, 0.8f, 255.0f));

        yield return new WaitForSeconds(2.0f);
        
        // フェードアウト、リザルト
        yield return StartCoroutine(MyEffect.AlphaFade(fadeSprite, 0.8f, 255.0f, 
                () => {
                    AudioController.PlayMusic ("バッドエンドのリザルト");
                    Application.LoadLevel("Result");
                }
            ));
    }

    // リザルト表示
    IEnumerator ShowResult(){
        yield return StartCoroutine(MyEffect.AlphaFade(btnFrame, 0.8f, 255.0f));

        for(int i = 0; i < btns.Length; i++){
            // Colliders are enabled only after the frame's fade has been awaited.
            btns[i].VailCollider();
        }
    }

    public void OnPressBtnHome(){
        for(int i = 0; i < btns.Length; i++){
            // Colliders go off first, so a second press cannot start another fade and title load
            // while this one runs.
            btns[i].InVailCollider();
        }

        AudioController.Play("UIボタン系");
        StartCoroutine(MyEffect.AlphaFade(btnFrame, 1.5f, 0, 
            () => {
                Application.LoadLevel("Title");
            }
            ));
    }
}
