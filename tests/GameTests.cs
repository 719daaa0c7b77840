/*
 * Each test drives a `Game` by command strings such as "wait N", "click X" and key names, then
 * reads its text screen through `Line`, `Numbers` and `Snake`. The menu's buttons slide in one at
 * a time, and New Game fades in, counts down and only then places the fruit and music. Quit ends
 * the program, and the iguana acts on its keys and axes except while dead. `using` disposes each
 * `Game` at the end of its test.
 */
using System;
using Xunit;

/// <summary>The jobs of the menu, the start of a game, Quit and the iguana, played through the example.</summary>
public class GameTests
{
	[Fact]
	public void MenuButtonsSlideInOneAfterAnotherAndSaveAndResumeWaitForAGame()
	{
		using Game game = new Game();
		// Before any frame has run, Quit sits off screen at -400. After 4 frames New Game has
		// moved but Quit has not, so each button starts later than the one before.
		Assert.Contains("button Quit at x -400", game.screen);
		game.Do("wait 4");
		Assert.True(Game.Numbers(game.Line("button New Game at x "))[0] > -250, game.screen);
		Assert.Contains("button Quit at x -400", game.screen);
		game.Do("wait 60");
		Assert.True(Game.Numbers(game.Line("button Quit at x "))[0] > -10, game.screen);
		// With no game running, Resume cannot be clicked. Clicking Save leaves Save unclickable
		// and opens no list rows.
		Assert.EndsWith(": not clickable", game.Line("button Resume at x "));
		game.Do("click Save");
		Assert.EndsWith(": not clickable", game.Line("button Save at x "));
		Assert.DoesNotContain("row ", game.screen);
	}

	[Fact]
	public void NewGameFadesInCountsDownThenMovesTheHeadWithASpinningFruitAndMusic()
	{
		using Game game = new Game();
		game.Do("click New Game", "wait 10");
		Assert.Contains("text InitText: Ready", game.screen);
		Assert.Contains("text TotalScoreText: Score : 0", game.screen);
		// Ten frames after New Game, the fade is partway (0.5 to 0.95) and the field of view is
		// wide (100 to 120). After the countdown the fade is 0 and the field of view is 60 to 80.
		float fade = Game.Numbers(game.Line("fade alpha "))[0];
		Assert.InRange(fade, 0.5f, 0.95f);
		Assert.InRange(Game.Numbers(game.Line("camera field of view "))[0], 100, 120);
		// `Snake()` flattens node positions as x, y, z triples, so a fresh game holds one node at
		// (0, 0.7, 0).
		Assert.Equal(new[] { 0f, 0.7f, 0f }, game.Snake());
		Assert.Null(game.Line("fruit "));
		// Ready, Set and Go each last 50 frames, so the fruit and music appear only after the
		// countdown.
		Assert.Contains("text InitText: Set", game.Do("wait 50"));
		Assert.Contains("text InitText: Go", game.Do("wait 50"));
		game.Do("wait 45");
		Assert.Contains("fade alpha 0.00", game.screen);
		Assert.InRange(Game.Numbers(game.Line("camera field of view "))[0], 60, 80);
		Assert.Null(game.Line("text InitText"));
		Assert.Contains("playing Background Music", game.screen);
		float[] fruit = Game.Numbers(game.Line("fruit "));
		float[] head = game.Snake();
		game.Do("wait 20");
		// Twenty frames move the head 1 along X, which is 0.05 a frame.
		Assert.Equal(head[0] + 1f, game.Snake()[0], 0.01f);
		Assert.Equal(0f, game.Snake()[2]);
		float[] later = Game.Numbers(game.Line("fruit "));
		// The fruit keeps its x, y, z while its fourth number, its turn, changes.
		Assert.Equal(fruit[..3], later[..3]);
		Assert.NotEqual(fruit[3], later[3]);
		Assert.True(Math.Abs(fruit[0]) > 0.3f || Math.Abs(fruit[2]) > 0.3f);
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		using Game game = new Game();
		game.Do("click Quit");
		Assert.True(game.Ended());
	}

	[Fact]
	public void IguanaActsOnItsKeysAndWalksOnTheAxesButNotWhileDead()
	{
		using Game game = new Game();
		// Each action key's result shows at the end of the returned screen after trimming.
		Assert.EndsWith(": attack", game.Do("Fire1").Trim());
		Assert.EndsWith(": hit", game.Do("H").Trim());
		Assert.EndsWith(": eat", game.Do("E").Trim());
		string before = game.Line("iguana at ");
		game.Do("axis Vertical 1", "wait 10");
		Assert.EndsWith("turned 0: walk", game.Line("iguana at "));
		// Vertical 1 walks the iguana along +Z with no turn, and Horizontal 1 turns it past 10.
		Assert.True(Game.Numbers(game.Line("iguana at "))[2] > Game.Numbers(before)[2]);
		game.Do("axis Horizontal 1", "wait 10");
		Assert.True(Game.Numbers(game.Line("iguana at "))[3] > 10);
		game.Do("K");
		string dead = game.Line("iguana at ");
		Assert.EndsWith(": death", dead);
		game.Do("wait 10", "E");
		// While dead, frames and E change nothing on the iguana's line.
		Assert.Equal(dead, game.Line("iguana at "));
		Assert.EndsWith(": rebirth", game.Do("R").Trim());
		game.Do("wait 2");
		// Two frames after rebirth the iguana's state before the colon differs from its dead
		// state.
		Assert.NotEqual(dead.Split(':')[0], game.Line("iguana at ").Split(':')[0]);
	}
}
