/*
 * Drives the title screen: it fades in, optionally shows the ActPackage panel, and records the
 * review flag. The ending button is enabled only after an ending has been played. The start,
 * select and ending buttons all go through one guarded fade-out before a scene is loaded.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour
{
	[SerializeField] ActPackage actPackage;
	//フェードイメージ
	[SerializeField] UISprite fadesprite;
	//広告ボタン
	[SerializeField] UI2DSprite moreAppBtn;
	//コレクションボタン
	[SerializeField] UI2DSprite collectionBtn;
	//ライト
	[SerializeField] Light roomLight;
	//ボタン
	[SerializeField] UI2DSprite btnEnding;
	//キャラクター
	[SerializeField] UI2DSprite character;
	//次のシーンを設定
	[SerializeField] LoadSceneName loadSceneName;

	enum LoadSceneName
	{
		OP,
		/// <summary>
		/// OnPressStartBtn uses the member names as scene names, so they must match scenes; "st1"
		/// also satisfies MyAction.isInStage.
		/// </summary>
		st1
	}

	private bool isEndingPlay { get; set; }

	void Awake()
	{
		ActTransmission.DataTransmission.SetHash();
	}

	void Start()
	{
		if (!fadesprite.ActiveSelf()) { fadesprite.SetActive(true); }

		StartCoroutine(MyEffect.AlphaFade(fadesprite, 0.8f, 0f, () =>
		{
			fadesprite.InVailCollider();

			if (actPackage.EnableDisplay())
			{
				actPackage.Display();
			}

		}));

		//レビュー記録
		PlayerPrefs.SetString("AnswerReview", "ReviewOK");

		//エンディングボタンON/OFF処理
		isEndingPlay = PlayerPrefs.GetString("isEndingPlay", string.Empty) == "true";

		//音楽
		AudioController.PlayMusic("タイトル・ハッピーエンドリザルト");

		if(Singleton<AdManager>.Instance != null)
			Singleton<AdManager>.Instance.BannerHide(string.Empty);

		// isEndingPlay is true only for the exact string "true" under that key; any other or
		// missing value leaves the ending button locked and drawn at half alpha.
		SwitchEndingBtn();

	}

	void SwitchEndingBtn()
	{
		if(isEndingPlay)
		{
			btnEnding.Vaild();
		}
		else
		{
			btnEnding.Invaild();
			btnEnding.color = new Color(1f, 1f, 1f, 0.5f);
		}
	}

	void StartCharacterAnime()
	{
		character.animation.Play("TitleCharacterScale");
	}

	void LightUp()
	{
		roomLight.intensity = 2.5f;
	}

	public void OnActPackageClose()
	{
		AudioController.Play("アイテム選択オフ");
		actPackage.Close();
	}

	bool isChanging { get; set; }

	void ChangeScene(string _name)
	{
		// isChanging lets only the first button press start a fade; music stops and the scene
		// loads only when the 0.8 s fade to opaque completes.
		if (isChanging) { return; }
		isChanging = true;

		if (!fadesprite.ActiveSelf()) { fadesprite.SetActive(true); }
		StartCoroutine(MyEffect.AlphaFade(fadesprite, 0.8f, 255f, () =>
		{
			AudioController.StopMusic();
			Application.LoadLevel(_name);
		}));
	}

	public void OnPressStartBtn()
	{
		AudioController.Play("UIボタン系");
		ChangeScene(loadSceneName.ToString());
	}

	public void OnpressSelectBtn()
	{
		AudioController.Play("UIボタン系");
		ChangeScene("StageSelect");
	}

	public void OnPressEndingBtn()
	{
		AudioController.Play("UIボタン系");
		ChangeScene("Ending");
	}

}
