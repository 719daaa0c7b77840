using Xunit;

/// <summary>The Top 10 list, played through the example.</summary>
public class TopTests
{
	[Fact]
	public void Top10ShowsTheTenBestScoresOfFinishedGamesBestFirstEachGameOnce()
	{
		using Game game = new Game();
		game.Do("click Top 10");
		Assert.Equal("", game.Rows());
		game.Do("click BackButton");
		for (int id = 0; id < 11; id++)
		{
			// Each game ends on the wall; the scores 0 to 100 come in a mixed order, 40 last.
			PlayerData data = Game.Snake(0, -5, 5, 7.2f);
			data.score = id * 7 % 11 * 10;
			Game.Save(data, game.folder, id);
			game.Load();
			game.Do("wait 5", "Escape");
		}
		game.Do("click Resume", "wait 2", "Escape", "click Top 10");
		Assert.Equal("100|90|80|70|60|50|40|30|20|10", game.Rows());
		Assert.EndsWith(": not clickable", game.Line("button OKButton at x "));
		game.Do("Escape");
		Assert.Equal("", game.Rows());
		game.Do("click Top 10");
		Assert.Equal("100|90|80|70|60|50|40|30|20|10", game.Rows());
	}
}
