// Stand-in for the analytics server client: not the client. No network: a post prints a line.
using System.Collections;
using UnityEngine;

namespace ActTransmission
{
    public class PostData
    {
        public readonly string kind;
        public readonly int value;
        public PostData(string kind, int value) { this.kind = kind; this.value = value; }
    }

    public static class DataTransmission
    {
        public static void SetHash() => Engine.Print("server hash set");

        public static IEnumerator LogToServer(bool wait, PostData post)
        {
            Engine.Print("server post " + post.kind + " " + post.value);
            yield break;
        }
    }
}
