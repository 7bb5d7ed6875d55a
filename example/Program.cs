using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Console start: loads the lobby, then for each typed line applies it, runs frames and prints
/// the screen. End of input ends the program.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        EngineLoop.LoadSceneNow(0);
        Console.Write(TextScreen.Render());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            if (line.StartsWith("#"))
            {
                Console.WriteLine(line);
                continue;
            }
            if (!PadInput.Apply(line))
            {
                Console.WriteLine(PadInput.Usage);
                continue;
            }
            Console.WriteLine("> " + line);
            Console.Write(TextScreen.Render());
        }
    }
}

/// <summary>
/// Typed pad input: "&lt;slot 1-4&gt; &lt;action&gt; [value]" or "wait &lt;seconds&gt;". A press or an axis
/// value lasts one frame, then idle frames let the 0.25 s stick repeat timers pass.
/// </summary>
public static class PadInput
{
    public const float Step = 1f / 30f;
    public const int IdleFrames = 9;
    public static readonly string[] Buttons = { "Confirm", "Cancel", "LockCard", "ShowMenu" };
    public static readonly string[] Axes = { "CycleCard", "CycleDrone", "MoveCameraX", "MoveCameraY", "ZoomCamera" };
    public const string Usage = "usage: <slot 1-4> Confirm|Cancel|LockCard|ShowMenu, <slot 1-4> CycleCard|CycleDrone|MoveCameraX|MoveCameraY|ZoomCamera <-1..1>, or wait <seconds>";

    /// <summary>Applies one line and runs its frames; false, with nothing changed, if unreadable.</summary>
    public static bool Apply(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0].Equals("wait", StringComparison.OrdinalIgnoreCase))
        {
            if (!float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)
                || !(seconds >= 0 && seconds <= 3600)) return false; // also refuses NaN
            Wait(seconds);
            return true;
        }
        if (words.Length < 2 || words.Length > 3 || !int.TryParse(words[0], out int slot) || slot < 1 || slot > 4)
            return false;
        string button = Find(Buttons, words[1]);
        string axis = Find(Axes, words[1]);
        if (button != null && words.Length == 2)
        {
            Rewired.ReInput.SetButtonDown(slot - 1, button);
        }
        else if (axis != null)
        {
            float value = 1;
            if (words.Length == 3 && (!float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                || !(value >= -1 && value <= 1))) return false;
            Rewired.ReInput.SetAxis(slot - 1, axis, value);
        }
        else return false;
        Run(1 + IdleFrames);
        return true;
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) EngineLoop.RunFrame(Step);
    }

    public static void Wait(float seconds)
    {
        Run((int)Math.Round(seconds / Step));
    }

    static string Find(string[] names, string word)
    {
        foreach (string name in names)
            if (name.Equals(word, StringComparison.OrdinalIgnoreCase)) return name;
        return null;
    }
}
