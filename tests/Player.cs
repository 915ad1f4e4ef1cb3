/*
 * Runs the built game as a separate dotnet process for end-to-end play. A Player owns a temporary
 * folder and the GAME_ settings that point the game's prefs, leaderboard and optional config into
 * it, and prepares state by editing the prefs JSON before starting. Game launches Host.dll with
 * only those GAME_ variables, collects its standard output on a background reader under a lock,
 * and writes commands to standard input. Finish closes that input and waits for the exit. The
 * static helpers then pick errors, looks and named values out of the collected text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;

/// <summary>
/// One player's phone: its own PlayerPrefs, leaderboard store and settings. Each Play starts the
/// game as the README does, types the commands and returns what it printed.
/// </summary>
public sealed class Player : IDisposable
{
    public readonly string dir = Directory.CreateTempSubdirectory("village").FullName;
    public readonly Dictionary<string, string> settings = new Dictionary<string, string>();

    public Player()
    {
        settings["GAME_PREFS"] = Path.Combine(dir, "prefs.json");
        settings["GAME_LEADERBOARD"] = Path.Combine(dir, "leaderboard.json");
        settings["GAME_DEVICE_ID"] = "me";
    }

    public string PrefsText { get { return File.ReadAllText(settings["GAME_PREFS"]); } }

    /// <summary>A player who has been through the tutorial before, with no hut built.</summary>
    public static Player Veteran(int launches = 0)
    {
        var player = new Player();
        player.SetPrefs("int", "TutorStatus", 1);
        player.SetPrefs("int", "launchesCount", launches);
        return player;
    }

    public void SetPrefs(string kind, string key, JsonNode value)
    {
        var path = settings["GAME_PREFS"];
        // Prefs are grouped by kind, for example {"int":{"TutorStatus":1}}. An existing file is
        // merged into rather than replaced, so successive calls add up.
        var prefs = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
        if (prefs[kind] == null) prefs[kind] = new JsonObject();
        prefs[kind][key] = value;
        File.WriteAllText(path, prefs.ToJsonString());
    }

    /// <summary>The shipped config with the given start amount of every resource but influence.</summary>
    public void UseStock(float amount)
    {
        var config = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "easy_configs.json")));
        var stock = config["app"]["config"]["baseParameters"]["resourcesInStart"].AsObject();
        // The keys are copied to a list first, so the object is not changed while it is being
        // enumerated.
        foreach (var name in stock.Select(p => p.Key).Where(k => k != "influence").ToList()) stock[name] = amount;
        settings["GAME_CONFIG"] = Path.Combine(dir, "config.json");
        File.WriteAllText(settings["GAME_CONFIG"], config.ToJsonString());
    }

    public string Play(params string[] commands)
    {
        using (var game = Start())
        {
            game.Send(commands);
            return game.Finish();
        }
    }

    public Game Start() { return new Game(settings); }

    public void Dispose() { Directory.Delete(dir, true); }

    public sealed class Game : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public Game(Dictionary<string, string> settings)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(settings["GAME_PREFS"]),
            };
            // Inherited GAME_ variables are removed first, including any the in-process tests set
            // on this process, so the game sees only this player's settings.
            foreach (var key in start.Environment.Keys.Where(k => k.StartsWith("GAME_")).ToList()) start.Environment.Remove(key);
            foreach (var setting in settings) start.Environment[setting.Key] = setting.Value;
            process = Process.Start(start);
            // The handler runs on a reader thread, so it appends under the same lock that Output
            // reads with. The null Data sent at end of stream adds an empty line.
            process.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
        }

        public string Output { get { lock (output) return output.ToString(); } }

        public void Send(params string[] commands)
        {
            foreach (var command in commands) process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
        }

        /// <summary>Waits until the game has printed the text.</summary>
        public void WaitFor(string text)
        {
            // Polls every 50 ms up to 600 times, about 30 seconds, before the assert fails.
            for (int i = 0; i < 600 && !Output.Contains(text); i++) Thread.Sleep(50);
            Assert.Contains(text, Output);
        }

        public string Finish()
        {
            process.StandardInput.Close();
            Assert.True(process.WaitForExit(60000), "the game did not end");
            // The second wait has no timeout and returns only after the redirected output has been
            // fully read, so Output is complete.
            process.WaitForExit();
            return Output;
        }

        public void Dispose()
        {
            // Kills a game still running, for example when an assert failed before Finish.
            if (!process.HasExited) process.Kill();
            process.Dispose();
        }
    }

    public static void NoErrors(string output)
    {
        // The (?m) flag lets ^ match at every line start, so any line beginning "error:" fails.
        Assert.DoesNotMatch("(?m)^error:", output);
    }

    /// <summary>What each look printed with what the commands after it printed, in order.</summary>
    public static string[] Looks(string output)
    {
        // Skip(1) drops whatever was printed before the first look. Each piece then runs up to the
        // next "> look".
        return output.Split("> look").Skip(1).ToArray();
    }

    /// <summary>What a look printed for a name: Seen(look, "wood") is "150", or null.</summary>
    public static string Seen(string look, string name)
    {
        // TrimEnd('\r') allows for CRLF output. For the line "wood: 150", Substring(4 + 2) gives
        // "150".
        var line = look.Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(name + ": "));
        return line?.Substring(name.Length + 2);
    }
}
