/*
 * Polls the keyboard once per frame in a fixed order: Escape, then P, then the arrow keys. Escape
 * and P do nothing until GameManager reports that a game has started. Arrow input goes to Movement
 * only while it is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class KeyboradHandle : Singelton<KeyboradHandle>
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Escape runs first, so a same-frame P or arrow sees the paused state it sets.
        HandleEscapePress();
        HandleSpacePress();
        HanldeArrowsPress();
	}

	private void HanldeArrowsPress()
	{
		KeyCode direction = KeyCode.None;
        
        // Right wins when both arrows go down in the same frame. With neither, KeyCode.None is
        // still passed every frame.
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            direction = KeyCode.RightArrow;
        }
        else if( Input.GetKeyDown(KeyCode.LeftArrow) )
        {
            direction = KeyCode.LeftArrow;
        }
        if (Singelton<Movement>.instance.enabled)
        {
            Singelton<Movement>.instance.HandleMovement(direction);
        }
	}

	private void HandleSpacePress()
	{
		if (Input.GetKeyDown(KeyCode.P))
		{
			if (!Singelton<GameManager>.instance.isGameStart())
			{
				return;
			}
			if (Singelton<GameManager>.instance.isGameOver() )
			{
				// After game over, P fades out and then starts a new game instead of toggling
				// pause.
				GameObject.Find("Main Camera").GetComponent<Fading>().FadeOutToNewGame();
                return;
			}
			// Flips the flag first, then PauseGame or ResumeGame sets the flag and the enabled
			// states to match.
			Singelton<Movement>.instance.pause = !Singelton<Movement>.instance.pause;
            if ( Singelton<Movement>.instance.pause )
            {
                Singelton<GameManager>.instance.PauseGame();
            }
            else if ( !Singelton<GameManager>.instance.isGameOver() )
            {
                Singelton<GameManager>.instance.ResumeGame();
            }
		}
	}

	private void HandleEscapePress()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!Singelton<GameManager>.instance.isGameStart())
			{
				return;
			}
			PlayScene play = GameObject.Find("Main Camera").GetComponent<PlayScene>();
			if (play != null)
			{
				play.EnableGameOverText(false);
			}
			// PauseGame has already disabled Movement and FoodSpwan, so food and snake stay frozen
			// while the menu loads.
			Singelton<GameManager>.instance.PauseGame();
            Singelton<Movement>.instance.enabled = false;
			SceneManager.LoadScene("MenuScene");
		}
	}
}
