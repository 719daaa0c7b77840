/*
 * Sets up the play scene by parenting the main camera to the snake head, refreshing the score text
 * and showing or hiding the lose text based on the game-over check. It then either enables the
 * keyboard right away or runs a Ready, Set, Go countdown. During the countdown the keyboard is
 * disabled and the game is paused. Update eases the camera's field of view from 120 toward 60
 * while the init-text flag stays set. The coroutine ends by re-enabling input, setting startGame
 * and resuming the game.
 */
using UnityEngine;
using System.Collections;

public class PlayScene: MonoBehaviour {
	public GameObject mainCam;
	public GUIText loseText;

    public float approachSpeed = 0.5f;

    void OnGUI() {

    }

    void Start() {
        Transform head = NodeManager.instance.headInstance.transform;

        // will create 2 heads at this moment, so need to destory the old one which attach to main camera
        foreach (Transform child in head) {
            Destroy(child.gameObject);
        }

        // setting up a camera
        mainCam.transform.parent = head;
        // Translate with no Space argument moves in Space.Self, so the head's world position is
        // applied along the camera's own axes after reparenting.
        mainCam.transform.Translate(head.position);

        ScoreHandle.instance.UpdateTotalScoreText();

        loseText = GameObject.Find("LoseText").GetComponent<GUIText>();

        if (GameManager.instance.isGameOver()) {
            GameManager.instance.GameOver();
        }
        else {
            loseText.enabled = false;
        }

        if (GameManager.instance.bShouldDisplayInitText) {
            mainCam.GetComponent<Camera>().fieldOfView = 120;
            DisplayInitText();
        }
        else {
            KeyboradHandle.instance.enabled = true;
        }
    }
    void Update() {
        if (GameManager.instance.bShouldDisplayInitText) {
            // Lerp with t = approachSpeed * deltaTime eases exponentially: at 50 fps t is 0.01, so
            // the first step from 120 lands on 119.4. It keeps running as long as the flag stays
            // set, since nothing here clears it.
            mainCam.GetComponent<Camera>().fieldOfView = Mathf.Lerp(mainCam.GetComponent<Camera>().fieldOfView, 60, approachSpeed * Time.deltaTime);
        }
    }

    public void EnableGameOverText(bool enable) {
        // Looks the text up again on each call rather than relying on the field cached in Start.
        loseText = GameObject.Find("LoseText").GetComponent<GUIText>();
        loseText.enabled = enable;
    }
    public void DisplayInitText() {
        // Each word stays on screen for the given delay, so the whole countdown takes about three
        // seconds.
        StartCoroutine(DisplayInitText(1f));
    }

    IEnumerator DisplayInitText(float delay) {

        // Input is blocked and the game paused before any text appears, so the player cannot move
        // during the countdown.
        KeyboradHandle.instance.enabled = false;
        GameManager.instance.PauseGame();

        GUIText text = GameObject.Find("InitText").GetComponent<GUIText>();

        // "Ready"
        text.text = "Ready";
        text.enabled = true;
        yield return new WaitForSeconds(delay);
        text.enabled = false;

        // "Set"
        text.text = "Set";
        text.enabled = true;
        yield return new WaitForSeconds(delay);
        text.enabled = false;

        // "Go"
        text.text = "Go";
        text.enabled = true;
        yield return new WaitForSeconds(delay);
        text.enabled = false;

        KeyboradHandle.instance.enabled = true;
        GameManager.instance.startGame = true;

        GameManager.instance.ResumeGame();

    }


}
