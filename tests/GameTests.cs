// The game's jobs, played through the example host's scenes with EasyTouch taps and frames, as a player would.
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Menu passes this seed to Host.Start each time, so every test starts the host with the same
	/// seed.
	/// </summary>
	const int Seed = 7;

	static string Key(bool plus) => plus ? "currentLevelPlus" : "currentLevel";
	static GameObject Cat => GameObject.Find("Cat");
	static string LevelText => GameObject.Find("guiLevelText").GetComponent<GUIText>().text;
	static GameObject[] Cells => GameObject.FindGameObjectsWithTag("Cube").Where(c => c.name != "Cell").ToArray();
	/// <summary>
	/// Gives the cells whose distance to the cat lies strictly between from and to: (-1, 0.1) picks
	/// the cell under the cat, (0.1, 1) its neighbours 0.83 away, and (3, 99) cells well away from
	/// it.
	/// </summary>
	static GameObject[] CellsAt(float from, float to) =>
		Cells.Where(c => Vector3.Distance(c.transform.position, Cat.transform.position) is var d && d > from && d < to).ToArray();
	/// <summary>
	/// Takes the lines of Host.Screen after the one that starts with "playing:" and joins them
	/// without line breaks, so board characters can be counted.
	/// </summary>
	static string Board => string.Concat(Host.Screen().Split('\n').SkipWhile(line => !line.StartsWith("playing:")).Skip(1));

	/// <summary>
	/// Prefs are cleared first so that no value from an earlier test carries over, and both saved
	/// levels are set before Host.Start.
	/// </summary>
	static void Menu(int level, int levelPlus)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("currentLevel", level);
		PlayerPrefs.SetInt("currentLevelPlus", levelPlus);
		Host.Start(Seed);
	}

	/// <summary>
	/// Starts from a menu with nothing saved, stores the wanted level for one mode and loads that
	/// mode's scene by name; LoadLevel only takes effect at the start of the next frame, so
	/// Host.Frames must run before the board is read.
	/// </summary>
	static void Open(bool plus, int level)
	{
		Menu(0, 0);
		PlayerPrefs.SetInt(Key(plus), level);
		Application.LoadLevel(plus ? "MainPlus" : "Main");
		Host.Frames();
	}

	/// <summary>
	/// Fails the test when the host reports the named object out of view, then runs frames so the
	/// effects of the tap take place.
	/// </summary>
	static void Tap(string name)
	{
		Assert.True(Host.Tap(name), name + " is not in view");
		Host.Frames();
	}

	/// <summary>
	/// Taps at the object's x and y; EasyTouch.Tap casts a ray along +z from z = -10 and picks the
	/// nearest sphere collider there.
	/// </summary>
	static void Tap(GameObject target)
	{
		EasyTouch.Tap(target.transform.position.x, target.transform.position.y);
		Host.Frames();
	}

	/// <summary>
	/// With no progress saved, each mode offers only its first-game button; with levels 3 and 4
	/// saved, Play and New Game appear instead, Back returns to the two mode buttons, and Exit asks
	/// the application to quit.
	/// </summary>
	[Fact]
	public void MenuShowsTheButtonsOfTheSavedProgress()
	{
		Menu(0, 0);
		Tap("btnHunterMode");
		Assert.True(Host.InView("btnFirstGame") && !Host.InView("btnPlay") && !Host.InView("btnNewGame") && !Host.InView("btnHunterMode"));
		Tap("btnBack");
		Tap("btnCatMode");
		Assert.True(Host.InView("btnFirstGamePlus") && !Host.InView("btnPlayPlus") && !Host.InView("btnNewGamePlus"));

		Menu(3, 4);
		Tap("btnHunterMode");
		Assert.True(Host.InView("btnPlay") && Host.InView("btnNewGame") && !Host.InView("btnFirstGame"));
		Tap("btnBack");
		Tap("btnCatMode");
		Assert.True(Host.InView("btnPlayPlus") && Host.InView("btnNewGamePlus") && !Host.InView("btnFirstGamePlus"));
		Tap("btnBack");
		Assert.True(Host.InView("btnHunterMode") && Host.InView("btnCatMode") && !Host.InView("btnBack"));
		Tap("btnExit");
		Assert.True(Application.quitRequested);
	}

	/// <summary>
	/// Play resumes the saved index 4, shown as Level 5, while New Game and First Game both start
	/// at index 0, shown as Level 1, and save 0; the cat carries PlayerPlus only in the plus mode.
	/// </summary>
	[Theory]
	[InlineData(false, "btnHunterMode", "btnPlay", "btnNewGame", "btnFirstGame")]
	[InlineData(true, "btnCatMode", "btnPlayPlus", "btnNewGamePlus", "btnFirstGamePlus")]
	public void ModeStartsAtTheSavedLevelOrAtLevelOne(bool plus, string mode, string play, string newGame, string firstGame)
	{
		foreach (string button in new[] { play, newGame, firstGame })
		{
			Menu(button == firstGame ? 0 : 4, button == firstGame ? 0 : 4);
			Tap(mode);
			Tap(button);
			Assert.Equal(button == play ? "Level 5" : "Level 1", LevelText);
			Assert.Equal(plus, Cat.GetComponent<PlayerPlus>() != null);
			Assert.Equal(button == play ? 4 : 0, PlayerPrefs.GetInt(Key(plus), -1));
		}
	}

	/// <summary>
	/// Saved index 4 opens as Level 5 with 104 cells, a font size of Screen.height / 15 = 600 / 15
	/// = 40, the cat on cell 4-6 and only Song2 playing; index 36 falls back to Level 1, saves 0
	/// and plays Song1.
	/// </summary>
	[Theory]
	[InlineData(false, 31)]
	[InlineData(true, 14)]
	public void BoardIsBuiltForTheSavedLevel(bool plus, int blocked)
	{
		Open(plus, 4);
		Assert.Equal("Level 5", LevelText);
		Assert.Equal(Screen.height / 15, GameObject.Find("guiLevelText").GetComponent<GUIText>().fontSize);
		Assert.Equal(104, Board.Count(c => c == 'o' || c == '#' || c == 'C'));
		Assert.Equal(blocked, Board.Count(c => c == '#'));
		Assert.DoesNotContain('*', Board);
		Assert.Equal(0, Vector3.Distance(GameObject.Find("4-6").transform.position, Cat.transform.position), 3);
		Assert.Equal(new[] { "Song2" }, Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.isPlaying).Select(a => a.gameObject.name));

		Open(plus, 36);
		Assert.Equal("Level 1", LevelText);
		Assert.Equal(0, PlayerPrefs.GetInt(Key(plus), -1));
		Assert.True(GameObject.Find("Song1").GetComponent<AudioSource>().isPlaying);
	}

	/// <summary>
	/// After a tap on the cell under the cat, the cat has not moved; a tap on a far cell then takes
	/// one more cell off the board, and the cat moves one neighbour step of 0.83.
	/// </summary>
	[Fact]
	public void HunterTapRemovesACellAndTheCatSteps()
	{
		Open(false, 0);
		Vector3 start = Cat.transform.position;
		GameObject under = CellsAt(-1, 0.1f).Single();
		Tap(under);
		Assert.Equal(start, Cat.transform.position);
		Assert.Equal(69, Cells.Length);

		Tap(CellsAt(3, 99).First());
		Assert.Equal(68, Cells.Length);
		Assert.Equal(0.83f, Vector3.Distance(start, Cat.transform.position), 2);
	}

	/// <summary>
	/// The cat is placed beside the border, and the losing panel shows whichever way the ray object
	/// is turned; Try then reopens Level 3 with the pause button, and Exit returns to the mode
	/// menu.
	/// </summary>
	[Fact]
	public void HunterLosesWhenTheCatStandsBesideTheBorder()
	{
		foreach (string button in new[] { "btnTry", "btnExit" })
		{
			Open(false, 2);
			Cat.transform.position = new Vector3(-7.415f, -2.66f);
			//Луч смотрит на границу, или от неё
			GameObject.Find("RaycastObject").transform.rotation = Quaternion.Euler(0, 0, button == "btnTry" ? 180 : 0);
			Tap(CellsAt(3, 99).First());
			Assert.True(Host.InView("CatWinObject"));
			Tap(button);
			Assert.Equal(button == "btnTry", Host.InView("btnPause") && LevelText == "Level 3");
			Assert.Equal(button == "btnExit", Host.InView("btnHunterMode"));
		}
	}

	/// <summary>
	/// Winning at index 0 shows WinObject and saves 1, and Continue opens Level 2; winning at the
	/// last index, 35, shows TheEndObject and saves 0, and New Game opens Level 1.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WinSavesTheNextLevelAndTheLastOneEndsTheGame(bool plus)
	{
		foreach (int level in new[] { 0, 35 })
		{
			Open(plus, level);
			if (plus)
			{
				//Котик у границы, тап по границе
				Cat.transform.position = new Vector3(-7.415f, -2.66f);
				// -8.245 lies one neighbour step of 0.83 to the left of the cat's x of -7.415.
				EasyTouch.Tap(-8.245f, -2.66f);
				Host.Frames();
			}
			else
			{
				//Котик окружён: ходить некуда
				foreach (GameObject cell in CellsAt(0.1f, 1))
					Object.Destroy(cell);
				// Object.Destroy removes objects at once here, so the neighbours are already gone
				// when this tap is handled.
				Tap(CellsAt(3, 99).First());
			}
			Assert.Equal(level == 0, Host.InView("WinObject"));
			Assert.Equal(level == 35, Host.InView("TheEndObject"));
			Assert.Equal(level == 0 ? 1 : 0, PlayerPrefs.GetInt(Key(plus), -1));
			Tap(level == 0 ? "btnContinue" : "btnNewGame");
			Assert.Equal(level == 0 ? "Level 2" : "Level 1", LevelText);
			Assert.Equal(plus, Cat.GetComponent<PlayerPlus>() != null);
		}
	}

	/// <summary>
	/// While the game is paused, a tap on a neighbour leaves the cat where it was and every
	/// AudioSource is muted; Continue hides the pause panel and unmutes them all, and the same tap
	/// then moves the cat.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PauseStopsTheBoardAndMutesTheSound(bool plus)
	{
		Open(plus, 0);
		Vector3 start = Cat.transform.position;
		GameObject next = CellsAt(0.1f, 1).First();
		Tap("btnPause");
		Tap(next);
		Assert.Equal(start, Cat.transform.position);
		Assert.True(Host.InView("PauseObject"));
		Assert.All(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => Assert.True(a.mute));

		Tap("btnContinue");
		Assert.False(Host.InView("PauseObject"));
		Assert.All(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => Assert.False(a.mute));
		Tap(next);
		Assert.NotEqual(start, Cat.transform.position);
	}

	/// <summary>
	/// In the plus mode, a tap on a cell two steps away (1.5 to 1.7 from the cat) leaves the cat in
	/// place with 94 cells left; a tap on a neighbour moves the cat onto it and removes exactly one
	/// cell, 0.83 from the cat's new place.
	/// </summary>
	[Fact]
	public void CatStepsToANeighbourAndTheHunterRemovesACellBesideIt()
	{
		Open(true, 0);
		Vector3 start = Cat.transform.position;
		Tap(CellsAt(1.5f, 1.7f).First());
		Assert.Equal(start, Cat.transform.position);
		Assert.Equal(94, Cells.Length);

		GameObject next = CellsAt(0.1f, 1).First();
		GameObject[] before = Cells;
		Tap(next);
		Assert.Equal(next.transform.position, Cat.transform.position);
		GameObject removed = before.Except(Cells).Single();
		Assert.Equal(0.83f, Vector3.Distance(removed.transform.position, Cat.transform.position), 2);
	}

	/// <summary>
	/// Every cell except the chosen neighbour and 4-6 is destroyed, so after the step the losing
	/// panel shows and the winning one does not.
	/// </summary>
	[Fact]
	public void CatLosesWhenNothingIsLeftAroundIt()
	{
		Open(true, 0);
		GameObject next = CellsAt(0.1f, 1).First();
		foreach (GameObject cell in Cells.Except(new[] { next, GameObject.Find("4-6") }))
			Object.Destroy(cell);
		Tap(next);
		Assert.True(Host.InView("CatWinObject"));
		Assert.False(Host.InView("WinObject"));
	}
}
