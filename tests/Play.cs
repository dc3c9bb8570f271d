// Drives the example's scenes in-process: a fresh store, the printed lines kept, typed commands.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected readonly List<string> Lines = new List<string>();

    /// <summary>Boots into a scene with a fresh store holding the given saved strings and ints.</summary>
    protected void Start(string scene, params object[] saved)
    {
        Engine.Output = Lines.Add;
        PlayerPrefs.FilePath = null;
        for (int i = 0; i + 1 < saved.Length; i += 2)
            if (saved[i + 1] is int n) PlayerPrefs.SetInt((string)saved[i], n);
            else PlayerPrefs.SetString((string)saved[i], (string)saved[i + 1]);
        Player.Boot(scene, null);
    }

    protected void Do(params string[] commands)
    {
        foreach (var c in commands) Player.Command(c);
    }

    protected bool Printed(string text) => Lines.Any(l => l.Contains(text));

    protected static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>The words window's text as it stands (part of the line while it types out).</summary>
    protected static string Said => Get<UILabel>("WordsText").text;

    /// <summary>The stage is saved as cleared, posted, and the joint panel shows its number.</summary>
    protected void Cleared(int stage)
    {
        Assert.True(Printed("saved ClearStage" + stage + " = Clear"));
        Assert.True(Printed("server post clearstage " + stage));
        Assert.Equal("joint_n_" + stage, Get<UISprite>("JointStageNo").spriteName);
        Assert.NotNull(Find("Joint"));
    }

    protected static T Get<T>(string name) where T : class => Engine.Objects.First(g => g.name == name).GetComponent<T>();
}
