/*
 * Fades the image on the FadeImage object. Each OnGUI call moves its alpha by fadeDir × fadeSpeed
 * × frame time, clamped to 0..1, so -1 clears the image and 1 covers the screen. Alpha starts at
 * 1, so a scene opens covered and then clears.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fading : MonoBehaviour 
{
	public float fadeSpeed = 0.8f;
	private float alpha = 1f;
	private int fadeDir = -1;
	private Image image;

	// Use this for initialization
	void Start ()
    {
        image = GameObject.Find("FadeImage").GetComponent<Image>();
	}

	void OnGUI() 
	{
		if (image == null)
		{
			return;
		}

		var color = image.color;

		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);

		color.a = alpha;

		image.color = color;
	}

	public void BegineFade(int direction)
	{
		fadeDir = direction;
	}

	public void OnLevelWasLoaded()
	{
		BegineFade(-1);
	}

	private IEnumerator FadeOutToNewGameRoutine()
	{
		BegineFade(1);
		// The wait is fadeSpeed seconds, not a full fade: at 0.8, a fade starting from alpha 0
		// reaches 0.64 here.
		yield return new WaitForSeconds(fadeSpeed);

		Singelton<GameManager>.instance.NewGame();
	}

	public void FadeOutToNewGame()
	{
		StartCoroutine(FadeOutToNewGameRoutine());
	}
}
