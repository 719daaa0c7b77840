/*
 * Coordinates a round through the other singletons. NewGame reloads PlayScene, zeroes the score,
 * starts music, destroys snake nodes and food, resets Movement and creates a new head. LoadGame
 * returns to PlayScene with play enabled. GameOver shows the game-over text, records the score and
 * pauses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singelton<GameManager>
{
    private GUIText pauseText = null;
    public bool startGame;
	private bool bIsGameOver;
	public bool bShouldDisplayInitText;
	// Use this for initialization
	void Awake()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void NewGame()
	{
		bShouldDisplayInitText = true;
		// SceneManager.LoadScene finishes loading on the next frame, so the resets below run
		// before the new scene exists.
		SceneManager.LoadScene("PlayScene");
		Singelton<ScoreHandle>.instance.SetTotalScore(0);
		Singelton<SoundManager>.instance.PlayBackgroundMusic();
		ClearGame();
		// Movement restarts along the X axis at speed 0.05 with no keys counted.
		Singelton<Movement>.instance.keyCount = 0;
		Singelton<Movement>.instance.axis = Movement.AXIS.X_AXIS;
		Singelton<Movement>.instance.speed = 0.05f;
		Singelton<NodeManager>.instance.CreateHead();
		bIsGameOver = false;
	}

	public void LoadGame()
	{
		if (!Singelton<SoundManager>.instance.isBackgroundMusicPlaying())
		{
			Singelton<SoundManager>.instance.PlayBackgroundMusic();
		}
        startGame = true;
		Singelton<Movement>.instance.pause = false;
		Singelton<Movement>.instance.enabled = true;
		Singelton<FoodSpwan>.instance.enabled = true;
		bShouldDisplayInitText = false;
        SceneManager.LoadScene("PlayScene");
	}

	public void GameOver()
	{
		PlayScene play = GameObject.Find("Main Camera").GetComponent<PlayScene>();
		if (play != null)
		{
			play.EnableGameOverText(true);
		}
		// Called again when a finished game is shown again, so the score is kept only once.
		if (!bIsGameOver)
		{
			KeepTopScore();
		}
		bIsGameOver = true;
		PauseGame();
	}

	private void KeepTopScore()
	{
		bool bFileRead = false;
		string path = Application.persistentDataPath + "/topScores.d";
		// bFileRead comes back false when the file could not be read, and the list then starts
		// empty.
		TopScoresData data = Singelton<Serializer>.instance.DeserializeTopScores(ref bFileRead, path);
		if (!bFileRead)
			data = new TopScoresData();
		data.scores.Add(Singelton<ScoreHandle>.instance.GetTotalScore());
		// Sorts descending and drops index 10. Example: ten saved scores with the lowest at 5 and
		// a new score of 3 leave the 3 at index 10, where it is removed. One score is added per
		// call, so the list stays at ten.
		data.scores.Sort((a, b) => b.CompareTo(a));
		if (data.scores.Count > 10)
			data.scores.RemoveAt(10);
		Singelton<Serializer>.instance.Serialize(data, path);
	}

	public void PauseGame()
	{
		Singelton<Movement>.instance.pause = true;
		Singelton<Movement>.instance.enabled = false;
		// Stopping FoodSpwan also stops its respawning and spinning until ResumeGame.
		Singelton<FoodSpwan>.instance.enabled = false;
	}

	public void ResumeGame()
	{
		Singelton<Movement>.instance.pause = false;
		Singelton<Movement>.instance.enabled = true;
		
		Singelton<FoodSpwan>.instance.enabled = true;
	}

	public void SetGameOver(bool gamerOver)
	{
		bIsGameOver = gamerOver;
	}

	public bool isGameOver()
	{
		return bIsGameOver;
	}

	public bool isGameStart()
	{
		return startGame;
	}

	public void ClearGame()
	{
		// Destroy runs at the end of the frame; the list and track are emptied right away so
		// NodeManager no longer refers to them.
		foreach (GameObject node in Singelton<NodeManager>.instance.nodes.GetList() )
		{
			Destroy(node);
		}
		Singelton<NodeManager>.instance.nodes.GetList().Clear();
		Singelton<NodeManager>.instance.GetTrack().Clear();
		if (Singelton <FoodSpwan>.instance.foodInstance != null)
		{
			Destroy(Singelton<FoodSpwan>.instance.foodInstance);
		}
	}
}
