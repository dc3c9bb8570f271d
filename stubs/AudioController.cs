// Stand-in for the audio toolkit's AudioController: not the toolkit. No sound is made: each call
// prints a line, and a sound counts as playing for one second (music until it is stopped).
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    static readonly Dictionary<string, float> playedAt = new Dictionary<string, float>();
    static readonly Dictionary<string, float> categoryVolume = new Dictionary<string, float>();
    static string music;

    public static void Play(string audioID)
    {
        playedAt[audioID] = Time.time;
        Engine.Print("SE " + audioID);
    }

    public static void Stop(string audioID)
    {
        playedAt.Remove(audioID);
        Engine.Print("SE stopped " + audioID);
    }

    public static void PlayMusic(string audioID)
    {
        music = audioID;
        Engine.Print("music " + audioID);
    }

    public static void StopMusic()
    {
        music = null;
        Engine.Print("music stopped");
    }

    public static bool IsPlaying(string audioID) =>
        music == audioID || playedAt.TryGetValue(audioID, out var t) && Time.time < t + 1f;

    public static float GetCategoryVolume(string name) => categoryVolume.TryGetValue(name, out var v) ? v : 1f;

    public static void SetCategoryVolume(string name, float volume)
    {
        categoryVolume[name] = volume;
        Engine.Print("volume " + name + " " + volume);
    }
}
