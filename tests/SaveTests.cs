/*
 * Tests run games on a save folder and drive the Save and Load list with "row N", "type" and
 * "click" commands. They check the files on disk and `Rows()`, which joins the shown row labels
 * with '|'. A folder from one `Game` is reused by a second to show that ids carry over.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Save, Load, the list's pages, and Back, played through the example.</summary>
public class SaveTests
{
	[Fact]
	public void SaveWritesTheThreeFilesIdsGoOnAcrossRunsAndAChosenRowIsOverwritten()
	{
		string folder;
		using (Game first = new Game())
		{
			folder = first.folder;
			first.Start();
			first.Do("Escape", "click Save");
			// OK stays unclickable until a row is chosen.
			Assert.EndsWith(": not clickable", first.Line("button OKButton at x "));
			first.Do("row 1", "type one", "click OKButton", "click Quit");
		}
		// One save writes a `.dat` and `.dat2` pair for id 0000 plus the shared `filesData.d`. The
		// names are sorted before comparing.
		Assert.Equal(new[] { "0000.dat", "0000.dat2", "filesData.d" }, Directory.GetFiles(folder).Select(Path.GetFileName).Order());
		using Game game = new Game(folder);
		game.Start();
		game.Do("Escape", "click Save");
		Assert.Equal("New Save Game|one", game.Rows());
		// Saving "two" on New Save Game takes the new id 0001, so the list then holds two and one.
		// Row 3 picks "one", and "three" overwrites it, keeping id 0000.
		game.Do("row 1", "type two", "row 1", "click OKButton", "click Save", "row 3", "type three", "click OKButton", "click Load");
		Assert.Equal("two [read-only]|three [read-only]", game.Rows());
		// Two `.dat`/`.dat2` pairs plus `filesData.d` make five files.
		Assert.Equal(5, Directory.GetFiles(folder).Length);
		Assert.True(File.Exists(Path.Combine(folder, "0001.dat")));
	}

	[Fact]
	public void LoadRestoresTheSavedGameAndPlayGoesOnFromThere()
	{
		using Game game = new Game(Game.Save(Game.Snake(8, 1.5f, 0, 0, -0.5f), null, 5));
		game.Load();
		game.Do("wait 30");
		Assert.Equal(90, game.Score());
		game.Do("RightArrow", "wait 5");
		string score = game.Line("text TotalScoreText: ");
		game.Do("Escape", "click Save", "row 1", "type mine", "click OKButton");
		string[] saved = { game.Line("snake "), game.Line("fruit ").Split(',')[0], game.Line("speed ") };
		// A save made from the menu records speed 0.055, one pending turn and the paused state.
		Assert.Equal("0.055, turns 1, paused", saved[2]);
		game.Do("click Resume", "wait 20");
		string moved = game.Line("snake ");
		game.Do("Escape", "click Load");
		Assert.Equal("save 5 [read-only]|mine [read-only]", game.Rows());
		game.Do("row 2", "click OKButton");
		// Loading restores the snake and fruit positions but not the pause. Twenty frames then
		// reach the same snake and score as twenty frames after Resume.
		Assert.Equal(saved[..2], new[] { game.Line("snake "), game.Line("fruit ").Split(',')[0] });
		Assert.Equal("0.055, turns 1", game.Line("speed "));
		game.Do("wait 20");
		Assert.Equal(moved, game.Line("snake "));
		Assert.Equal(score, game.Line("text TotalScoreText: "));

		PlayerData over = Game.Snake(0, 5, 5, 0);
		over.isGameOver = true;
		using Game finished = new Game(Game.Save(over));
		finished.Load();
		finished.Do("wait 5");
		Assert.NotNull(finished.Line("text LoseText"));
		// A save marked game over loads straight into game over and shows only the head at the
		// start point.
		Assert.Equal("(0.00, 0.70, 0.00)", finished.Line("snake "));
	}

	[Fact]
	public void TheListShowsFiveRowsAPageNewestFirstAndPagesBothWaysInSaveAndLoadMode()
	{
		string folder = Game.Save(Game.Snake(0, 5, 5, 0));
		// Ids 0 to 6 give seven saves.
		for (int id = 1; id < 7; id++)
			Game.Save(Game.Snake(0, 5, 5, 0), folder, id);
		using Game game = new Game(folder);
		game.Start();
		game.Do("Escape", "click Save");
		// In Save mode, page one holds New Save Game plus the four newest saves and page two the
		// last three. Left is disabled on the first page and Right on the last.
		Assert.Equal("New Save Game|save 6|save 5|save 4|save 3", game.Rows());
		Assert.EndsWith(": not clickable", game.Line("button LeftButton at x "));
		game.Do("click RightButton");
		Assert.Equal("save 2|save 1|save 0", game.Rows());
		Assert.EndsWith(": not clickable", game.Line("button RightButton at x "));
		game.Do("click LeftButton");
		Assert.Equal("New Save Game|save 6|save 5|save 4|save 3", game.Rows());
		game.Do("click BackButton", "click Load");
		// Load mode has no New Save Game row, so five saves fit on page one and two on page two.
		Assert.Equal("save 6|save 5|save 4|save 3|save 2", game.Rows().Replace(" [read-only]", ""));
		game.Do("click RightButton");
		Assert.Equal("save 1|save 0", game.Rows().Replace(" [read-only]", ""));
		Assert.EndsWith(": not clickable", game.Line("button OKButton at x "));
		game.Do("click LeftButton");
		Assert.Equal("save 6|save 5|save 4|save 3|save 2", game.Rows().Replace(" [read-only]", ""));
	}

	[Fact]
	public void BackOrEscapeClosesTheListAndWithNoSavesLoadShowsItEmpty()
	{
		using Game game = new Game();
		game.Do("click Load");
		// With no saves, Load shows an OK button labelled "Load", no rows and a disabled Right.
		Assert.Equal("Load", game.Line("text OKButton/Text: "));
		Assert.Equal("", game.Rows());
		Assert.EndsWith(": not clickable", game.Line("button RightButton at x "));
		game.Do("click BackButton");
		Assert.Null(game.Line("text OKButton/Text: "));
		game.Do("click Load", "Escape");
		// Escape closes the list just as Back does, leaving the menu scene.
		Assert.Null(game.Line("button BackButton"));
		Assert.StartsWith("scene MenuScene", game.screen);
	}
}
