// The example host: does Unity's part for the game on the engine stand-in. It builds the three scenes
// (0 the menu, 1 "Main" hunter mode, "MainPlus" cat mode), taps through EasyTouch and prints the screen.
//   dotnet run --project example [seed]
// A line of input is the name of an object in view, or "x y", a tap at that point.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class Host
{
	/// <summary>
	/// Place puts every board piece on this layer, and LevelScene gives the player a mask of 1
	/// &lt;&lt; 8 = 256, which Physics.Raycast checks with (layerMask &amp; (1 &lt;&lt; layer)).
	/// </summary>
	public const int BoardLayer = 8;
	/// <summary>
	/// Screen lists these window groups, along with anything whose name starts with "btn", whenever
	/// they are within the view box.
	/// </summary>
	static readonly string[] Overlays = { "PauseObject", "WinObject", "CatWinObject", "TheEndObject" };

	public static void Main(string[] args)
	{
		// With no argument the seed comes from the tick count, so runs differ; a non-numeric
		// argument makes int.Parse throw.
		Start(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
		Console.Write(Screen());
		string line;
		// The loop ends when the game calls Application.Quit or input runs out, since ReadLine
		// then returns null.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] xy = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float x, y;
			// Two invariant-culture numbers, such as "1.5 -2", mean a tap at that point; any other
			// line, such as "btnPlay", is looked up as an object name.
			if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			    && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				EasyTouch.Tap(x, y);
			else if (!Tap(line.Trim()))
			{
				Console.WriteLine("nothing named \"" + line.Trim() + "\" in view");
				// An unknown name runs no frames and reprints nothing, so the game state stays as
				// it was.
				continue;
			}
			// The frames after each tap let a queued scene load at the start of the next frame and
			// let coroutines finish before the screen is printed.
			Frames();
			Console.Write(Screen());
		}
	}

	//Регистрируем сцены и запускаем сцену 0
	public static void Start(int seed)
	{
		Random.InitState(seed);
		Application.AddScene(0, "Start", StartScene);
		Application.AddScene(1, "Main", () => LevelScene(false));
		Application.AddScene(2, "MainPlus", () => LevelScene(true));
		// LoadLevel only queues scene 0; the first frame of the Frames call builds it.
		Application.LoadLevel(0);
		Frames();
	}

	//Около двух секунд кадров
	public static void Frames()
	{
		// 100 frames of 0.02 s make two seconds of game time.
		for (int i = 0; i < 100; i++)
			Application.RunFrame(0.02f);
	}

	public static bool Tap(string name)
	{
		// Only objects inside the view box count, so the first visible object with that name is
		// tapped. This matters for names such as btnExit, which several groups share.
		GameObject target = Objects().FirstOrDefault(o => o.name == name && InView(o));
		if (target == null)
			return false;
		EasyTouch.Tap(target.transform.position.x, target.transform.position.y);
		return true;
	}

	public static IEnumerable<GameObject> Objects()
	{
		return Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject);
	}

	public static bool InView(GameObject o)
	{
		// The view box is |x| ≤ 9 and |y| ≤ 7. Groups parked at x = 50 or y = 20 and prefabs at y
		// = 100 fall outside it.
		return Math.Abs(o.transform.position.x) <= 9 && Math.Abs(o.transform.position.y) <= 7;
	}

	public static bool InView(string name)
	{
		return Objects().Any(o => o.name == name && InView(o));
	}

	static void StartScene()
	{
		GameObject menu = new GameObject("Menu");
		menu.AddComponent<AudioSource>();
		StartSceneScript script = menu.AddComponent<StartSceneScript>();
		// buttonsMain starts at the origin, in view; the hunter and cat groups start at y = 20,
		// out of view.
		script.buttonsMain = Group("buttonsMain", 0, 0, "btnHunterMode", "btnCatMode", "btnExit");
		script.buttonsHunter = Group("buttonsHunter", 0, 20, "btnFirstGame", "btnPlay", "btnNewGame", "btnBack");
		script.buttonsPlus = Group("buttonsPlus", 0, 20, "btnFirstGamePlus", "btnPlayPlus", "btnNewGamePlus", "btnBack");
	}

	static void LevelScene(bool plus)
	{
		new GameObject("guiLevelText").AddComponent<GUIText>();
		foreach (string song in new[] { "Song1", "Song2", "Song3" })
			new GameObject(song).AddComponent<AudioSource>();

		//Префабы держим вне экрана
		GameObject cell = Place(new GameObject("Cell"), "Cube", 0, 100);
		GameObject empty = new GameObject("EmptyPoint");
		empty.transform.position = new Vector3(0, 100);
		empty.AddComponent<EmptyPoint>().blockTexturesList = new[] { "Block1", "Block2", "Block3" }.Select(Texture).ToList();

		GameObject level = new GameObject("LevelBuild");
		GameObject cat = new GameObject("Cat");
		new GameObject("RaycastObject").transform.parent = cat.transform;
		cat.transform.position = new Vector3(-2.435f, -2.66f);
		cat.AddComponent<AudioSource>();
		//Поля, которые в Unity задаются в инспекторе; у обоих режимов они называются одинаково
		dynamic build = plus ? level.AddComponent<LevelBuildPlus>() : (MonoBehaviour)level.AddComponent<LevelBuild>();
		build.a = cell;
		build.aEmpty = empty;
		build.pointList = new List<GameObject>();
		dynamic player = plus ? cat.AddComponent<PlayerPlus>() : (MonoBehaviour)cat.AddComponent<Player>();
		player._layer = new LayerMask { value = 1 << BoardLayer };
		player.audioButton = new AudioClip();
		player.audioWin = new AudioClip();
		player.audioFail = new AudioClip();
		if (plus)
			player.moveDistance = 1;

		//Граница: ряды -1 и 9 целиком и по одной точке с каждого конца рядов 0..8
		for (int row = -1; row <= 9; row++)
		{
			// Even rows hold k = 0..13 and odd rows hold k = 0..12, shifted 0.415 (half of 0.83)
			// to the right. In C#, -1 % 2 is -1, so row -1 takes the odd layout.
			int last = row % 2 == 0 ? 13 : 12;
			for (int k = 0; k <= last; k++)
				if (row == -1 || row == 9 || k == 0 || k == last)
					Place(new GameObject("Cube"), "Finish", (row % 2 == 0 ? -8.245f : -7.83f) + 0.83f * k, -5.54f + 0.72f * row);
		}
		new GameObject("MeshScript").AddComponent<MeshScript>();

		Button("btnPause", null, 6, 5);
		Group("PauseObject", 50, 0, "btnContinue", "btnExit");
		Group("WinObject", 50, 0, "btnContinue", "btnExit");
		Group("CatWinObject", 50, 0, "btnTry", "btnExit");
		Group("TheEndObject", 50, 0, "btnNewGame", "btnExit");
	}

	static GameObject Place(GameObject go, string tag, float x, float y)
	{
		go.tag = tag;
		go.layer = BoardLayer;
		// A radius of 0.4 is under half the 0.83 spacing, so neighbouring spheres never overlap.
		go.AddComponent<SphereCollider>().radius = 0.4f;
		go.AddComponent<MeshRenderer>();
		go.transform.position = new Vector3(x, y);
		return go;
	}

	static GameObject Texture(string name)
	{
		GameObject texture = new GameObject(name);
		texture.transform.position = new Vector3(0, 100);
		return texture;
	}

	//Группа кнопок; кнопки ближе к камере, чем поле
	static GameObject Group(string name, float x, float y, params string[] buttons)
	{
		GameObject group = new GameObject(name);
		for (int i = 0; i < buttons.Length; i++)
			Button(buttons[i], group.transform, 0, 2 - 1.5f * i);
		group.transform.position = new Vector3(x, y);
		return group;
	}

	static void Button(string name, Transform group, float x, float y)
	{
		GameObject button = new GameObject(name);
		button.transform.parent = group;
		button.transform.localPosition = new Vector3(x, y, -1);
		button.AddComponent<SphereCollider>().radius = 0.6f;
	}

	//Экран: тексты, кнопки и окна в кадре, играющая музыка и поле от ряда 9 до ряда -1
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		foreach (GUIText text in Object.FindObjectsOfType(typeof(GUIText)))
			screen.AppendLine(text.text);
		screen.AppendLine("in view: " + string.Join(" ", Objects().Where(o => (o.name.StartsWith("btn") || Overlays.Contains(o.name)) && InView(o)).Select(o => o.name)));
		screen.AppendLine("playing: " + string.Join(" ", Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.isPlaying)
		                                                     .Select(a => a.gameObject.name + (a.mute ? " (muted)" : ""))));
		// Only the level scenes create MeshScript, so the menu prints no board.
		if (GameObject.Find("MeshScript") == null)
			return screen.ToString();
		// Marks rank by their index in this string: cat, then empty point, then cell, then border.
		// A later object overwrites only a lower-ranked mark.
		const string marks = " *o#C";
		// The grid has 11 rows, holding board rows -1..9 at indexes 0..10, and 27 half-cell
		// columns of 0.415 each.
		char[][] rows = Enumerable.Range(0, 11).Select(r => new string(' ', 27).ToCharArray()).ToArray();
		foreach (GameObject o in Objects())
		{
			// A border cube whose renderer is disabled shows as blank.
			char mark = o.GetComponent<Player>() != null || o.GetComponent<PlayerPlus>() != null ? 'C'
			          : o.GetComponent<EmptyPoint>() != null ? '#'
			          : o.tag == "Cube" ? 'o'
			          : o.tag == "Finish" && o.GetComponent<MeshRenderer>().enabled ? '*' : ' ';
			// This inverts the placement formula: y = -6.26 gives round(-1) + 1 = 0, and y = 0.94
			// gives 9 + 1 = 10.
			int row = (int)Math.Round((o.transform.position.y + 5.54f) / 0.72f) + 1;
			// An even row's k = 13 at x = 2.545 gives 10.79 / 0.415 = 26; an odd row's k = 0 at x
			// = -7.83 gives column 1.
			int k = (int)Math.Round((o.transform.position.x + 8.245f) / 0.415f);
			// Objects off the grid, such as the prefabs at y = 100, are skipped.
			if (row >= 0 && row <= 10 && k >= 0 && k <= 26 && marks.IndexOf(mark) > marks.IndexOf(rows[row][k]))
				rows[row][k] = mark;
		}
		// The top row prints first, so row 9 is at the top and y grows upward on screen.
		for (int row = 10; row >= 0; row--)
			screen.AppendLine(new string(rows[row]).TrimEnd());
		return screen.ToString();
	}
}
