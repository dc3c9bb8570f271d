// The sound manager and the legacy scene changer, played through the example's scenes.
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : Play
{
    /// <summary>
    /// Looks the SoundManager up by object name on each use, so it follows whichever instance the
    /// current scene holds.
    /// </summary>
    static SoundManager Sound => Get<SoundManager>("SoundManager");

    /// <summary>The BGM source first, then the five SE sources.</summary>
    static AudioSource[] Sources => Find("SoundManager").GetComponents<AudioSource>();

    [Fact]
    public void SoundManagerPlaysAndIsKeptAcrossScenes()
    {
        Start("st1");
        Sound.PlayBGM("Select");
        // Two requests lead to StageSelect: BtnSelect on Title and the legacy Select call.
        Do("send SoundManager PlaySE Btn", "send SeceneChange Title", "wait 2", "tap BtnPackageClose", "tap BtnSelect", "wait 1",
            "send SeceneChange Select", "wait 1");
        Assert.True(Printed("sound Select (loop)") && Printed("sound Btn") && Printed("scene Title"));
        Assert.Equal(2, Lines.Count(l => l == "scene StageSelect"));
        // After three scene loads exactly one SoundManager exists, so the one carried over is not
        // duplicated.
        Assert.Single(Engine.Objects, g => g.name == "SoundManager");
        Lines.Clear();
        // Lines was just cleared and the same BGM is already playing, so PlayBGM prints nothing. A
        // request for the current name does not restart it.
        Sound.PlayBGM("Select");
        Assert.False(Printed("sound Select"));
        Assert.Equal(0.5f, Sources[0].volume);
    }

    [Fact]
    public void BgmSameNameMuteStopAndUnknown()
    {
        Start("StageSelect");
        Sound.PlayBGM("Select");
        Sound.PlayBGM("Select");
        Sound.bgm_mute = true;
        // The mute takes effect within a frame or so, which is why the test waits 0.1 s before
        // checking that the BGM volume is 0.
        Do("wait 0.1");
        Assert.Single(Lines, l => l.StartsWith("sound Select"));
        Assert.Equal(0f, Sources[0].volume);
        Do("send SoundManager PauseBGM");
        // After a pause the same name plays again, so the same-name guard only skips a BGM that is
        // still playing.
        Sound.PlayBGM("Select");
        Assert.Equal(2, Lines.Count(l => l.StartsWith("sound Select")));
        Do("send SoundManager StopBGM");
        Sound.PlayBGM("Nope");
        Assert.True(!Sources[0].isPlaying && Printed("warning BGMName \"Nope\" Not Found"));
    }

    [Fact]
    public void SeReusesItsSourceAndWarnsWhenNoneIsFree()
    {
        Start("StageSelect");
        Do("send SoundManager PlaySE Nope", "send SoundManager PlaySE Btn", "send SoundManager PlaySE Btn");
        Assert.True(Printed("warning SEName \"Nope\" Not Found"));
        // Two plays of Btn share one source rather than taking two.
        Assert.Single(Sources, s => s.clip != null && s.clip.name == "Btn");
        // Btn and these four names fill all five SE sources, so Clear finds no free source and
        // warns.
        foreach (var se in new[] { "Door", "Key", "Drawer", "Lock", "Clear" }) Do("send SoundManager PlaySE " + se);
        Assert.True(Printed("warning SEName \"Clear\" Not Found"));
        // Stopping Btn frees its source, which Clear then takes.
        Do("send SoundManager StopSE Btn", "send SoundManager PlaySE Clear");
        Assert.True(Sound.IsPlaySE("Clear") && !Sound.IsPlaySE("Btn"));
        Do("send SoundManager StopAllSE");
        Assert.DoesNotContain(Sources, s => s.isPlaying);
    }

    [Fact]
    public void SeceneChangeMarksProgressSelectsRetriesAndAdvances()
    {
        // Here ClearStage is an int: stages up to 2 are marked cleared, so Clear2 shows and Clear3
        // does not.
        Start("StageSelect", "ClearStage", 2);
        Assert.True(Get<SpriteRenderer>("Clear2").enabled && !Get<SpriteRenderer>("Clear3").enabled);
        Do("send SeceneChange Select_Secene st3", "wait 1", "send SeceneChange Retry_Secene", "wait 1.5");
        Assert.True(Printed("sound Btn") && Get<tk2dSprite>("FadeAnime").color.a > 0.4f);
        Do("wait 2", "send SeceneChange Next_Secene", "wait 3.5");
        // st3 loads twice, once from Select_Secene and once from Retry_Secene. Next_Secene then
        // goes on to st4.
        Assert.Equal(2, Lines.Count(l => l == "scene st3"));
        Assert.True(Printed("scene st4"));
    }

    [Fact]
    public void ProgressGatesSelectAndNext()
    {
        Start("st1");
        // Save records st1 as cleared, so only Clear1 shows.
        Do("send SeceneChange Save", "send SeceneChange Select", "wait 1");
        Assert.True(Get<SpriteRenderer>("Clear1").enabled && !Get<SpriteRenderer>("Clear2").enabled);
        Do("send SeceneChange Select_Secene st3", "wait 1", "send SeceneChange Select_Secene st2", "wait 1");
        // With one stage cleared, st3 is refused and st2 loads.
        Assert.True(!Printed("scene st3") && Printed("scene st2"));
        Start("StageSelect", "ClearStage8", "Clear");
        Do("tap st9", "wait 1", "send SeceneChange Select_Secene st15", "wait 1");
        Assert.True(Printed("scene st10"));
        PlayerPrefs.SetInt("ClearStage", 10);
        // Even with ClearStage at 10, Next_Secene from st10 does not load st11. Retry reloads
        // st10, which makes two loads of st10.
        Do("send SeceneChange Next_Secene", "wait 3.5", "send SeceneChange Retry_Secene", "wait 3.5");
        Assert.False(Printed("scene st11"));
        Assert.Equal(2, Lines.Count(l => l == "scene st10"));
    }
}
