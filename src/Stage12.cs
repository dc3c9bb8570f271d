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

    private int playCount;

    private bool isCallSound = true;

    private bool isCallPhone = true;

    private readonly string[] playerAnswer = new string[4];

    private int tapCount;

    [SerializeField]
    private string[] answer;

    private bool isMatchPiano;

    protected override void StagePerStart()
    {
        this.converSation = this.SetStartSerif;
        this.StartCoroutine("LateSetSerif");

        // The phone rings from the start and keeps ringing until isCallPhone is cleared when it is
        // picked up.
        this.StartCoroutine(this.CallTellLoop());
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
        if (_hit.name.Contains("PianoPushs"))
        {
            this.KeyTypePerAction(_hit);
        }
        else if (_hit.name == "st12_phone0")
        {
            this.TakePhone();
        }
        else if (_hit.name == "st12_tsubossitem")
        {
            this.UpVase();
        }
        else if (_hit.name == "Itemst12_tsubo")
        {
            this.GetVase();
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
        this.btnManager.GimmicItemAction("st12_tsubo", GameTextData.SoundSwitch.ON);
    }

    private void GetVase()
    {
        this.itemManager.ItemGet(0, GameTextData.SoundSwitch.ON, ItemManager.ScreenUp.On);
        this.StageClear();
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
        MyExtention.SetActive(this.upPhone[0], false);
        MyExtention.SetActive(this.upPhone[1], true);
        MyExtention.SetActive(this.phoneSoundEffect, false);
        this.character.SetText(this.LoadStageSerif(0));

        this.isTakePhone = true;
        this.isCallPhone = false;

        this.StartCoroutine(this.CallSoundLoop());
    }

    /// <summary>
    /// コールサウンドのループ
    /// </summary>
    /// <returns>The sound loop.</returns>
    private IEnumerator CallSoundLoop()
    {
        // Runs every frame while isCallSound is true; PlayCallSoundAnime ends it after four plays.
        while (this.isCallSound)
        {
            this.PlayCallSoundAnime();
            yield return null;
        }
    }

    /// <summary>
    /// コールサウンドのループを再開させる
    /// </summary>
    private void ReStartCallSoundLoop()
    {
        this.isCallSound = true;
        this.StartCoroutine("CallSoundLoop");
    }

    /// <summary>
    /// コールサウンドループ処理
    /// </summary>
    private void PlayCallSoundAnime()
    {
        // A new play starts only after the last one ends, so plays run back to back with soundNo 0
        // to 3.
        if (!this.soundVisileEffect.animation.IsPlaying("st12phoneSoundEffect"))
        {
            // After four plays the loop stops, the count resets, and it restarts 1 second later,
            // e.g. plays 0,1,2,3, pause, 0,1,2,3.
            if (this.playCount >= 4)
            {
                this.isCallSound = false;
                this.playCount = 0;
                this.Invoke("ReStartCallSoundLoop", 1f);
            }
            else
            {
                this.soundVisileEffect.soundNo = this.playCount;
                this.soundVisileEffect.animation.Play();
                this.playCount++;
            }
        }
    }

    /// <summary>
    /// 電話鳴る処理
    /// </summary>
    /// <returns>The tell loop.</returns>
    private IEnumerator CallTellLoop()
    {
        while (this.isCallPhone)
        {
            this.PlayCallEffect();
            this.PlayPhoneShake();

            // The ring clip is only restarted once it has finished, so calling every frame does
            // not stack it.
            if (!AudioController.IsPlaying("st12_電話鳴る"))
            {
                AudioController.Play("st12_電話鳴る");
            }

            yield return null;
        }
    }

    private void PlayCallEffect()
    {
        if (!this.phoneSoundEffect.animation.IsPlaying("PhoneSoundEffect"))
        {
            MyExtention.PlayAnime(this.phoneSoundEffect);
        }
    }

    private void PlayPhoneShake()
    {
        if (!this.upPhone[0].animation.IsPlaying("PhoneShake"))
        {
            MyExtention.PlayAnime(this.upPhone[0]);
        }
    }

    /// <summary>
    /// ピアノ答えの記録と判定
    /// </summary>
    /// <param name="_hit">Hit.</param>
    private void KeyTypePerAction(Transform _hit)
    {
        // The "B" test comes first, so a white key name must not contain a B.
        if (_hit.name.Contains("B"))
        {
            this.BtypeAction(_hit);
        }
        else if (_hit.name.Contains("W"))
        {
            this.WTypeAction(_hit);
        }

        // After the melody is solved keys still sound, but nothing is recorded or counted.
        if (this.isMatchPiano)
        {
            return;
        }

        // The fourth tap (index 3) checks the answer; tapCount stays in 0..3, so the four-slot
        // array is never overrun.
        if (this.tapCount == 3)
        {
            this.AnswerChecker();
        }
        else
        {
            this.tapCount++;
        }
    }

    /// <summary>
    /// 黒鍵の入力処理
    /// </summary>
    /// <param name="_hit">Hit.</param>
    private void BtypeAction(Transform _hit)
    {
        string getName = _hit.name.Replace("PianoPushs", string.Empty);
        // The digit after the prefix indexes typeBKey; a name whose rest is not a number makes
        // int.Parse throw.
        int no = int.Parse(getName.Replace("B", string.Empty));

        this.PianoHalf(no);
        //プレスエフェクト
        this.StartCoroutine(MyEffect.PushShowEffect(this.typeBKey[no], 0.1f));

        if (this.isMatchPiano)
        {
            return;
        }
        // The recorded value keeps the letter, e.g. "B2", so answer entries must use this form.
        this.playerAnswer[this.tapCount] = getName;

    }

    /// <summary>
    /// ピアノの黒鍵サウンド再生
    /// </summary>
    /// <param name="_no">No.</param>
    private void PianoHalf(int _no)
    {
        // Indexes 0 to 5 map to sound names; any other value plays nothing. Index 5 plays the same
        // sound as 0.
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
        // The digit indexes typeWKey and picks sound 0 to 6; the stored value is for example "W3".
        int no = int.Parse(getName.Replace("W", string.Empty));
        this.PianoSound(no);
        //プレスエフェクト
        this.StartCoroutine(MyEffect.PushShowEffect(this.typeWKey[no], 0.1f));

        if (this.isMatchPiano)
        {
            return;
        }

        this.playerAnswer[this.tapCount] = getName;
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
        // Match needs answer to hold the four entries in order, in the same "B"/"W" plus digit
        // form.
        if (Enumerable.SequenceEqual(this.answer, this.playerAnswer))
        {
            this.Match();
        }
        else
        {
            this.StartCoroutine(this.UnMatcTenkey());
        }
    }

    private void Match()
    {
        // Solving the melody reveals the piano box, and isMatchPiano ends further recording.
        MyExtention.SetActive(this.pianoBox, true);
        this.character.SetText(this.LoadStageSerif(3));
        this.isMatchPiano = true;
    }

    /// <summary>
    /// 不正解のとき
    /// </summary>
    /// <returns>The match tenkey.</returns>
    protected override IEnumerator UnMatcTenkey()
    {
        string pretext;
        pretext = this.character.WordsText.text;
        this.character.SetText(this.LoadStageSerif(2));

        // Input is blocked for the 0.8 second message; afterwards the count and answer are cleared
        // so a new four-note attempt starts.
        this.btnManager.EnableDefence();
        yield return new WaitForSeconds(0.8f);
        this.btnManager.DisableDefece();

        this.character.SetText(pretext);
        this.tapCount = 0;

        for (int i = 0; i < this.playerAnswer.Length; i++)
        {
            this.playerAnswer[i] = string.Empty;
        }
    }



    /// <summary>
    /// ゲーム開始時セリフ
    /// </summary>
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

    protected override void PhoneSerif()
    {
        // Line 0 once the receiver has been taken, line 5 before that.
        if (this.isTakePhone)
        {
            this.character.SetText(this.LoadStageSerif(0));
        }
        else
        {
            this.character.SetText(this.LoadStageSerif(5));
        }
    }

    protected override void st12PianoSerif()
    {
        // After the melody is solved the piano keeps showing the solved line in place of the base
        // reply.
        if (this.isMatchPiano)
        {
            this.character.SetText(this.LoadStageSerif(3));
        }
        else
        {
            base.st12PianoSerif();
        }
    }
}
