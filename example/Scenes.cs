// The scenes in build order: each holds just the objects its scripts look up or bind.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Player.Boot installs this as Engine.SceneBuilder, and it is called with names from
    /// BuildOrder. Any name not listed goes to Stage, which parses the text after two characters:
    /// "st12" gives 12, and a name that is not numeric there throws from int.Parse.
    /// </summary>
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "OP": OP(); break;
            case "Title": Title(); break;
            case "StageSelect": StageSelect(); break;
            case "Ending": EndingSelectScene(); break;
            case "BadEnd": BadEnd(); break;
            case "TrueEnd": TrueEnd(); break;
            case "Result": Result(); break;
            case "Collection": Collection(); break;
            case "AllClear": AllClear(); break;
            default: Stage(int.Parse(scene.Substring(2))); break;
        }
    }

    /// <summary>
    /// Declarations only. Each screen's body is in the Scenes part in Screens.cs.
    /// </summary>
    static partial void OP();
    static partial void Title();
    static partial void StageSelect();
    static partial void EndingSelectScene();
    static partial void BadEnd();
    static partial void TrueEnd();
    static partial void Result();
    static partial void Collection();
    static partial void AllClear();

    /// <summary>A stage: the shared rig, then the stage's own objects.</summary>
    static void Stage(int n)
    {
        // The shared rig is built first and passed in, so each stage method places its objects
        // through it. For n outside 1 to 15 the switch matches nothing, and only the rig is built.
        var rig = Rig.Build(n);
        switch (n)
        {
            case 1: St1(rig); break;
            case 2: St2(rig); break;
            case 3: St3(rig); break;
            case 4: St4(rig); break;
            case 5: St5(rig); break;
            case 6: St6(rig); break;
            case 7: St7(rig); break;
            case 8: St8(rig); break;
            case 9: St9(rig); break;
            case 10: St10(rig); break;
            case 11: St11(rig); break;
            case 12: St12(rig); break;
            case 13: St13(rig); break;
            case 14: St14(rig); break;
            case 15: St15(rig); break;
        }
    }

    /// <summary>
    /// One declaration per stage, each taking the rig built in Stage. The bodies are in the St
    /// files.
    /// </summary>
    static partial void St1(Rig rig);
    static partial void St2(Rig rig);
    static partial void St3(Rig rig);
    static partial void St4(Rig rig);
    static partial void St5(Rig rig);
    static partial void St6(Rig rig);
    static partial void St7(Rig rig);
    static partial void St8(Rig rig);
    static partial void St9(Rig rig);
    static partial void St10(Rig rig);
    static partial void St11(Rig rig);
    static partial void St12(Rig rig);
    static partial void St13(Rig rig);
    static partial void St14(Rig rig);
    static partial void St15(Rig rig);
}
