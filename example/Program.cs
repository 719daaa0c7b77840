// The start of the game without Unity: it does the host's part and no more. It builds the prefabs
// and the two scenes in code, as the editor's prefab and scene files did, loads "MenuScene", then
// runs frames, reads the player's commands from standard input and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	static GameObject rowPrefab;
	static GameObject textPrefab;

	/// <summary>The arguments, both optional: the folder for saves (Application.persistentDataPath), and a seed for Random.</summary>
	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "snake");
		Directory.CreateDirectory(Application.persistentDataPath);
		if (args.Length > 1)
			UnityEngine.Random.InitState(int.Parse(args[1]));
		BuildPrefabs();
		SceneManager.builders["MenuScene"] = BuildMenuScene;
		SceneManager.builders["PlayScene"] = BuildPlayScene;
		SceneManager.LoadScene("MenuScene");
		World.Frame();
		World.Frame();
		Print();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
		{
			Do(line.Trim());
			Print();
		}
	}

	/// <summary>One command: a key name, wait N, axis NAME V, click NAME, row N or type TEXT.</summary>
	static void Do(string command)
	{
		string[] words = command.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "wait":
				for (int n = int.Parse(rest); n > 0; n--)
					World.Frame();
				return;
			case "axis":
				string[] axis = rest.Split(' ');
				Input.Hold(axis[0], float.Parse(axis[1]));
				break;
			case "click":
				World.Frame(() => Buttons().FirstOrDefault(b => b.gameObject.name == rest && b.interactable)?.onClick.Invoke());
				return;
			case "row":
				World.Frame(() => Rows().ElementAtOrDefault(int.Parse(rest) - 1)?.GetComponent<EventTrigger>()?.OnPointerClick());
				return;
			case "type":
				InputField field = Rows().Select(r => r.GetComponent<InputField>()).FirstOrDefault(f => f != null && f.enabled && Selected(f));
				if (field != null)
					field.text = rest;
				break;
			default:
				Input.Press(words[0]);
				break;
		}
		World.Frame();
	}

	static bool Shown(Component c)
	{
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			Canvas canvas = t.gameObject.GetComponent<Canvas>();
			if (canvas != null)
				return canvas.enabled;
		}
		return true;
	}

	static IEnumerable<Button> Buttons() { return World.Components().OfType<Button>().Where(Shown); }

	static IEnumerable<GameObject> Rows()
	{
		GameObject panel = GameObject.Find("Panel");
		return panel == null || !Shown(panel.transform) ? new GameObject[0] : panel.transform.Cast<Transform>().Select(t => t.gameObject);
	}

	static bool Selected(Component row) { return !Equals(row.GetComponent<Image>().color, Color.white); }

	static void Print()
	{
		Console.WriteLine("scene " + SceneManager.activeScene + ", frame " + World.frame);
		List<Component> all = World.Components().ToList();
		foreach (GUIText t in all.OfType<GUIText>().Where(t => t.enabled))
			Console.WriteLine("text {0}: {1} at ({2:F0}, {3:F0}) alpha {4:F2}", t.gameObject.name, t.text, t.pixelOffset.x, t.pixelOffset.y, t.color.a);
		foreach (Text t in all.OfType<Text>().Where(t => t.enabled && Shown(t) && t.transform.parent?.gameObject.name != "Panel"))
			Console.WriteLine("text {0}/{1}: {2}", t.transform.parent?.gameObject.name, t.gameObject.name, t.text);
		foreach (Button b in Buttons())
			Console.WriteLine("button {0} at x {1:F0}: {2}", b.gameObject.name, b.transform.localPosition.x, b.interactable ? "clickable" : "not clickable");
		int n = 0;
		foreach (GameObject row in Rows())
		{
			InputField field = row.GetComponent<InputField>();
			Console.WriteLine("row {0}: {1}{2}{3}", ++n, field != null ? field.text : row.GetComponent<Text>().text,
				field != null && Selected(field) ? " [selected]" : "", field != null && !field.enabled ? " [read-only]" : "");
		}
		List<GameObject> snake = World.objects.Where(o => o.CompareTag("Head") || o.CompareTag("Node")).ToList();
		if (snake.Count > 0)
			Console.WriteLine("snake " + string.Join(" ", snake.Select(o => o.transform.position)));
		foreach (GameObject fruit in World.objects.Where(o => o.CompareTag("Food")))
			Console.WriteLine("fruit {0} at {1}, turned {2:F0}", fruit.name.Replace("(Clone)", ""), fruit.transform.position, fruit.transform.rotation.eulerAngles.y % 360);
		NodeManager nodes = UnityEngine.Object.FindObjectOfType(typeof(NodeManager)) as NodeManager;
		Movement movement = UnityEngine.Object.FindObjectOfType(typeof(Movement)) as Movement;
		if (nodes != null && movement != null)
			Console.WriteLine("speed {0:F3}, turns {1}{2}", movement.speed, nodes.GetTrack().Count, movement.pause ? ", paused" : "");
		Camera camera = all.OfType<Camera>().LastOrDefault();
		if (camera != null)
			Console.WriteLine("camera field of view {0:F1}", camera.fieldOfView);
		GameObject fade = GameObject.Find("FadeImage");
		if (fade != null)
			Console.WriteLine("fade alpha {0:F2}", fade.GetComponent<Image>().color.a);
		string[] playing = all.OfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.gameObject.name).Distinct().ToArray();
		if (playing.Length > 0)
			Console.WriteLine("playing " + string.Join(", ", playing));
		foreach (IguanaCharacter iguana in all.OfType<IguanaCharacter>())
			Console.WriteLine("iguana at {0}, turned {1:F0}: {2}", iguana.transform.position, iguana.transform.rotation.eulerAngles.y, iguana.action);
		Console.WriteLine();
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject o = new GameObject(name);
		if (parent != null)
			o.transform.SetParent(parent.transform, false);
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	static Button MakeButton(string name, GameObject parent, float x, float y, Action click)
	{
		Button button = Make(name, parent, x, y).AddComponent<Button>();
		button.gameObject.AddComponent<RectTransform>().rect = new Rect(0, 0, 200, 30);
		button.onClick.AddListener(click);
		return button;
	}

	static void BuildPrefabs()
	{
		// The node's resting height is the node spacing; its box is small enough that neighbours
		// never touch, even through a turn.
		GameObject node = Make("Node", null, 0, 0.5f, 0);
		node.tag = "Node";
		node.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
		node.AddComponent<Node>();
		Resources.Add("Node", node);
		foreach (string name in Enum.GetNames(typeof(FoodSpwan.FOOD)).Where(f => f != "NUM_OF_FOODS"))
		{
			GameObject fruit = Make(name[0] + name.Substring(1).ToLower(), null, 0, 0.5f, 0);
			fruit.tag = "Food";
			fruit.AddComponent<BoxCollider>();
			Resources.Add("Fruits/" + fruit.name, fruit);
		}
		Resources.Add("ScoreText", Make("ScoreText")).AddComponent<GUIText>();
		rowPrefab = Resources.Add("Row", Make("Row"));
		rowPrefab.AddComponent<InputField>();
		rowPrefab.AddComponent<Image>();
		rowPrefab.AddComponent<InputFieldData>();
		rowPrefab.AddComponent<EventTrigger>();
		textPrefab = Resources.Add("TopText", Make("TopText"));
		textPrefab.AddComponent<Text>();
	}

	static void BuildMenuScene()
	{
		GameObject canvas = Make("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<RectTransform>().rect = new Rect(0, 0, 800, 600);
		Add<RectTransform>("BackgroundImage").rect = new Rect(0, 0, 800, 600);
		MenuManager menu = Add<MenuManager>("MenuManager");
		string[] names = { "New Game", "Resume", "Save", "Load", "Top 10", "Quit" };
		Action[] clicks = { menu.NewGame, menu.ResumeGame, menu.SaveGame, menu.LoadGame, menu.Top10, menu.QuitGame };
		for (int i = 0; i < names.Length; i++)
			MakeButton(names[i], canvas, 0, 100 - 40 * i, clicks[i]);
		Button[] buttons = canvas.GetComponentsInChildren<Button>();
		menu.resumebutton = buttons[1];
		menu.savebutton = buttons[2];
		menu.inputFieldPrefab = rowPrefab;
		menu.textPrefab = textPrefab;
		menu.enterButtonSpeed = 5;

		GameObject list = Make("ListCanvas");
		list.AddComponent<Canvas>().enabled = false;
		Make("Panel", list);
		Add<Text>("Text", MakeButton("OKButton", list, 100, -200, menu.OKButtonClicked).gameObject);
		MakeButton("LeftButton", list, -200, -200, menu.OnLeftButtonClick);
		MakeButton("RightButton", list, 200, -200, menu.OnRightButtonClick);
		MakeButton("BackButton", list, -100, -200, menu.BackButtonClicked);

		GameObject music = Make("Music");
		music.AddComponent<AudioListener>();
		Add<AudioSource>("Background Music", music);
		Add<AudioSource>("Bite Sound", music);

		GameObject iguana = Make("Iguana", null, 3, 0, -2);
		iguana.AddComponent<IguanaCharacter>();
		iguana.AddComponent<IguanaUserController>();
	}

	static void BuildPlayScene()
	{
		GameObject camera = Make("Main Camera", null, 0, 10, -6);
		camera.AddComponent<Camera>();
		camera.AddComponent<PlayScene>().mainCam = camera;
		camera.AddComponent<Fading>();
		Add<Image>("FadeImage").color = new Color(0, 0, 0, 1);
		Add<GUIText>("InitText").enabled = false;
		GUIText lose = Add<GUIText>("LoseText");
		lose.text = "Game Over";
		lose.enabled = false;
		Add<GUIText>("TotalScoreText");
		// The walls close the field at ±7.5.
		float[,] walls = { { 0, 8, 16, 1 }, { 8, 0, 1, 16 }, { -8, 0, 1, 16 }, { 0, -8, 16, 1 } };
		for (int i = 0; i < 4; i++)
		{
			GameObject wall = Make("Wall" + (i + 1), null, walls[i, 0], 0.7f, walls[i, 1]);
			wall.transform.localScale = new Vector3(walls[i, 2], 2, walls[i, 3]);
			wall.AddComponent<BoxCollider>();
		}
		Add<Quantization>("Quantization");
	}
}
