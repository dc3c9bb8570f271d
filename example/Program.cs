// The start: opens build index 0 (OP) or the scene named on the command line, then turns typed
// commands into touches, tilt, typing and waiting, printing what the game does.
using System;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Player.Boot(args.Length > 0 ? args[0] : Player.BuildOrder[0], "player.prefs");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            if (line.Trim() == "quit") break;
            try { Player.Command(line); }
            catch (Exception e) { Engine.Print("error " + e.Message); }
        }
    }
}
