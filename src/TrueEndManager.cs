/*
 * Runs the true-ending scene. Start records the true end in PlayerPrefs, fades the cover out and
 * shows the advance button. Each press then steps through the fonts text sprites. At the last
 * text, the button and text fade out, the cover fades in and the result scene loads. count starts
 * at 0, so fonts[0] must be visible when the scene opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrueEndManager : MonoBehaviour
{
    [SerializeField]
    private UISprite fadeSprite;

    [SerializeField]
    private UI2DSprite adbanceBtn;

    [SerializeField]
    private UI2DSprite[] fonts;

    private int count;

    // Use this for initialization
    void Start ()
    {
        PlayerPrefs.SetString("isTrueEnd", "true");
        
        //　BGM変更
        AudioController.PlayMusic ("OP_ED");
        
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
    }

    public void AdbanceText(){
        // The end is reached at the last index, so count never goes past the end of fonts.
        if(count == (fonts.Length - 1)) {
            StartCoroutine("GotoResult");
        }else{
            count++;
            AudioController.Play("UIボタン系");

            StartCoroutine("Fadetext");
        }
    }

    IEnumerator Fadetext(){
        // フェードイン
        adbanceBtn.Invaild();
        // count was just raised, so the previous text hides while the new one fades in; the button
        // stays disabled until the fade completes.
        fonts[count - 1].InVisible();
        yield return StartCoroutine(MyEffect.AlphaFade(fonts[count], 0.8f, 255.0f));
        adbanceBtn.Vaild();
    }

    // リザルトに移行
    IEnumerator GotoResult(){
        // フェードインとボタンを無効に
        adbanceBtn.InVailCollider();
        // The collider was turned off first, so no further press can start GotoResult again while
        // these fades run.
        StartCoroutine(MyEffect.AlphaFade(adbanceBtn, 1.0f, 0));
        yield return StartCoroutine(MyEffect.AlphaFade(fonts[count], 1.0f, 0));

        // フェードアウト、リザルト
        yield return StartCoroutine(MyEffect.AlphaFade(fadeSprite, 0.8f, 255.0f, 
                () => {
                    AudioController.PlayMusic ("タイトル・ハッピーエンドリザルト");
                    Application.LoadLevel("Result");
                }
            ));
    }
}
