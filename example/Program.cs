/*
 * Reads commands from standard input until it ends, echoes each one, and dispatches on the first
 * word. set writes a PlayerPrefs string, load and wait drive Scenes, and show lists live objects.
 * Any other word names a type whose live instance gets one method call by reflection. An exception
 * from any command is printed and the loop reads on.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The start: plays the game's scenes on the engine stand-in, one typed command a line.
public static class Program
{
    static void Main()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // Empty entries are dropped, so a blank line reaches Run as zero words. Exceptions
            // thrown inside a reflected call arrive wrapped, so the catch prints the inner
            // message.
            try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }

    static void Run(string[] words)
    {
        if (words.Length == 0) return;
        if (words[0] == "set") PlayerPrefs.SetString(words[1], words[2]);
        else if (words[0] == "load") Scenes.Load(words[1]);
        else if (words[0] == "wait") Scenes.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
        else if (words[0] == "show") Show();
        else Call(words);
    }

    // As a button or another script would: a public method of the live object of that type.
    static void Call(string[] words)
    {
        Type type = typeof(GameUp).Assembly.GetType(words[0]);
        if (type == null) throw new Exception("unknown command or type " + words[0]);
        UnityEngine.Object target = UnityEngine.Object.FindObjectOfType(type);
        if (target == null) throw new Exception("no live " + words[0]);
        MethodInfo method = words.Length > 1 ? type.GetMethod(words[1]) : null;
        if (method == null) throw new Exception("unknown method for " + words[0]);
        ParameterInfo[] parameters = method.GetParameters();
        // Only the first parameter gets a value, converted from the third word with invariant
        // culture: "GameController UpdateCash 50" calls UpdateCash(50).
        object[] args = parameters.Length == 0 ? null : new[] { Convert.ChangeType(words[2], parameters[0].ParameterType, CultureInfo.InvariantCulture) };
        method.Invoke(target, args);
    }

    static void Show()
    {
        foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            Text text = g.GetComponent<Text>();
            Console.WriteLine("  " + g.name + (text != null ? ": " + text.text : ""));
        }
    }
}
