/*
 * Runs the opening sequence, starting with a fade-in from a full-screen sprite. Each tap on the
 * advance button fades the current caption out and the next in, and later taps swap the picture,
 * bring in an effect image and finally fade out to the "Title" scene. A PlayerPrefs "isOpning"
 * flag, set after the first full pass, makes the skip button appear on later visits.
 */
using UnityEngine;
using System.Collections;

public class Opening : MonoBehaviour
{
	[SerializeField] UISprite fadeSprite;
	//広告回収ボタン
	[SerializeField] UI2DSprite adbanceBtn;
	//***　背景文字イメージ3まで　
	[SerializeField] UI2DSprite[] fonts;
	//PictureImage
	[SerializeField] UI2DSprite[] pictures;
	//エフェクトイメージ
	[SerializeField] UI2DSprite effectSprite;
	[SerializeField] UI2DSprite skipBtn;
	//ボタン押す回数
	int tapCount;

	//チェンジ用
	bool screenChanged;

	private bool isOpning { get; set; }

	void Awake()
	{
		if (!fadeSprite.ActiveSelf())
		{
			fadeSprite.SetActive(true);
		}
		isOpning = PlayerPrefs.GetString("isOpning", string.Empty) == "true";
	}

	void Start()
	{
		AudioController.PlayMusic("OP_ED");

		if (!fadeSprite.ActiveSelf())
		{
			fadeSprite.SetActive(true);
		}
		StartCoroutine(MyEffect.AlphaFade(fadeSprite, 1f, 0f, () =>
		{

			if (isOpning) { skipBtn.SetActive(true); }
			//ColliderOff
			fadeSprite.InVailCollider();
		}));
	}

	//広告回収ボタン
	public void AdbanceOpeningText()
	{
		AudioController.Play("UIボタン系");

		// tapCount drives the sequence: 2 also swaps pictures, 4 also fades in the effect image,
		// and 6 leaves for Title. Every other count, 4 included, runs Fadetext, which indexes
		// fonts[tapCount], so fonts needs at least six entries.
		tapCount++;

		//回数４だったら
		if (tapCount == 4)
		{
			//エフェクト入れる
			StartCoroutine("FadeEffectSprite");
		}

		//回数6だったら
		if (tapCount == 6)
		{
			//次のシーンに
			GoToTitle();
			adbanceBtn.Invaild();

		}
		else
		{
			//２の時イメージ切り替え
			if (tapCount == 2)
			{
				StartCoroutine("ChangePicture");
			}
			StartCoroutine("Fadetext");
		}
	}

	//切り替え
	IEnumerator Fadetext()
	{
		adbanceBtn.Invaild();

		// The incoming caption is made invisible before the outgoing one fades, so tap 1 fades
		// fonts[0] out over 0.3 s and then fonts[1] in over 0.5 s, with the button disabled
		// throughout.
		fonts[tapCount].InVisible();

		yield return StartCoroutine(MyEffect.AlphaFade(fonts[tapCount - 1], 0.3f, 0f));
		yield return StartCoroutine(MyEffect.AlphaFade(fonts[tapCount], 0.5f, 255f));

		adbanceBtn.Vaild();
	}

	IEnumerator ChangePicture()
	{
		yield return StartCoroutine(MyEffect.AlphaFade(pictures[0], 0.2f, 0f));
		yield return StartCoroutine(MyEffect.AlphaFade(pictures[1], 0.5f, 255f));
	}

	IEnumerator FadeEffectSprite()
	{
		yield return StartCoroutine(MyEffect.AlphaFade(pictures[1], 0.2f, 0f));
		yield return StartCoroutine(MyEffect.AlphaFade(effectSprite, 0.5f, 255f));
	}
	//次のシーンに行こう
	public void GoToTitle()
	{
		// Only the first call starts the fade-out; later calls return at once.
		if (screenChanged) { return; }
		screenChanged = true;
		fadeSprite.VailCollider();
		StartCoroutine(MyEffect.AlphaFade(fadeSprite, 1.5f, 255f, () =>
		{
			//初回次の画面に行ったら"true"で記録
			if (!isOpning)
			{
				// The flag is written only when the 1.5 s fade completes, just before Title is
				// loaded.
				PlayerPrefs.SetString("isOpning", "true");
			}

			//次のシーンに
			Application.LoadLevel("Title");
		}));
	}

}
