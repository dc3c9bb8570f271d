/*
 * Fades the result screen on start through MyEffect.AlphaFade, activating the fade sprite first.
 * The review button saves "ReviewFin" in PlayerPrefs and opens the URL stored under "reviewurl".
 * The select button fades again; the fade's callback then stops the music and loads StageSelect.
 */
using UnityEngine;

public class ResultManager : MonoBehaviour {

    [SerializeField]
    UISprite fadesprite;

	// Use this for initialization
	void Start () {
        if (!fadesprite.ActiveSelf())
        {
            fadesprite.SetActive(true);
        }
        
        StartCoroutine(MyEffect.AlphaFade(fadesprite, 0.8f, 0.0f));
	}
	
    public void OnPressBtnReview()
    {
        AudioController.Play("UIボタン系");
        PlayerPrefs.SetString("ReviewFin" , "Fin");
        string url = PlayerPrefs.GetString("reviewurl");
        Application.OpenURL(url);
    }

    public void OnpressSelectBtn()
    {
        fadesprite.SetActive(true);
        StartCoroutine(MyEffect.AlphaFade(fadesprite, 0.5f, 255.0f,
            () => {
                AudioController.StopMusic();
                Application.LoadLevel("StageSelect");
            }
        ));
    }
}
