// Stand-in for the Unity player (the host): loads a scene, runs frames and takes the user's input as typed
// commands on standard input, one a line; the Debug log is printed as it comes.
//   dotnet run --project stubs/Player -- [--scene Main] [--resources DIR] [--step 0.0333] [--seed N] [--screen 720x1280] [--fast]
// Commands: wait SECONDS | click PATH | type PATH TEXT | press X Y | move X Y | release | key NAME | screen | quit
// Frames advance only during "wait", at the fixed step, paced in real time (unless --fast).
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine.StandIn;

static class Program
{
    static int Main(string[] args)
    {
        string scene = "Main";
        float step = 1f / 30f;
        bool fast = false;
        for (int i = 0; i < args.Length; i++)
        {
            string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException($"{args[i]} needs a value");
            switch (args[i])
            {
                case "--scene": scene = Next(); break;
                case "--resources": Host.ResourcesRoot = Next(); break;
                case "--step": step = float.Parse(Next(), CultureInfo.InvariantCulture); break;
                case "--seed": UnityEngine.Random.InitState(int.Parse(Next())); break;
                case "--fast": fast = true; break;
                case "--screen":
                    var wh = Next().Split('x');
                    Host.SetScreen(int.Parse(wh[0]), int.Parse(wh[1]), 320); break;
                default: Console.Error.WriteLine($"unknown option {args[i]}"); return 2;
            }
        }
        System.Reflection.Assembly.Load("GameTwo"); // the game's scripts, as the player loads them
        if (!Host.LoadScene(scene)) return 1;

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string Arg(int n) => n < parts.Length ? parts[n] : "";
            float Num(int n) => float.Parse(Arg(n), CultureInfo.InvariantCulture);
            string error = null;
            try
            {
                switch (parts[0])
                {
                    case "wait": Wait(Num(1), step, fast); break;
                    case "click": error = Host.Click(line.Substring(6).Trim()); break;
                    case "type": error = Host.Type(Arg(1), Arg(2)); break;
                    case "press": Host.Press(Num(1), Num(2)); break;
                    case "move": Host.Move(Num(1), Num(2)); break;
                    case "release": Host.Release(); break;
                    case "key": Host.Key(Arg(1)); break;
                    case "screen": Console.Write("--- screen ---\n" + Host.DescribeScreen() + "--- end ---\n"); break;
                    case "quit": Host.Shutdown(); return 0;
                    default: error = "unknown command (wait, click, type, press, move, release, key, screen, quit)"; break;
                }
            }
            catch (FormatException) { error = "bad number in: " + line; }
            if (error != null) Console.WriteLine("! " + error);
        }
        Host.Shutdown();
        return 0;
    }

    static void Wait(float seconds, float step, bool fast)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / step));
        var clock = Stopwatch.StartNew();
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
        {
            Host.Frame(step);
            var ahead = TimeSpan.FromSeconds((i + 1) * step) - clock.Elapsed;
            if (!fast && ahead > TimeSpan.Zero) Thread.Sleep(ahead);
        }
    }
}
