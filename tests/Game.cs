using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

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
		start.ArgumentList.Add("1");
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

	/// <summary>New Game, then past Ready, Set and Go, until the first fruit is there.</summary>
	public void Start() { Do("click New Game", "wait 152"); }

	/// <summary>Load, the first row, OK.</summary>
	public void Load() { Do("click Load", "row 1", "click OKButton"); }

	/// <summary>A game whose nodes stand at these x (z 0) and move along +X, with a fruit of this kind and place.</summary>
	public static PlayerData Snake(int foodIndex, float foodX, float foodZ, params float[] nodes)
	{
		PlayerData data = new PlayerData { foodIndex = foodIndex, foodPos = new Vector3(foodX, 0.5f, foodZ), speed = 0.05f };
		data.posCount = nodes.Length;
		data.pos = nodes.Select(x => new Vector3(x, 0.7f, 0)).ToList();
		data.offset = nodes.Select(x => new Vector3(0.05f, 0, 0)).ToList();
		data.track = new List<TrackManager.Turn>();
		return data;
	}

	/// <summary>Writes a save as the game does: NNNN.dat2 (the name) and NNNN.dat (the game).</summary>
	public static string Save(PlayerData data, string folder = null, int id = 0)
	{
		folder = folder ?? Directory.CreateTempSubdirectory("snake").FullName;
		string path = Path.Combine(folder, id.ToString().PadLeft(4, '0') + ".dat");
		new Serializer().Serialize(new FileData { saveName = "save " + id }, path + "2");
		new Serializer().Serialize(data, path);
		return folder;
	}

	/// <summary>The open list's rows, joined by |.</summary>
	public string Rows() { return string.Join("|", screen.Split('\n').Where(l => l.StartsWith("row ")).Select(l => l.Split(": ")[1])); }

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
