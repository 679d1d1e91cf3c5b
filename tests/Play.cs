using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

/// <summary>
/// Plays the game from its start, the example, as a person would: typed commands in, the log and the screen out.
/// Each run keeps its PlayerPrefs and files in a temporary folder of its own.
/// </summary>
static class Play
{
    public static string NewSave()
    {
        return Directory.CreateTempSubdirectory("game-test").FullName;
    }

    public static string Run(params string[] commands)
    {
        return RunIn(NewSave(), commands);
    }

    public static string RunIn(string save, params string[] commands)
    {
        return RunWith(new[] { "--save", save }, commands);
    }

    public static string RunWith(string[] args, params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
        foreach (string arg in args) info.ArgumentList.Add(arg);
        using (Process process = Process.Start(info))
        {
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output.Replace("\r", "");
        }
    }

    /// <summary>The output of the n-th (1-based) run of a command, up to the next command.</summary>
    public static string After(string output, string command, int n = 1)
    {
        string[] parts = ("\n" + output).Split("\n> " + command + "\n");
        return n < parts.Length ? parts[n].Split("\n> ")[0] : "";
    }

    /// <summary>Saved progress, as the game's PlayerPrefs file holds it: key, type and value.</summary>
    public static void Seed(string save, params (string key, object value)[] prefs)
    {
        var values = prefs.ToDictionary(p => p.key, p => new[]
        {
            p.value is int ? "int" : p.value is float ? "float" : "string",
            Convert.ToString(p.value, CultureInfo.InvariantCulture)
        });
        File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), JsonSerializer.Serialize(values));
    }

    /// <summary>Saved levels first..last, each with that fraction of its ink used.</summary>
    public static (string, object)[] Levels(int first, int last, float usedInk)
    {
        return Enumerable.Range(first, last - first + 1).Select(i => ("LevelUsedInk-" + i, (object)usedInk)).ToArray();
    }

    public static string Pref(string save, string key)
    {
        var values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
        return values.TryGetValue(key, out string[] v) ? v[1] : null;
    }
}
