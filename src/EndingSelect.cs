/*
 * Fades fadeSprite away on start, and reads the "isBadEnd" and "isTrueEnd" PlayerPrefs. Calls
 * Invaild on endingBtn[0] for an unseen bad ending and on endingBtn[1] for an unseen true ending.
 * Each Goto method plays a sound and calls ChangeScene, which fades fadeSprite to 255 and loads
 * the named scene when the fade finishes.
 */
using UnityEngine;
using System.Collections;

public class EndingSelect : MonoBehaviour {
	[SerializeField]
	private UI2DSprite fadeSprite;
	[SerializeField]
	private UI2DSprite[] fonts;
	[SerializeField]
	private UI2DSprite[] endingBtn;

	//end flag: if have clear game in set
	private bool isBadEnd { get; set; }
	private bool isTrueEnd { get; set; }
	void Start () {
		if (!fadeSprite.ActiveSelf ()) {
			fadeSprite.SetActive (true);
		}
		StartCoroutine (MyEffect.AlphaFade (fadeSprite, 0.8f, 0f));
		//ゲームクリアのフラグがあるかを判定
		isBadEnd = PlayerPrefs.GetString ("isBadEnd", string.Empty) == "true";
		// A missing key yields string.Empty, so the flag is false.
		isTrueEnd = PlayerPrefs.GetString ("isTrueEnd", string.Empty) == "true";
		//エンディングを見たことがなかったら
		//スプライトを変更する
		if( !isBadEnd ){
			endingBtn[0].Invaild ();
		}
		if (!isTrueEnd) {
			endingBtn[1].Invaild();
		}
	}

	//end can change
	private bool isChanging { get; set; }
	/****************************************/
	//Change Scene and Change Fade 
	private void ChangeScene(string _name) {
		// isChanging is never reset here, so after the first call later presses only play their
		// sound.
		if (isChanging) {
			return;
		}
		isChanging = true;
		//fadeoutUI check
		if (!fadeSprite.ActiveSelf () ) {
			fadeSprite.SetActive (true);
		}
		//光らせて
		StartCoroutine (MyEffect.AlphaFade (fadeSprite, 0.8f, 255f, () => {
			//終わったら
			Application.LoadLevel(_name);
		}));
	}
	/****************************************/
	public void GotoBadEnding() {
		AudioController.Play("セレクトのステージ選択");
		ChangeScene ("BadEnd");
	}
	public void GotoTrueEnding() {
		AudioController.Play("セレクトのステージ選択");
		ChangeScene ("TrueEnd");
	}
	public void GotoTitle () {
		AudioController.Play ("UIボタン系");
		ChangeScene ("Title");
	}

	public void OnPressFont() {
		StartCoroutine("FontChange");
	}

	private bool isChangeFont {
		get;
		set;
	}

	private IEnumerator FontChange() {
		// isChangeFont stays true, so the swap from fonts[0] to fonts[1] happens once; the second
		// fade waits for the first.
		if (isChangeFont) { yield break ;}
		isChangeFont = true;
		yield return StartCoroutine(MyEffect.AlphaFade(fonts[0], 0.8f, 0f));
		yield return StartCoroutine(MyEffect.AlphaFade(fonts[1], 0.8f, 255f));
	}
}
