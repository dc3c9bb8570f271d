/*
 * Runs one puzzle stage with a vase that clears the stage when taken, a ten-key lock, and a book
 * whose page turns are recorded as a three-step direction code. Each turn strips the tapped side's
 * name down to a direction, animates the pages, and stores the direction in playerAnswer at
 * pageCount. The third turn compares the whole array with the serialized answer. A match fades in
 * the hint page and sets isShowHint, after which turns are ignored and opening the book shows the
 * hint. A miss flashes a message and clears the entry, and closing the book also clears it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Stage10 : GameManager
{
    [SerializeField]
    private SpriteRenderer hitnPage;

    [SerializeField]
    private SpriteRenderer[] directCharacter;

    [SerializeField]
    private SpriteRenderer[] pageCharacter;

    [SerializeField]
    private SpriteRenderer bgTenkey;

    [SerializeField]
    private SpriteRenderer bgFloorBox;

    /// <summary>
    /// Holds one direction per turn. SequenceEqual also compares lengths, so the serialized answer
    /// only matches if it has exactly three entries.
    /// </summary>
    private readonly string[] playerAnswer = new string[3];

    private int pageCount;

    [SerializeField]
    private string[] answer;

    /// <summary>
    /// This is set when the code is solved and is not cleared in this class. It switches OpenBook,
    /// CloseBook and TurnPage to their hint behaviour.
    /// </summary>
    private bool isShowHint;

    protected override void StagePerStart()
    {
        converSation = SetStartSerif;
        // The coroutine is started by name, so renaming LateSetSerif means changing this string.
        // It calls the conversation delegate once, 0.2 seconds later, unless the delegate was
        // cleared in the meantime.
        StartCoroutine("LateSetSerif");
    }

    private IEnumerator LateSetSerif()
    {
        yield return new WaitForSeconds(0.2f);
        if (converSation != null)
        {
            converSation();
        }
    }

    protected override void TouchAction(Transform _hit)
    {
        // Tapping the vase raises it as a gimmick item. Tapping the raised item object then takes
        // item 0 and clears the stage.
        if (_hit.name == "st10_vase_ssitem")
        {
            UpVase();
        }
        else if (_hit.name == "Itemst10_vase")
        {
            GetVase();
        }
    }

    protected override void TouchAction2D(Transform _hit)
    {
    }

    private void UpVase()
    {
        btnManager.GimmicItemAction("st10_vase", GameTextData.SoundSwitch.ON);
    }

    private void GetVase()
    {
        itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        StageClear();
    }

    /// <summary>
    /// Tenkeies the up button action.
    /// </summary>
    /// <param name="_no">_no.</param>
    protected override void UpTenkeyNumber(int _no)
    {
        base.UpTenkeyNumber(_no);

        StartCoroutine(MyEffect.PushEffect(tenkeyUpBtn[_no], 0.1f));
    }

    /// <summary>
    /// Matches the tenkey action.
    /// </summary>
    protected override void MatchTenkey()
    {
        base.MatchTenkey();

        // Once the ten-key is solved, its backdrop stops taking taps and the floor box starts
        // taking them.
        bgTenkey.InVailCollider();
        bgFloorBox.VailCollider();
        character.SetText(LoadCommomSerif(1));
        Invoke("TenkeyInvail", 0.2f);
    }

    private void TenkeyInvail()
    {
        base.TenkeyInVail();
    }

    /// <summary>
    /// Opens the book.
    /// </summary>
    /// <param name="_hit">_hit.</param>
    protected override void OpenBook(Transform _hit)
    {
        base.OpenBook(_hit);

        // When the code is solved the book shows the hint page. Otherwise it shows every direction
        // mark, which CloseBook hides again.
        if (isShowHint)
        {
            character.SetText(LoadStageSerif(2));
            hitnPage.SetActive(true);
        }
        else
        {
            character.SetText(LoadStageSerif(0));
            for (int i = 0; i < directCharacter.Length; i++)
            {
                directCharacter[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Closes the book.
    /// </summary>
    public override void CloseBook()
    {
        base.CloseBook();

        for (int i = 0; i < directCharacter.Length; i++)
        {
            directCharacter[i].SetActive(false);
        }

        if (isShowHint)
        {
            hitnPage.SetActive(false);
        }
        else
        {
            // Closing the book before the code is solved discards any partial entry, so all three
            // turns must be made in one opening.
            ResetAnswer();
        }
    }

    /// <summary>
    /// Turns the page.
    /// </summary>
    /// <returns>The page.</returns>
    /// <param name="_hit">_hit.</param>
    protected override IEnumerator TurnPage(Transform _hit)
    {
        if (isShowHint)
        {
            yield break;
        }

        // A side named "BookLeftSide" yields "Left". That value is what gets compared with the
        // answer entries, while PageEffect tests the full name for "Left" or "Right".
        string direction = _hit.name.Replace("Book", string.Empty).Replace("Side", string.Empty);
        Debug.Log("direction is ======= " + direction);

        yield return StartCoroutine(PageEffect(_hit));

        playerAnswer[pageCount] = direction;

        // On the third turn pageCount stays at 2. A miss returns it to 0 through UnMatcPattern.
        // After a match it no longer matters, because TurnPage returns early once isShowHint is
        // set.
        if (pageCount == 2)
        {
            AnswerChecker();
        }
        else
        {
            pageCount++;
        }
    }

    /// <summary>
    /// プレイヤーの答えが正解か不正解か確認する
    /// </summary>
    private void AnswerChecker()
    {
        if (answer.SequenceEqual(playerAnswer))
        {
            FadeInHint();
        }
        else
        {
            StartCoroutine(UnMatcPattern());
        }
    }

    private void FadeInHint()
    {
        character.SetText(LoadStageSerif(2));
        StartCoroutine(MyEffect.AlphaFade(hitnPage, 0.3f));

        for (int i = 0; i < pageCharacter.Length; i++)
        {
            StartCoroutine(MyEffect.AlphaFade(directCharacter[i], 0.5f, 0));
        }

        isShowHint = true;
    }

    /// <summary>
    /// 不正解のとき
    /// </summary>
    /// <returns>The match tenkey.</returns>
    protected IEnumerator UnMatcPattern()
    {
        // The current dialogue line is saved so it can be put back after the 0.8 second
        // wrong-answer message. Input is blocked during that time.
        string pretext = character.WordsText.text;
        character.SetText(LoadStageSerif(1));

        btnManager.EnableDefence();
        yield return new WaitForSeconds(0.8f);
        btnManager.DisableDefece();

        character.SetText(pretext);
        ResetAnswer();
    }

    private void ResetAnswer()
    {
        pageCount = 0;

        for (int i = 0; i < playerAnswer.Length; i++)
        {
            playerAnswer[i] = string.Empty;
        }
    }

    private IEnumerator PageEffect(Transform _hit)
    {
        _hit.InVailCollider();

        // The tapped side's collider is off for the whole animation, so it cannot be turned again
        // mid-effect. Each mark fade starts without waiting, while the matching page fade is
        // awaited, so the two run together. A left turn brings in page 0, then page 1, and takes
        // them out in that same order; a right turn uses the order 1, 0. A name with neither word
        // plays nothing but still gets its collider back.
        if (_hit.name.Contains("Left"))
        {
            StartCoroutine(MyEffect.AlphaFade(pageCharacter[0], 0.1f));
            yield return StartCoroutine(MyEffect.AlphaFade(bookPage[0], 0.1f));
            StartCoroutine(MyEffect.AlphaFade(pageCharacter[1], 0.1f));
            yield return StartCoroutine(MyEffect.AlphaFade(bookPage[1], 0.1f));
            StartCoroutine(MyEffect.AlphaFade(pageCharacter[0], 0.2f, 0));
            yield return StartCoroutine(MyEffect.AlphaFade(bookPage[0], 0.2f, 0));
            StartCoroutine(MyEffect.AlphaFade(pageCharacter[1], 0.2f, 0));
            yield return StartCoroutine(MyEffect.AlphaFade(bookPage[1], 0.2f, 0));
        }
        else if (_hit.name.Contains("Right"))
        {
            StartCoroutine(MyEffect.AlphaFade(pageCharacter[1], 0.1f));
            yield return StartCoroutine(MyEffect.AlphaFade(bookPage[1], 0.1f));
            StartCoroutine(MyEffect.AlphaFade(pageCharacter[0], 0.1f));
            yield return StartCoroutine(MyEffect.AlphaFade(bookPage[0], 0.1f));
            StartCoroutine(MyEffect.AlphaFade(pageCharacter[1], 0.2f, 0));
            yield return StartCoroutine(MyEffect.AlphaFade(bookPage[1], 0.2f, 0));
            StartCoroutine(MyEffect.AlphaFade(pageCharacter[0], 0.2f, 0));
            yield return StartCoroutine(MyEffect.AlphaFade(bookPage[0], 0.2f, 0));
        }

        _hit.VailCollider();
    }

    private void MinusPageCount()
    {
        pageCount--;
        if (pageCount == -1)
        {
            pageCount = 3;
        }
    }

    private void PlusPageCount()
    {
        pageCount++;

        if (pageCount == 4)
        {
            pageCount = 0;
        }
    }

    private void ShowHintPage()
    {
        if (hitnPage.color.a == 0)
        {
            StartCoroutine(MyEffect.AlphaFade(hitnPage, 0.1f));
        }
    }

    private void HideHintPage()
    {
        if (hitnPage.color.a != 0)
        {
            StartCoroutine(MyEffect.AlphaFade(hitnPage, 0.1f, 0));
        }
    }

    /// <summary>
    /// ゲーム開始時セリフ
    /// </summary>
    protected override void SetStartSerif()
    {
        // Shows conversation line serifCount. At 0 the gimmick mode goes OFF and the advance
        // button appears. When serifCount reaches GetSerifLength(0), that line is still shown,
        // then the mode returns to On, the button is removed, the counter is reset and the
        // delegate is cleared.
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
}
