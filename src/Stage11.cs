/*
 * Runs a stage where food placed in a dish brings a cat. Cat food makes candy appear and chicken
 * makes a protection item appear; taking either one sends the cat away so the dish can be used
 * again. TouchAction routes each tapped object by exact name to a raise, take or use step, and
 * per-item flags stop repeated pickups. The cat-food pack can be flipped, and isTurn and isSetFilm
 * choose which line it shows. A ten-key lock with a text input makes the box tappable, and taking
 * the memo clears the stage.
 */
using UnityEngine;
using System.Collections;

public class Stage11 : GameManager
{
    [SerializeField]
    private SpriteRenderer[] catFoodPack;

    [SerializeField]
    private SpriteRenderer bgCatFood;

    [SerializeField]
    private SpriteRenderer bgCatFoodChikin;

    [SerializeField]
    private SpriteRenderer bgCat;

    [SerializeField]
    private SpriteRenderer bgCandy;

    [SerializeField]
    private SpriteRenderer bgChikin;

    [SerializeField]
    private SpriteRenderer candy;

    [SerializeField]
    private SpriteRenderer protection;

    [SerializeField]
    private SpriteRenderer bgTenkey;

    [SerializeField]
    private SpriteRenderer bgBox;

    [SerializeField]
    private SpriteRenderer bgFilm;

    private bool isGetFilm;

    private bool isSetFilm;

    private bool isGetCatChikin;

    private bool isGetCatFood;

    /// <summary>
    /// True while the pack shows its back. st11CatFoodSerif reads it to pick the line.
    /// </summary>
    private bool isTurn = false;

    /// <summary>
    /// プロテクトゲットしたか？
    /// </summary>
    protected bool isGetProtection;

    private bool isGetCandy;

    /// <summary>
    /// True from the start of the cat animation until the candy or the protection item is taken.
    /// While it is set, the dish only shows a message.
    /// </summary>
    private bool isShowCat;

    private string usedItemName;

    protected override void StagePerStart()
    {
        converSation = SetStartSerif;
        StartCoroutine("LateSetSerif");
        // Passes 10 as the input's character limit and moves the input 30 along Y.
        uiManager.SetLimitCharacter(10);
        MyAction.Y_Move(uiManager.PlayerInput, 30);

        // Collection 3 is recorded when the protection item is taken, so on a later play the
        // chicken backdrop is hidden from the start.
        if (isGetCollection(3))
        {
            bgChikin.SetActive(false);
        }
    }

    private IEnumerator LateSetSerif()
    {
        yield return new WaitForSeconds(0.2f);
        if (converSation != null)
        {
            converSation();
        }
    }




    /// <summary>
    /// 画面内タッチ時の処理
    /// </summary>
    protected override void TouchAction(Transform _hit)
    {
        // Names are matched exactly, so a renamed scene object stops responding without any error.
        if (_hit.name == "st11_film_ss_1ssitem")
        {
            UpFilm();
        }
        else if (_hit.name == "Itemst11_film")
        {
            GetFilm();
        }
        else if (_hit.name == "Itemst11_karikari")
        {
            GetCatFood();
        }
        else if (_hit.name == "st11_memo_ssitem")
        {
            UpMemo();
        }
        else if (_hit.name == "Itemst11_memo")
        {
            GetMemo();
        }
        else if (_hit.name == "st11_catfood")
        {
            TapCatFoodAction();
        }
        else if (_hit.name == "st11_catfood_back")
        {
            TurnFrontCatFood();
        }
        else if (_hit.name == "SetFilm")
        {
            SetFilm(_hit);
        }
        else if (_hit.name == "st11_cat_dish")
        {
            SetCatFood();
        }
        else if (_hit.name == "Gimmic_UpTenkey")
        {
            uiManager.EnableUIInput();
        }
        else if (_hit.name == "st11_chikinssitem")
        {
            UpChikin();
        }
        else if (_hit.name == "Candyssitem")
        {
            // Two pack chains run side by side. Candyssitem raises the candy pack, st6_candy2
            // opens it and Itemst6_ball_notCol takes the candy. st6_candyssitem, st6_candy and
            // Itemst6_ball do the same for the protection item.
            UpCandyPack();
        }
        else if (_hit.name == "st6_candy2")
        {
            OpenCandyPack();
        }
        else if (_hit.name == "Itemst6_ball_notCol")
        {
            GetCandy();
        }
        else if (_hit.name == "Itemst11_chikin")
        {
            GetChikin();
        }
        else if (_hit.name == "st6_candyssitem")
        {
            UpProtectionPack();
        }
        else if (_hit.name == "st6_candy")
        {
            OpenProtectionPack();
        }
        else if (_hit.name == "Itemst6_ball")
        {
            GetProtection();
        }
    }

    /// <summary>
    /// 2D入力処理
    /// </summary>
    /// <param name="_hit">Hit.</param>
    protected override void TouchAction2D(Transform _hit)
    {
        if (_hit.name == "BtnClose")
        {
            uiManager.DisableInput();
        }
    }

    /// <summary>
    /// テンキーの入力判定を確認する
    /// </summary>
    protected override void AnswerCheckForTenkey()
    {
        StartCoroutine(MyEffect.PushEffect(tnkeyOkBtn, 0.1f));

        // On a match, MatchTenkey is looked up by name and runs 0.15 seconds later. A miss starts
        // the base mismatch coroutine at once.
        if (isTextAnswerMatch())
        {
            Invoke("MatchTenkey", 0.15f);
        }
        else
        {
            StartCoroutine(UnMatcTenkey());
        }
    }

    /// <summary>
    /// 正解時処理
    /// </summary>
    protected override void MatchTenkey()
    {
        base.MatchTenkey();

        // The tenkey backdrop and the text input stop taking taps, and the box starts taking them.
        bgTenkey.InVailCollider();
        bgBox.VailCollider();
        uiManager.PlayerInput.InVailCollider();
        character.SetText(LoadCommomSerif(1));
    }

    private void UpFilm()
    {
        btnManager.GimmicItemAction("st11_film",GameTextData.SoundSwitch.ON);
    }

    private void GetFilm()
    {
        // Each take method has its own flag, so a second tap on the same item object does nothing.
        // The item numbers passed to ItemGet are 1 for film, 0 for cat food, 5 for chicken, 4 for
        // protection, 2 for candy and 3 for memo.
        if (isGetFilm)
        {
            return;
        }

        itemManager.ItemGet(1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        bgFilm.SetActive(false);
        isGetFilm = true;
    }

    private void SetFilm(Transform _hit)
    {
        if (isSetFilm)
        {
            return;
        }

        if (itemManager.UseItemCheck("st11_film", false))
        {
            itemManager.UseItemViewDisable("st11_film");
            character.SetText(LoadStageSerif(5));
            _hit.Show();
            isSetFilm = true;
        }
    }

    private void UpChikin()
    {
        btnManager.GimmicItemAction("st11_chikin", GameTextData.SoundSwitch.ON);
    }

    private void GetChikin()
    {
        if (isGetCatChikin)
        {
            return;
        }

        itemManager.ItemGet(5, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        isGetCatChikin = true;
    }

    private void UpCatFood()
    {
        btnManager.GimmicItemAction("st11_karikari", GameTextData.SoundSwitch.ON);
    }

    private void GetCatFood()
    {
        if (isGetCatFood)
        {
            return;
        }

        itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        isGetCatFood = true;
    }

    private void TapCatFoodAction()
    {
        // Before the cat food is taken, tapping the pack raises it as an item. After that, tapping
        // flips the pack to its back, and tapping the back flips it to the front.
        if (isGetCatFood)
        {
            TurnBackCatFood();
        }
        else
        {
            UpCatFood();
        }
    }

    private void TurnFrontCatFood()
    {
        catFoodPack[0].SetActive(true);
        catFoodPack[1].SetActive(false);

        // A line still being revealed is shown in full before the new line replaces it.
        if (!character.isCompleteDispText)
        {
            character.ShowAllChar();
        }

        character.SetText(LoadStageSerif(0));

        isTurn = false;
    }

    private void TurnBackCatFood()
    {
        catFoodPack[0].SetActive(false);
        catFoodPack[1].SetActive(true);

        if (!character.isCompleteDispText)
        {
            character.ShowAllChar();
        }

        if (isSetFilm)
        {
            character.SetText(LoadStageSerif(5));
        }
        else
        {
            character.SetText(LoadStageSerif(2));
        }

        isTurn = true;
    }

    private void UpProtectionPack()
    {
        btnManager.GimmicAction("UpProtectionPack", GameTextData.SoundSwitch.ON);
    }

    private void OpenProtectionPack()
    {
        btnManager.GimmicItemAction("st6_ball",GameTextData.SoundSwitch.ON);
    }

    private void GetProtection()
    {
        if (isGetProtection)
        {
            return;
        }

        itemManager.ItemGet(4, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        MemoryGetCollection(3);
        itemManager.UseItemViewDisable("st6_ball");
        btnManager.ResetGimmicUp();
        bgCandy.InVisible();
        // Sending the cat away clears isShowCat so the dish accepts food again. GetCandy does the
        // same.
        bgCat.animation.Play("st11CatAway");
        isShowCat = false;
        isGetProtection = true;
    }

    private void UpCandyPack()
    {
        btnManager.GimmicAction("UpCandyPack", GameTextData.SoundSwitch.ON);
    }

    private void OpenCandyPack()
    {
        btnManager.GimmicItemAction("st6_ball_notCol", GameTextData.SoundSwitch.ON);
    }

    private void GetCandy()
    {
        if (isGetCandy)
        {
            return;
        }

        // The candy is taken with the sound OFF, unlike the other pickups.
        itemManager.ItemGet(2, GameTextData.SoundSwitch.OFF, ItemManager.ScreenUp.On);
        itemManager.UseItemViewDisable("st6_candy2");
        btnManager.ResetGimmicUp();
        bgCandy.InVisible();
        bgCat.animation.Play("st11CatAway");
        isShowCat = false;
        isGetCandy = true;
    }

    private void UpMemo()
    {
        btnManager.GimmicItemAction("st11_memo", GameTextData.SoundSwitch.ON);
    }

    private void GetMemo()
    {
        itemManager.ItemGet(3, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        StageClear();
    }

    private void SetCatFood()
    {
        if(isShowCat)
        {
            character.EnableUpSerif("猫が何か持ってきているわ。");
            return;
        }

        // Cat food is checked before chicken. Each branch fades in its own bowl, calls
        // PlayCatAnime by name after 1 second, and enables the item the cat will bring.
        if (itemManager.UseItemCheck("st11_karikari", false))
        {
            itemManager.UseItemViewDisable("st11_karikari");
            // Input stays blocked until FadeOutCatFood, once the cat has come.
            btnManager.EnableDefence();
            StartCoroutine(MyEffect.AlphaFade(bgCatFood, 0.5f));
            Invoke("PlayCatAnime", 1);
            EnableItem();
        }
        else if (itemManager.UseItemCheck("st11_chikin", false))
        {
            itemManager.UseItemViewDisable("st11_chikin");
            btnManager.EnableDefence();
            StartCoroutine(MyEffect.AlphaFade(bgCatFoodChikin, 0.5f));
            Invoke("PlayCatAnime", 1);
            EnableItem();
        }
    }

    private void EnableItem()
    {
        // Cat food enables the candy and chicken enables the protection item. Any other name
        // enables nothing.
        string usedName = itemManager.usedItemName;
        switch (usedName)
        {
            case "st11_karikari":
                candy.SetActive(true);
                break;

            case "st11_chikin":
                protection.SetActive(true);
                break;
        }
    }

    private void PlayCatAnime()
    {
        bgCat.animation.Play("st11catAnime");
        isShowCat = true;
        // Timeline after food is placed: the bowl fades in over 0.5 seconds, the cat appears at 1
        // second, and at 3.8 seconds the bowl fades out and input is unblocked.
        Invoke("FadeOutCatFood", 2.8f);
    }

    private void FadeOutCatFood()
    {
        // The used-item name is read again here, so it decides which bowl fades. If it names
        // neither food, no bowl fades, but input is still unblocked.
        usedItemName = itemManager.usedItemName;
        switch (usedItemName)
        {
            case "st11_karikari":
                StartCoroutine(MyEffect.AlphaFade(bgCatFood, 0.5f, 0));
                break;

            case "st11_chikin":
                StartCoroutine(MyEffect.AlphaFade(bgCatFoodChikin, 0.5f, 0));
                break;
        }
        btnManager.DisableDefece();
    }

    protected override void SetStartSerif()
    {
        string text = LoadStageConversation(0, serifCount);
        character.SetText(text);

        if (serifCount == 0)
        {
            setModeForGimmic = OnUpSerif.OFF;
            character.EnableUpSerif(string.Empty);
            character.EnabledAdbanceBtn();
        }
        else if (serifCount == GetSerifLength(0))
        {
            setModeForGimmic = OnUpSerif.On;
            character.DisabledAdbanceBtn();
            serifCount = 0;
            converSation = null;
        }

        serifCount++;
    }

    protected override void st11CatFoodSerif()
    {
        if (isSetFilm && isTurn)
        {
            character.SetText(LoadStageSerif(5));
        }
        else if (isTurn)
        {
            character.SetText(LoadStageSerif(2));
        }
        else if (!isTurn)
        {
            character.SetText(LoadStageSerif(0));
        }
    }

    protected override void CatSerif()
    {
        character.SetText(LoadCommomSerif(18));
    }
}
