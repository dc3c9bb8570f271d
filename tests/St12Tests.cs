// Stage 12: the phone that rings until it is taken, its call-sound loop, the piano's melody.
using System.Linq;
using Xunit;

public class St12Tests : Play
{
    void Open() => Do("wait 2", "tap WordsAdbance", "wait 1", "tap WordsAdbance", "wait 1", "tap WordsClose");

    /// <summary>
    /// Taps the piano keys whose names follow PianoPushs, in the order given.
    /// </summary>
    void Keys(params string[] keys) => Do(keys.Select(k => "tap PianoPushs" + k).ToArray());

    /// <summary>
    /// Counts printed lines containing the text, so repeated sounds and animations can be counted.
    /// </summary>
    int Count(string text) => Lines.Count(l => l.Contains(text));


    [Fact]
    public void TheMelodyShowsTheBoxAndTheVaseClears()
    {
        Start("st12");
        Open();
        Do("tap BtnRight", "tap Gimmic_UpPiano", "wait 1");
        // W4, B2, W2, W0 is the melody that brings out the box.
        Keys("W4", "B2", "W2", "W0");
        Do("wait 1", "tap st12_tsubossitem", "wait 1", "tap Itemst12_tsubo", "wait 1");
        Assert.True(Printed("SE 6_ラ") && Printed("SE 4_ファ#"));
        Cleared(12);
    }

    [Fact]
    public void ThePhoneRingsUntilTakenThenTheCallSoundLoops()
    {
        Start("st12");
        Open();
        Do("tap Gimmic_UpPhone", "wait 1");
        Assert.Equal("電話が鳴っているわ。出てみようかしら。", Said);
        // The phone rings at least four times during the 1 s wait.
        Assert.True(Count("SE st12_電話鳴る") >= 4);
        Do("tap st12_phone0");
        // From here on the ring count must stop growing, since the phone has been taken.
        int rings = Count("SE st12_電話鳴る");
        var sound = Get<SoundVisileEffect>("SoundVisile");
        Do("wait 3.5");
        // In 3.5 s the call sound plays four times and soundNo reaches 3. During the next second
        // there is no fifth play, then the fifth play comes with soundNo back at 0, so the loop
        // pauses and starts over.
        Assert.Equal(4, Count("anime SoundVisile: st12phoneSoundEffect"));
        Assert.Equal(3, sound.soundNo);
        Do("wait 1");
        Assert.Equal(4, Count("anime SoundVisile: st12phoneSoundEffect"));
        Do("wait 1");
        Assert.Equal(5, Count("anime SoundVisile: st12phoneSoundEffect"));
        Assert.Equal(0, sound.soundNo);
        Assert.Equal(rings, Count("SE st12_電話鳴る"));
        // The ringing effect object is removed once the phone is taken.
        Assert.Null(Find("PhoneSoundEffect"));
        Do("tap BtnClose", "tap Gimmic_UpPhone", "wait 1.5");
        Assert.Equal("受話器から音が聞こえるわ。何かのメロディみたい。", Said);
    }

    [Fact]
    public void AWrongOrderGivesItsLineAndStartsOver()
    {
        Start("st12");
        Open();
        Do("tap BtnRight", "tap Gimmic_UpPiano", "wait 1");
        Keys("W0", "W4", "B2", "W2");
        Do("wait 0.5");
        Assert.Equal("このメロディじゃないみたい。", Said);
        Assert.True(Get<BtnManager>("BtnManager").defenceCollier.collider.enabled);
        Do("wait 0.5");
        // Even after the wrong line is done, no box appears. The correct melody played next works
        // at once, so the wrong attempt cleared the input.
        Assert.Null(Find("PianoBox"));
        Keys("W4", "B2", "W2", "W0");
        Assert.NotNull(Find("PianoBox"));
        // Keys still sound after the melody is solved.
        Keys("B5", "W6");
        Assert.True(Printed("SE 1_ド#") && Printed("SE 8_ド"));
        Do("wait 1", "tap BtnClose", "tap Gimmic_UpPiano", "wait 1.5");
        Assert.Equal("正しいメロディね！ピアノから箱が出てきたわ。", Said);
    }
}
