// The rig that every stage scene shares.
using UnityEngine;
using static Build;

public class Rig
{
    public static Rig Build(int stage)
    {
        return new Rig();
    }
}
