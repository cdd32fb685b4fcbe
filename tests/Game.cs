using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

// The host run as a player runs it, in a folder of its own (so with PlayerPrefs of its own), fed
// one typed line at a time; each call returns what the game printed before its next prompt.
sealed class Game : IDisposable
{
    readonly Process process;
    public readonly string Folder;
    public readonly string Boot;

    public Game(string prefs = "", string folder = null)
    {
        Folder = folder ?? Directory.CreateTempSubdirectory().FullName;
        if (folder == null)
        {
            File.WriteAllText(Path.Combine(Folder, "PlayerPrefs.txt"), prefs);
        }
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
        {
            WorkingDirectory = Folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        process = Process.Start(start);
        Boot = Read();
    }

    public string Do(params string[] lines) => string.Concat(lines.Select(line =>
    {
        process.StandardInput.WriteLine(line);
        return Read();
    }));

    public Dictionary<string, string> Prefs() =>
        File.ReadAllLines(Path.Combine(Folder, "PlayerPrefs.txt")).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]);

    // The level's six pairs, as its data file holds them.
    public static string[][] Pairs(int level) =>
        File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Data", "level_" + level + ".txt")).Select(l => l.Split(',')).ToArray();

    // The node that shows this half on the screen now.
    public string Node(string side, string half) =>
        Regex.Match(Do("show"), @"(node_" + side + @"_\d) \[\w+\]\n\s+text """ + half + @"""").Groups[1].Value;

    // Drags the left half of the pair onto its right half.
    public string Join(string[] pair) => Do("drag " + Node("left", pair[0]) + " " + Node("right", pair[1]));

    // Plays the level to its end: all six pairs, then the success panel.
    public string Win(int level) => string.Concat(Pairs(level).Select(pair => Join(pair) + Do("wait 3")));

    public void Dispose()
    {
        process.StandardInput.Close();
        process.WaitForExit();
    }

    string Read()
    {
        var text = new StringBuilder();
        while (!(text.Length >= 2 && text[^2] == '>' && text[^1] == ' ' && (text.Length == 2 || text[^3] == '\n')))
        {
            int c = process.StandardOutput.Read();
            if (c < 0)
            {
                break;
            }
            text.Append((char)c);
        }
        return text.ToString().TrimEnd('>', ' ');
    }
}
