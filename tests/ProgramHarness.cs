using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

// The program as its users run it: the game server stand-in and the start as child processes (their builds come
// with the test project's references), the server on a free port with its users file in a temporary folder.
public sealed class GameServerProcess : IDisposable
{
    public readonly string Dir = Directory.CreateTempSubdirectory("solvozo").FullName;
    public int Port, HttpPort;  // the pictures' port: none while 0
    public int? Seed;           // the decks' shuffle, alike on every run
    Process _process;

    // Users "name:password[:chips]" (100000 chips unless given) are in the users file from the start.
    public GameServerProcess(params string[] users)
    {
        File.WriteAllText(Path.Combine(Dir, "users.json"), "[" + string.Join(",", users.Select(u => u.Split(':')).Select((u, i) =>
            $"{{\"Id\":{i + 1},\"Username\":\"{u[0]}\",\"Password\":\"{u[1]}\",\"Email\":\"{u[0]}@x.org\",\"Name\":\"{u[0]}\",\"Chip\":{(u.Length > 2 ? u[2] : "100000")}}}")) + "]");
        Start();
    }

    // Starts (again, on the same port; table turns of 2 s) and waits for "listening".
    public void Start()
    {
        _process = Launch("GameServer.dll", Port + " " + Path.Combine(Dir, "users.json") + " " + HttpPort + " 2" + (Seed == null ? "" : " \"\" " + Seed));
        for (string line; (line = _process.StandardOutput.ReadLine()) != null;)
            if (line.StartsWith("GameServer listening on 127.0.0.1:"))
            {
                Port = int.Parse(line.Substring(34).Split(',')[0]);
                new Thread(() => _process.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
                return;
            }
        throw new Exception("GameServer did not start: " + _process.StandardError.ReadToEnd());
    }

    public void Stop()
    {
        _process.Kill();
        _process.WaitForExit();
    }

    // A program run with its saved preferences in Dir/<prefs>.
    public GameProgram Program(string prefs = "prefs") => new GameProgram(Launch("SolvoZo.Start.dll", "port=" + Port + " prefs=" + Path.Combine(Dir, prefs)));

    // Runs the program with these input lines to their end; its output.
    public string Run(params string[] lines)
    {
        using var p = Program();
        p.Send(lines);
        return p.End();
    }

    internal static Process Launch(string dll, string args)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, dll) + " " + args)
        { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
        return Process.Start(info);
    }

    public void Dispose()
    {
        if (!_process.HasExited) Stop();
    }
}

// One running program: send input lines, wait for output.
public sealed class GameProgram : IDisposable
{
    readonly Process _process;
    readonly StringBuilder _out = new StringBuilder();
    int _seen;

    public GameProgram(Process process)
    {
        _process = process;
        _process.OutputDataReceived += (s, e) => { lock (_out) if (e.Data != null) _out.AppendLine(e.Data); };
        _process.BeginOutputReadLine();
        _process.ErrorDataReceived += (s, e) => { };
        _process.BeginErrorReadLine();
    }

    public string Output { get { lock (_out) return _out.ToString(); } }

    public void Send(params string[] lines)
    {
        foreach (var l in lines) _process.StandardInput.WriteLine(l);
        _process.StandardInput.Flush();
    }

    // Waits until the output after the last text waited for holds this text (at most the seconds given).
    public void Until(string text, int seconds = 15)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        int at;
        while ((at = Output.IndexOf(text, _seen)) < 0)
        {
            Assert.True(DateTime.Now < end, "no \"" + text + "\" in:\n" + Output.Substring(_seen));
            Thread.Sleep(20);
        }
        _seen = at + text.Length;
    }

    // Ends the input and waits for the program to end; its output.
    public string End(int seconds = 30)
    {
        _process.StandardInput.Close();
        Assert.True(_process.WaitForExit(seconds * 1000), "still running:\n" + Output);
        _process.WaitForExit();
        return Output;
    }

    public void Dispose()
    {
        if (!_process.HasExited) _process.Kill();
    }
}

public static class ProgramScripts
{
    // A person takes longer than the landing page's 0.1 s look for saved credentials: so does the script.
    public static string[] SignIn(string user, string password) => new[]
    {
        "wait 0.3", "click SignInButton", "type SignInDialog/Username " + user, "type SignInDialog/Password " + password, "click SignInDialog/OkButton"
    };

    public static string[] SignUp(string user, string password, string email) => new[]
    {
        "wait 0.3", "click SignUpButton", "type SignUpDialog/Username " + user, "type SignUpDialog/Password " + password,
        "type SignUpDialog/ConfirmPassword " + password, "type SignUpDialog/Email " + email, "click SignUpDialog/OkButton"
    };

    // The outputs of the program's "show" lines, in order.
    public static string[] Shows(string output) => output.Split("> show").Skip(1).ToArray();

    public static string[] Concat(params object[] parts) => parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
}
