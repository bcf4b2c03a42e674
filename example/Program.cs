// Starts the game as Unity would and reads typed commands: click PATH, wait SECONDS, pause,
// resume, show, quit.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

Scene.Start();
Console.WriteLine(Scene.Screen());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    // Splits at the first space only, so the path after click keeps any spaces it contains.
    var words = line.Trim().Split(' ', 2);
    switch (words[0])
    {
        case "click":
            if (words.Length < 2 || !Scene.Click(words[1])) Console.WriteLine("押せるボタンがありません");
            break;
        case "wait" when words.Length == 2 && double.TryParse(words[1], out var seconds):
            var clock = Stopwatch.StartNew();
            var last = 0.0;
            while (last < seconds)
            {
                Thread.Sleep(33);
                // Steps by the real time since the last step, capped at the requested total, so
                // the steps add up to exactly the typed seconds. For example, wait 0.1 gives about
                // three 0.033 steps and a last small one.
                var now = Math.Min(seconds, clock.Elapsed.TotalSeconds);
                Engine.Step(now - last);
                last = now;
            }
            break;
        case "pause":
        case "resume":
            Engine.Send("OnApplicationPause", words[0] == "pause");
            break;
        case "show":
            break;
        default:
            Console.WriteLine("commands: click PATH, wait SECONDS, pause, resume, show, quit");
            // A wait with a missing or unparsable number lands here too; continue skips reprinting
            // the screen.
            continue;
    }
    Console.WriteLine(Scene.Screen());
}
Engine.Send("OnApplicationPause", true);
PlayerPrefs.Save();
