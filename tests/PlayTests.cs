/*
 * Tests build a save with `Game.Snake` and `Game.Save` and start it with `Load`, or start a new
 * game with `Start`. They then check steering, eating and growth, game over, pause, and leaving
 * for the menu and coming back. In `Snake()`, indexes i and i + 2 are the x and z of node i / 3.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Steering, eating, game over, pause, and the menu and back, played through the example.</summary>
public class PlayTests
{
	[Fact]
	public void RightAndLeftTurnTheHeadAndEveryNodeTurnsAtThatPoint()
	{
		using Game game = new Game(Game.Save(Game.Snake(0, -5, 5, 0, -0.5f, -1)));
		game.Load();
		// `turnX` is the head's x at the moment of the turn, which every node must later share.
		game.Do("wait 4", "RightArrow");
		float turnX = game.Snake()[0];
		// The turn stays until the last node has passed it.
		Assert.Contains("turns 1", game.Do("wait 20"));
		game.Do("wait 5");
		Assert.Contains("turns 0", game.screen);
		float[] snake = game.Snake();
		// After the turn all three nodes share `turnX`, with their z values 0.5 apart.
		for (int i = 0; i < 9; i += 3)
			Assert.Equal(turnX, snake[i], 0.01f);
		Assert.Equal(snake[2] + 0.5f, snake[5], 0.01f);
		Assert.Equal(snake[5] + 0.5f, snake[8], 0.01f);
		game.Do("LeftArrow", "wait 10");
		// LeftArrow heads back to +X: ten frames at 0.05 move the head 0.5 on X and leave z
		// unchanged.
		Assert.Equal(turnX + 0.5f, game.Snake()[0], 0.01f);
		Assert.Equal(snake[2], game.Snake()[2], 0.01f);
	}

	[Fact]
	public void EachKeyTurnsAQuarterFromEachHeading()
	{
		using Game game = new Game();
		game.Start();
		foreach (string key in new[] { "RightArrow", "LeftArrow" })
		{
			// From +X, Right heads -Z, -X, +Z, then +X again; Left mirrors it on Z.
			int[] x = { 0, -1, 0, 1 };
			int[] z = { -1, 0, 1, 0 };
			int side = key == "RightArrow" ? 1 : -1;
			for (int i = 0; i < 4; i++)
			{
				game.Do(key);
				float[] before = game.Snake();
				game.Do("wait 10");
				Assert.Equal(x[i] * 0.5f, game.Snake()[0] - before[0], 0.01f);
				Assert.Equal(side * z[i] * 0.5f, game.Snake()[2] - before[2], 0.01f);
			}
		}
	}

	[Fact]
	public void ANodeThatTouchesTheFruitEatsItScoresGrowsSpeedsUpAndANewFruitAppears()
	{
		using Game game = new Game(Game.Save(Game.Snake(0, 1.5f, 0, 0, -0.5f)));
		game.Load();
		Assert.DoesNotContain("Bite Sound", game.screen);
		game.Do("wait 30");
		Assert.Equal(10, game.Score());
		Assert.Contains("Bite Sound", game.Line("playing "));
		// Eating raises the speed from the starting 0.050 to 0.055.
		Assert.Contains("speed 0.055", game.screen);
		float[] snake = game.Snake();
		Assert.Equal(9, snake.Length);
		// The new tail node sits 0.5 behind the node before it along X.
		Assert.Equal(snake[3] - 0.5f, snake[6], 0.01f);
		float[] fruit = Game.Numbers(game.Line("fruit "));
		for (int i = 0; i < 9; i += 3)
			Assert.True(Math.Abs(fruit[0] - snake[i]) > 0.5f || Math.Abs(fruit[2] - snake[i + 2]) > 0.5f);
		float[] popup = Game.Numbers(game.Line("text ScoreText(Clone): 10 at "));
		game.Do("wait 2");
		float[] later = Game.Numbers(game.Line("text ScoreText(Clone): 10 at "));
		// Over 2 frames the score popup's second number grows and its third shrinks.
		Assert.True(later[1] > popup[1] && later[2] < popup[2]);
	}

	[Fact]
	public void GrowthNearTheEdgeWaitsUntilThereIsRoom()
	{
		using Game game = new Game(Game.Save(Game.Snake(0, -5, 0, -5.8f, -6.3f)));
		game.Load();
		game.Do("wait 10");
		Assert.Equal(10, game.Score());
		// The score is counted at once, but the snake keeps its 2 nodes (6 numbers) until there is
		// room; 20 frames later it has 3.
		Assert.Equal(6, game.Snake().Length);
		game.Do("wait 20");
		float[] snake = game.Snake();
		Assert.Equal(9, snake.Length);
		Assert.Equal(snake[3] - 0.5f, snake[6], 0.01f);
	}

	[Fact]
	public void TheHeadHittingAWallOrTheBodyEndsTheGameAndStopsTheSnakeAndFruit()
	{
		using Game wall = new Game(Game.Save(Game.Snake(0, -5, 5, 7)));
		wall.Load();
		Assert.Null(wall.Line("text LoseText"));
		wall.Do("wait 10");
		// On game over the lose text shows at full alpha, and the snake and fruit stay frozen over
		// later frames.
		Assert.Equal("Game Over at (0, 0) alpha 1.00", wall.Line("text LoseText: "));
		string stopped = wall.Line("snake ") + wall.Line("fruit ");
		wall.Do("wait 10");
		Assert.Equal(stopped, wall.Line("snake ") + wall.Line("fruit "));

		using Game body = new Game(Game.Save(Game.Snake(0, -5, 5, 0, -0.5f)));
		body.Load();
		// Two right turns one frame apart send the head back into the body. The game is not over 3
		// frames in, but is by 8.
		body.Do("RightArrow", "wait 1", "RightArrow", "wait 2");
		Assert.Null(body.Line("text LoseText"));
		body.Do("wait 5");
		Assert.NotNull(body.Line("text LoseText"));
	}

	[Fact]
	public void PPausesAndResumesAndAfterGameOverFadesIntoAFreshNewGame()
	{
		PlayerData data = Game.Snake(0, 5, 5, -5);
		data.offset[0] = new Vector3(-0.06f, 0, 0);
		data.speed = 0.06f;
		// The 0.06 speed is later checked to reset to 0.050 in the fresh game.
		data.keyCount = 2;
		using Game game = new Game(Game.Save(data));
		game.Do("P", "Escape");
		// P and Escape before any game is loaded land in the menu with no snake.
		Assert.StartsWith("scene MenuScene", game.screen);
		Assert.Null(game.Line("snake "));
		game.Load();
		Assert.Contains("paused", game.Do("wait 2", "P"));
		string snake = game.Line("snake ");
		game.Do("wait 10");
		Assert.Equal(snake, game.Line("snake "));
		game.Do("P", "wait 2");
		// Once P resumes, the head moves toward -X from where it paused.
		Assert.True(game.Snake()[0] < Game.Numbers(snake)[0]);
		game.Do("wait 50", "P", "wait 20");
		// P after game over starts a fade. After it the new game shows Ready with score 0 and one
		// node at the start.
		Assert.True(Game.Numbers(game.Line("fade alpha "))[0] > 0.2f);
		game.Do("wait 25");
		Assert.Contains("text InitText: Ready", game.screen);
		Assert.Equal(0, game.Score());
		Assert.Equal(new[] { 0f, 0.7f, 0f }, game.Snake());
		game.Do("wait 151", "RightArrow", "wait 10");
		// The fresh game is back at speed 0.050, and Right from +X moves z by -0.5 in ten frames.
		Assert.Contains("speed 0.050", game.screen);
		Assert.Equal(-0.5f, game.Snake()[2], 0.01f);
	}

	[Fact]
	public void EscapeOpensTheMenuWithTheGameKeptAndResumeOrEscapeReturnsToIt()
	{
		using Game game = new Game(Game.Save(Game.Snake(0, 5, 5, -5)));
		game.Start();
		game.Do("RightArrow", "wait 5", "Escape");
		string snake = game.Line("snake ");
		game.Do("wait 5");
		Assert.StartsWith("scene MenuScene", game.screen);
		// The menu holds the game still and makes Save clickable.
		Assert.Equal(snake, game.Line("snake "));
		Assert.EndsWith(": clickable", game.Line("button Save at x "));
		game.Do("click Resume");
		Assert.StartsWith("scene PlayScene", game.screen);
		Assert.Equal(snake, game.Line("snake "));
		game.Do("LeftArrow", "wait 10");
		// The snake was heading -Z after RightArrow, so Left turns it to +X and ten frames add 0.5
		// to x.
		Assert.Equal(Game.Numbers(snake)[0] + 0.5f, game.Snake()[0], 0.01f);
		game.Do("Escape", "Escape", "wait 10");
		Assert.StartsWith("scene PlayScene", game.screen);
		// Escape twice closes the menu again, and ten more frames bring the total to 1 along X.
		Assert.Equal(Game.Numbers(snake)[0] + 1f, game.Snake()[0], 0.01f);
		// A game loaded from the menu is not left paused.
		game.Do("Escape");
		game.Load();
		// P now reports paused, so the loaded game started out running.
		Assert.Contains("paused", game.Do("wait 2", "P"));
	}
}
