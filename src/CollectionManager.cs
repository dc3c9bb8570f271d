/*
 * Shows a collection screen. On start, each of five items whose PlayerPrefs key "Collection0" to
 * "Collection4" holds "true" is whitened and gets VailCollider. Each item's press handler passes
 * one fixed serif entry to FadeInText, which shows textBase and fades textArea in. The close
 * handler reverses this, and the home button fades fadesprite in and then loads the Title scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectionManager : MonoBehaviour {
	[SerializeField]
	private UISprite fadesprite;
	//コレクションで切り替えるSprite配列
	[SerializeField]
	private UI2DSprite[] collection;
	//発言ベース
	[SerializeField]
	private UIPanel textBase;
	//発言を出すSprite
	[SerializeField]
	private UISprite textArea;
	[SerializeField]
	private UILabel text;
	[SerializeField]
	private UI2DSprite btnClose;
	//発言
	[SerializeField, Multiline]
	private List<string> serif = new List<string>();

	void Start () {
		string st = string.Empty;

		// The bound of 5 means collection must hold at least five sprites, or indexing throws.
		for (int i = 0; i < 5; i++) {
			//入手済みのものは白くする
			st = PlayerPrefs.GetString("Collection"+i, string.Empty);
			// Only the exact string "true" counts; a missing key returns string.Empty and leaves
			// the item unchanged.
			if (st == "true") {
				collection[i].White();
				collection[i].VailCollider();
			}
		}
	}

	//クリックして開いた場合の発言
	public void OnPressPicture() {
		int id = 0;

		// The handlers use fixed ids 0 to 4, so serif needs at least five entries.
		StartCoroutine(FadeInText(serif[id]));
	}

	public void  OnpressBook() {
		int id = 1;

		StartCoroutine(FadeInText(serif[id]));
	}

	public void  OnpressPen() {
		int id = 2;

		StartCoroutine(FadeInText(serif[id]));
	}

	public void  OnpressMonsterBook() {
		int id = 3;

		StartCoroutine(FadeInText(serif[id]));
	}

	public void  OnpressKey() {
		int id = 4;

		StartCoroutine(FadeInText(serif[id]));
	}
	//発言ベースを閉じる
	public void  OnPressBtnClose() {
		StartCoroutine("FadeOutText");
	}
	//発言を開く
	private IEnumerator FadeInText(string _text) {
		//もし非表示であったら
		if (!textBase.ActiveSelf()) {
			//表示状態に変更する
			textBase.SetActive(true);
		}
		text.text = _text;
		//フェードインしきるまで待つ
		yield return StartCoroutine(MyEffect.AlphaFade(textArea,0.5f, 255f));
		// The close button's collider is enabled only after the fade-in has finished.
		btnClose.VailCollider();
	}
	//発言を閉じる
	private IEnumerator FadeOutText() {
		// The collider is switched off before fading, so it stays off until the fade-in runs
		// again.
		btnClose.InVailCollider();
		yield return StartCoroutine(MyEffect.AlphaFade(textArea,0.5f, 0f));
		if (textBase.ActiveSelf()) {
			textBase.SetActive(false);
		}
	}
	//Titleへ戻る
	//フェードアウトしてから
	public void OnPressHomeBtn() {
		fadesprite.SetActive(true);
		StartCoroutine(MyEffect.AlphaFade(fadesprite, 0.5f, 255f, () => {
			Application.LoadLevel("Title");
		}));
	}
}
