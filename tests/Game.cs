using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>The example run as the player runs it: commands on its standard input, screens read back.</summary>
public sealed class Game : IDisposable
{
	readonly Process process;
	public readonly string folder;
	public string screen;

	public Game(string folder = null)
	{
		this.folder = folder ?? Directory.CreateTempSubdirectory("snake").FullName;
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
		start.ArgumentList.Add(this.folder);
		process = Process.Start(start);
		process.ErrorDataReceived += (sender, e) => { };
		process.BeginErrorReadLine();
		screen = Read();
	}

	string Read()
	{
		StringBuilder text = new StringBuilder();
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null && line != "")
			text.AppendLine(line);
		return text.ToString();
	}

	public string Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			process.StandardInput.WriteLine(command);
			screen = Read();
		}
		return screen;
	}

	public bool Ended() { return process.WaitForExit(10000); }

	/// <summary>New Game, then past Ready, Set and Go.</summary>
	public void Start() { Do("click New Game", "wait 151"); }

	public string Line(string start)
	{
		Match m = Regex.Match(screen, "^" + Regex.Escape(start) + "(.*)$", RegexOptions.Multiline);
		return m.Success ? m.Groups[1].Value : null;
	}

	public static float[] Numbers(string text)
	{
		return Array.ConvertAll(Regex.Matches(text, @"-?\d+(\.\d+)?").Select(m => m.Value).ToArray(), s => float.Parse(s, CultureInfo.InvariantCulture));
	}

	/// <summary>Every node's x, y and z in turn, the head first.</summary>
	public float[] Snake() { return Numbers(Line("snake ")); }

	public int Score() { return int.Parse(Line("text TotalScoreText: Score : ").Split(' ')[0]); }

	public void Dispose()
	{
		if (!process.HasExited)
			process.Kill();
	}
}
