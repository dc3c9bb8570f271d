/*
 * Runs a stage built around a ringing phone and a piano. From the start, CallTellLoop keeps the
 * ring sound, ring effect and phone shake going every frame until the receiver is taken. Taking it
 * switches to CallSoundLoop, which plays a sound effect in bursts of four with a pause between
 * bursts. Each piano tap plays its note and, until the puzzle is solved, records the key's name.
 * Every fourth tap compares the four names with the serialized answer, revealing the piano box on
 * a match or clearing the entry after a message, and taking the vase clears the stage.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Stage12 : GameManager
{
    [SerializeField]
    private SoundVisileEffect soundVisileEffect;

    [SerializeField]
    private tk2dSprite phoneSoundEffect;

    [SerializeField]
    private SpriteRenderer[] upPhone;

    [SerializeField]
    private SpriteRenderer[] typeBKey;

    [SerializeField]
    private SpriteRenderer[] typeWKey;

    [SerializeField]
    private SpriteRenderer pianoBox;

    /// <summary>
    /// 電話の受話器取ったか？
    /// </summary>
    private bool isTakePhone;

    /// <summary>
    /// Counts the effect plays in the current burst, from 0 to 4.
    /// </summary>
    private int playCount;

    /// <summary>
    /// Keeps CallSoundLoop running. It is cleared at the end of each burst and set again one second
    /// later.
    /// </summary>
    private bool isCallSound = true;

    /// <summary>
    /// Keeps CallTellLoop running. It is cleared for the rest of the stage when the phone is taken.
    /// </summary>
    private bool isCallPhone = true;

    /// <summary>
    /// Holds one recorded key name per tap, such as "B2" or "W5"; four taps fill it.
    /// </summary>
    private readonly string[] playerAnswer = new string[4];

    /// <summary>
    /// Index of the next slot in playerAnswer, from 0 to 3.
    /// </summary>
    private int tapCount;

    [SerializeField]
    private string[] answer;

    /// <summary>
    /// Once this is set, keys still play their notes but nothing is recorded or checked.
    /// </summary>
    private bool isMatchPiano;

    protected override void StagePerStart()
    {
        converSation = SetStartSerif;
        StartCoroutine("LateSetSerif");

        // The ring loop starts immediately, while the opening conversation waits 0.2 seconds.
        StartCoroutine(CallTellLoop());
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
        if (_hit.name.Contains("PianoPushs"))
        {
            KeyTypePerAction(_hit);
        }
        else if (_hit.name == "st12_phone0")
        {
            TakePhone();
        }
        else if (_hit.name == "st12_tsubossitem")
        {
            UpVase();
        }
        else if (_hit.name == "Itemst12_tsubo")
        {
            GetVase();
        }
    }

    /// <summary>
    /// 2D入力処理
    /// </summary>
    /// <param name="_hit">Hit.</param>
    protected override void TouchAction2D(Transform _hit)
    {
    }

    private void UpVase()
    {
        btnManager.GimmicItemAction("st12_tsubo", GameTextData.SoundSwitch.ON);
    }

    private void GetVase()
    {
        itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        StageClear();
    }

    /// <summary>
    /// 電話を取る
    /// </summary>
    private void TakePhone()
    {
        // Taking the phone stops the ring loop and the ring playing now, and starts the call-sound
        // loop, which then runs for the rest of the stage.
        AudioController.Stop("st12_電話鳴る");
        AudioController.Play("st12_電話の受話器取る");
        upPhone[0].SetActive(false);
        upPhone[1].SetActive(true);
        phoneSoundEffect.SetActive(false);
        character.SetText(LoadStageSerif(0));

        isTakePhone = true;
        isCallPhone = false;

        StartCoroutine(CallSoundLoop());
    }

    /// <summary>
    /// コールサウンドのループ
    /// </summary>
    /// <returns>The sound loop.</returns>
    private IEnumerator CallSoundLoop()
    {
        // Runs every frame while isCallSound holds, but acts only when the previous effect
        // animation has finished.
        while (isCallSound)
        {
            PlayCallSoundAnime();
            yield return null;
        }
    }

    /// <summary>
    /// コールサウンドのループを再開させる
    /// </summary>
    private void ReStartCallSoundLoop()
    {
        isCallSound = true;
        // The coroutine is started by name, so the method name and this string must stay in step.
        StartCoroutine("CallSoundLoop");
    }

    /// <summary>
    /// コールサウンドループ処理
    /// </summary>
    private void PlayCallSoundAnime()
    {
        if (!soundVisileEffect.animation.IsPlaying("st12phoneSoundEffect"))
        {
            // Plays with soundNo 0, 1, 2 and 3, each waiting for the previous animation to end.
            // The next idle frame sees playCount 4, ends the loop, resets the count and schedules
            // a restart 1 second later.
            if (playCount >= 4)
            {
                isCallSound = false;
                playCount = 0;
                Invoke("ReStartCallSoundLoop", 1f);
            }
            else
            {
                soundVisileEffect.soundNo = playCount;
                soundVisileEffect.animation.Play();
                playCount++;
            }
        }
    }

    /// <summary>
    /// 電話鳴る処理
    /// </summary>
    /// <returns>The tell loop.</returns>
    private IEnumerator CallTellLoop()
    {
        while (isCallPhone)
        {
            PlayCallEffect();
            PlayPhoneShake();

            // The ring sound restarts only after it has stopped, so it loops without overlapping.
            if (!AudioController.IsPlaying("st12_電話鳴る"))
            {
                AudioController.Play("st12_電話鳴る");
            }

            yield return null;
        }
    }

    private void PlayCallEffect()
    {
        if (!phoneSoundEffect.animation.IsPlaying("PhoneSoundEffect"))
        {
            phoneSoundEffect.PlayAnime();
        }
    }

    private void PlayPhoneShake()
    {
        if (!upPhone[0].animation.IsPlaying("PhoneShake"))
        {
            upPhone[0].PlayAnime();
        }
    }

    /// <summary>
    /// ピアノ答えの記録と判定
    /// </summary>
    /// <param name="_hit">Hit.</param>
    private void KeyTypePerAction(Transform _hit)
    {
        // "PianoPushs" contains no B or W, so the letter after the prefix decides the key type;
        // "PianoPushsB2" is treated as black key 2.
        if (_hit.name.Contains("B"))
        {
            BtypeAction(_hit);
        }
        else if (_hit.name.Contains("W"))
        {
            WTypeAction(_hit);
        }

        // BtypeAction or WTypeAction records the tap before this count check runs. Taps 1 to 4
        // therefore fill slots 0 to 3, and the fourth tap, which sees tapCount 3, triggers the
        // check.
        if (isMatchPiano)
        {
            return;
        }

        // After a miss, tapCount stays at 3 until UnMatcTenkey resets it at the end of its
        // message. After a match it also stays at 3, and isMatchPiano stops further recording.
        if (tapCount == 3)
        {
            AnswerChecker();
        }
        else
        {
            tapCount++;
        }
    }

    /// <summary>
    /// 黒鍵の入力処理
    /// </summary>
    /// <param name="_hit">Hit.</param>
    private void BtypeAction(Transform _hit)
    {
        string getName = _hit.name.Replace("PianoPushs", string.Empty);
        // Parses the number after the letter, so "B2" gives 2. That number picks both the note and
        // the key sprite.
        int no = int.Parse(getName.Replace("B", string.Empty));

        PianoHalf(no);
        //プレスエフェクト
        StartCoroutine(MyEffect.PushShowEffect(typeBKey[no], 0.1f));

        if (isMatchPiano)
        {
            return;
        }
        // The stored value keeps its letter, so the answer entries must be written the same way,
        // such as "W3".
        playerAnswer[tapCount] = getName;

    }

    /// <summary>
    /// ピアノの黒鍵サウンド再生
    /// </summary>
    /// <param name="_no">No.</param>
    private void PianoHalf(int _no)
    {
        string sound = string.Empty;

        if (_no == 0)
        {
            sound = "1_ド#";
        }
        else if (_no == 1)
        {
            sound = "2_レ#";
        }
        else if (_no == 2)
        {
            sound = "4_ファ#";
        }
        else if (_no == 3)
        {
            sound = "5_ソ#";
        }
        else if (_no == 4)
        {
            sound = "6_ラ#";
        }
        else if (_no == 5)
        {
            sound = "1_ド#";
        }

        // Numbers outside 0 to 5 leave the string empty, so nothing plays.
        if (sound == string.Empty)
        {
            return;
        }

        AudioController.Play(sound);
    }

    /// <summary>
    /// 白鍵の入力処理
    /// </summary>
    /// <param name="_hit">Hit.</param>
    private void WTypeAction(Transform _hit)
    {
        string getName = _hit.name.Replace("PianoPushs", string.Empty);
        int no = int.Parse(getName.Replace("W", string.Empty));
        PianoSound(no);
        //プレスエフェクト
        StartCoroutine(MyEffect.PushShowEffect(typeWKey[no], 0.1f));

        if (isMatchPiano)
        {
            return;
        }

        playerAnswer[tapCount] = getName;
    }

    /// <summary>
    /// ピアノの白鍵サウンド再生
    /// </summary>
    /// <param name="_no">No.</param>
    private void PianoSound(int _no)
    {
        string sound = string.Empty;

        if (_no == 0)
        {
            sound = "2_レ";
        }
        else if (_no == 1)
        {
            sound = "3_ミ";
        }
        else if (_no == 2)
        {
            sound = "4_ファ";
        }
        else if (_no == 3)
        {
            sound = "5_ソ";
        }
        else if (_no == 4)
        {
            sound = "6_ラ";
        }
        else if (_no == 5)
        {
            sound = "7_シ";
        }
        else if (_no == 6)
        {
            sound = "8_ド";
        }

        // Numbers outside 0 to 6 play nothing.
        if (sound == string.Empty)
        {
            return;
        }

        AudioController.Play(sound);
    }

    /// <summary>
    /// プレイヤーの答えが正解か不正解か確認する
    /// </summary>
    private void AnswerChecker()
    {
        // SequenceEqual compares in order, so the right keys tapped in a different order fail.
        if (answer.SequenceEqual(playerAnswer))
        {
            Match();
        }
        else
        {
            StartCoroutine(UnMatcTenkey());
        }
    }

    private void Match()
    {
        pianoBox.SetActive(true);
        character.SetText(LoadStageSerif(3));
        isMatchPiano = true;
    }

    /// <summary>
    /// 不正解のとき
    /// </summary>
    /// <returns>The match tenkey.</returns>
    protected override IEnumerator UnMatcTenkey()
    {
        // Saves the current line so it can be restored after the 0.8 second message, and blocks
        // input during that time. It then clears the entry so the next tap starts a new attempt at
        // slot 0.
        string pretext = character.WordsText.text;
        character.SetText(LoadStageSerif(2));

        btnManager.EnableDefence();
        yield return new WaitForSeconds(0.8f);
        btnManager.DisableDefece();

        character.SetText(pretext);
        tapCount = 0;

        for (int i = 0; i < playerAnswer.Length; i++)
        {
            playerAnswer[i] = string.Empty;
        }
    }



    /// <summary>
    /// ゲーム開始時セリフ
    /// </summary>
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

    protected override void PhoneSerif()
    {
        if (isTakePhone)
        {
            character.SetText(LoadStageSerif(0));
        }
        else
        {
            character.SetText(LoadStageSerif(5));
        }
    }

    protected override void st12PianoSerif()
    {
        if (isMatchPiano)
        {
            character.SetText(LoadStageSerif(3));
        }
        else
        {
            base.st12PianoSerif();
        }
    }
}
