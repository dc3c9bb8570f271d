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

    private bool isTurn = false;

    /// <summary>
    /// プロテクトゲットしたか？
    /// </summary>
    protected bool isGetProtection;

    private bool isGetCandy;

    private bool isShowCat;

    private string usedItemName;

    protected override void StagePerStart()
    {
        // Limits typed input to 10 characters and moves the input field 30 units on Y.
        this.converSation = this.SetStartSerif;
        this.StartCoroutine("LateSetSerif");
        this.uiManager.SetLimitCharacter(10);
        MyAction.Y_Move(this.uiManager.PlayerInput, 30);

        // Collection 3 is saved by GetProtection; if it is already held the chicken background is
        // hidden when the stage starts.
        if (this.isGetCollection(3))
        {
            MyExtention.SetActive(this.bgChikin, false);
        }
    }

    private IEnumerator LateSetSerif()
    {
        yield return new WaitForSeconds(0.2f);
        if (this.converSation != null)
        {
            this.converSation();
        }
    }




    /// <summary>
    /// 画面内タッチ時の処理
    /// </summary>
    protected override void TouchAction(Transform _hit)
    {
        // Each item is usually two taps: the "ssitem" object raises a close-up, and the "Item"
        // object in it grants the item.
        if (_hit.name == "st11_film_ss_1ssitem")
        {
            this.UpFilm();
        }
        else if (_hit.name == "Itemst11_film")
        {
            this.GetFilm();
        }
        else if (_hit.name == "Itemst11_karikari")
        {
            this.GetCatFood();
        }
        else if (_hit.name == "st11_memo_ssitem")
        {
            this.UpMemo();
        }
        else if (_hit.name == "Itemst11_memo")
        {
            this.GetMemo();
        }
        else if (_hit.name == "st11_catfood")
        {
            this.TapCatFoodAction();
        }
        else if (_hit.name == "st11_catfood_back")
        {
            this.TurnFrontCatFood();
        }
        else if (_hit.name == "SetFilm")
        {
            this.SetFilm(_hit);
        }
        else if (_hit.name == "st11_cat_dish")
        {
            this.SetCatFood();
        }
        else if (_hit.name == "Gimmic_UpTenkey")
        {
            this.uiManager.EnableUIInput();
        }
        else if (_hit.name == "st11_chikinssitem")
        {
            this.UpChikin();
        }
        else if (_hit.name == "Candyssitem")
        {
            this.UpCandyPack();
        }
        else if (_hit.name == "st6_candy2")
        {
            this.OpenCandyPack();
        }
        else if (_hit.name == "Itemst6_ball_notCol")
        {
            this.GetCandy();
        }
        else if (_hit.name == "Itemst11_chikin")
        {
            this.GetChikin();
        }
        else if (_hit.name == "st6_candyssitem")
        {
            this.UpProtectionPack();
        }
        else if (_hit.name == "st6_candy")
        {
            this.OpenProtectionPack();
        }
        else if (_hit.name == "Itemst6_ball")
        {
            this.GetProtection();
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
            this.uiManager.DisableInput();
        }
    }

    /// <summary>
    /// テンキーの入力判定を確認する
    /// </summary>
    protected override void AnswerCheckForTenkey()
    {
        // The match path is delayed 0.15 seconds so the press effect can play first.
        this.StartCoroutine(MyEffect.PushEffect(this.tnkeyOkBtn, 0.1f));

        if (this.isTextAnswerMatch())
        {
            this.Invoke("MatchTenkey", 0.15f);
        }
        else
        {
            this.StartCoroutine(this.UnMatcTenkey());
        }
    }

    /// <summary>
    /// 正解時処理
    /// </summary>
    protected override void MatchTenkey()
    {
        base.MatchTenkey();

        // The correct code moves input from the tenkey background to the box and disables the
        // typed input field.
        MyExtention.InVailCollider(this.bgTenkey);
        MyExtention.VailCollider(this.bgBox);
        MyExtention.InVailCollider(this.uiManager.PlayerInput);
        this.character.SetText(this.LoadCommomSerif(1));
    }

    private void UpFilm()
    {
        this.btnManager.GimmicItemAction("st11_film",GameTextData.SoundSwitch.ON);
    }

    private void GetFilm()
    {
        // Each Get method checks a flag so a second tap cannot grant the same item twice.
        if (this.isGetFilm)
        {
            return;
        }

        this.itemManager.ItemGet(1, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        MyExtention.SetActive(this.bgFilm, false);
        this.isGetFilm = true;
    }

    private void SetFilm(Transform _hit)
    {
        if (this.isSetFilm)
        {
            return;
        }

        // The film sticks only if it is the item currently selected; the flag then keeps it from
        // being set twice.
        if (this.itemManager.UseItemCheck("st11_film", false))
        {
            this.itemManager.UseItemViewDisable("st11_film");
            this.character.SetText(this.LoadStageSerif(5));
            MyExtention.Show(_hit);
            this.isSetFilm = true;
        }
    }

    private void UpChikin()
    {
        this.btnManager.GimmicItemAction("st11_chikin", GameTextData.SoundSwitch.ON);
    }

    private void GetChikin()
    {
        if (this.isGetCatChikin)
        {
            return;
        }

        this.itemManager.ItemGet(5, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        this.isGetCatChikin = true;
    }

    private void UpCatFood()
    {
        this.btnManager.GimmicItemAction("st11_karikari", GameTextData.SoundSwitch.ON);
    }

    private void GetCatFood()
    {
        if (this.isGetCatFood)
        {
            return;
        }

        this.itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        this.isGetCatFood = true;
    }

    private void TapCatFoodAction()
    {
        // Before the food is taken, tapping the pack raises it so it can be taken; after that, the
        // tap turns it to its back.
        if (this.isGetCatFood)
        {
            this.TurnBackCatFood();
        }
        else
        {
            this.UpCatFood();
        }
    }

    private void TurnFrontCatFood()
    {
        MyExtention.SetActive(this.catFoodPack[0], true);
        MyExtention.SetActive(this.catFoodPack[1], false);

        // Any text still typing is finished before the new line is set.
        if (!this.character.isCompleteDispText)
        {
            this.character.ShowAllChar();
        }

        this.character.SetText(this.LoadStageSerif(0));

        // isTurn records which side is shown so st11CatFoodSerif picks the matching line.
        this.isTurn = false;
    }

    private void TurnBackCatFood()
    {
        MyExtention.SetActive(this.catFoodPack[0], false);
        MyExtention.SetActive(this.catFoodPack[1], true);

        if (!this.character.isCompleteDispText)
        {
            this.character.ShowAllChar();
        }

        if (this.isSetFilm)
        {
            this.character.SetText(this.LoadStageSerif(5));
        }
        else
        {
            this.character.SetText(this.LoadStageSerif(2));
        }

        this.isTurn = true;
    }

    private void UpProtectionPack()
    {
        this.btnManager.GimmicAction("UpProtectionPack", GameTextData.SoundSwitch.ON);
    }

    private void OpenProtectionPack()
    {
        this.btnManager.GimmicItemAction("st6_ball",GameTextData.SoundSwitch.ON);
    }

    private void GetProtection()
    {
        if (this.isGetProtection)
        {
            return;
        }

        // Marking collection 3 here is what hides the chicken background on later runs of this
        // stage.
        this.itemManager.ItemGet(4, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        this.MemoryGetCollection(3);
        this.itemManager.UseItemViewDisable("st6_ball");
        this.btnManager.ResetGimmicUp();
        MyExtention.InVisible(this.bgCandy);
        // Both rewards send the cat away and clear isShowCat so the dish accepts food again.
        this.bgCat.animation.Play("st11CatAway");
        this.isShowCat = false;
        this.isGetProtection = true;
    }

    private void UpCandyPack()
    {
        this.btnManager.GimmicAction("UpCandyPack", GameTextData.SoundSwitch.ON);
    }

    private void OpenCandyPack()
    {
        this.btnManager.GimmicItemAction("st6_ball_notCol", GameTextData.SoundSwitch.ON);
    }

    private void GetCandy()
    {
        if (this.isGetCandy)
        {
            return;
        }

        // Only this item is granted with its sound switched off.
        this.itemManager.ItemGet(2, GameTextData.SoundSwitch.OFF, ItemManager.ScreenUp.On);
        this.itemManager.UseItemViewDisable("st6_candy2");
        this.btnManager.ResetGimmicUp();
        MyExtention.InVisible(this.bgCandy);
        this.bgCat.animation.Play("st11CatAway");
        this.isShowCat = false;
        this.isGetCandy = true;
    }

    private void UpMemo()
    {
        this.btnManager.GimmicItemAction("st11_memo", GameTextData.SoundSwitch.ON);
    }

    private void GetMemo()
    {
        this.itemManager.ItemGet(3, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        this.StageClear();
    }

    private void SetCatFood()
    {
        // While the cat is out with a reward the dish refuses more food.
        if(this.isShowCat)
        {
            this.character.EnableUpSerif("猫が何か持ってきているわ。");
            return;
        }

        // Dry food is checked before chicken, so if both pass only dry food is used; each selects
        // a different reward.
        if (this.itemManager.UseItemCheck("st11_karikari", false))
        {
            this.itemManager.UseItemViewDisable("st11_karikari");
            // Input stays blocked until FadeOutCatFood, once the cat has come.
            this.btnManager.EnableDefence();
            this.StartCoroutine(MyEffect.AlphaFade(this.bgCatFood, 0.5f));
            // The cat animation starts 1 second after the dish fade begins, then the food fades
            // out 2.8 seconds after that.
            this.Invoke("PlayCatAnime", 1);
            this.EnableItem();
        }
        else if (this.itemManager.UseItemCheck("st11_chikin", false))
        {
            this.itemManager.UseItemViewDisable("st11_chikin");
            this.btnManager.EnableDefence();
            this.StartCoroutine(MyEffect.AlphaFade(this.bgCatFoodChikin, 0.5f));
            this.Invoke("PlayCatAnime", 1);
            this.EnableItem();
        }
    }

    private void EnableItem()
    {
        // The reward is chosen from the item manager's last used item name, so it depends on the
        // UseItemCheck call just made.
        string usedName = this.itemManager.usedItemName;
        switch (usedName)
        {
            case "st11_karikari":
                MyExtention.SetActive(this.candy, true);
                break;

            case "st11_chikin":
                MyExtention.SetActive(this.protection, true);
                break;
        }
    }

    private void PlayCatAnime()
    {
        this.bgCat.animation.Play("st11catAnime");
        this.isShowCat = true;
        this.Invoke("FadeOutCatFood", 2.8f);
    }

    private void FadeOutCatFood()
    {
        // The name is read again 3.8 seconds after feeding and chooses which food sprite fades
        // out.
        this.usedItemName = this.itemManager.usedItemName;
        switch (this.usedItemName)
        {
            case "st11_karikari":
                this.StartCoroutine(MyEffect.AlphaFade(this.bgCatFood, 0.5f, 0));
                break;

            case "st11_chikin":
                this.StartCoroutine(MyEffect.AlphaFade(this.bgCatFoodChikin, 0.5f, 0));
                break;
        }
        this.btnManager.DisableDefece();
    }

    protected override void SetStartSerif()
    {
        string text = this.LoadStageConversation(0, this.serifCount);
        this.character.SetText(text);

        if (this.serifCount == 0)
        {
            this.setModeForGimmic = OnUpSerif.OFF;
            this.character.EnableUpSerif(string.Empty);
            this.character.EnabledAdbanceBtn();
        }
        else if (this.serifCount == this.GetSerifLength(0))
        {
            this.setModeForGimmic = OnUpSerif.On;
            this.character.DisabledAdbanceBtn();
            this.serifCount = 0;
            this.converSation = null;
        }

        this.serifCount++;
    }

    protected override void st11CatFoodSerif()
    {
        // Film set and back shown gives line 5, back only gives line 2, front gives line 0.
        if (this.isSetFilm && this.isTurn)
        {
            this.character.SetText(this.LoadStageSerif(5));
        }
        else if (this.isTurn)
        {
            this.character.SetText(this.LoadStageSerif(2));
        }
        else if (!this.isTurn)
        {
            this.character.SetText(this.LoadStageSerif(0));
        }
    }

    protected override void CatSerif()
    {
        this.character.SetText(this.LoadCommomSerif(18));
    }
}
