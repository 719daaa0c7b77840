/*
 * Keeps the running total, a fixed score per food type, and short-lived floating score popups.
 * OnFoodAte looks up the food's score, adds it, refreshes the total text and spawns a popup at the
 * given pixel offset. Each frame, Update fades and raises every popup and destroys those that are
 * nearly transparent. Destroyed popups are dropped from the list on the following frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreHandle : Singelton<ScoreHandle> {

	public enum FOOD {BANANA, CHERRY, LYCHEE, PEACH, PEAR, PINAPPLE, PLUM, STRABERY, WATERMELON, NUM_OF_FOODS} // sequence corresponds to FoodSpwan.FOOD, the fruits loaded from Resources/Fruits
	/// <summary>
	/// Sized by the NUM_OF_FOODS sentinel, so it holds nine entries.
	/// </summary>
	private int[] ScoreArr = new int[(int)FOOD.NUM_OF_FOODS]; // corresponse to FOOD's element
    private int totalScore = 0;
    public GUIText totalScoreText;

    private GUIText scoreTextInstance;
	public GUIText scoreTextPrefab;

    private List<GUIText> scoreTextList = new List<GUIText>();
    public static float fadeSpeed = 5.0f;
    public static float upSpeed = 1.4f;

    public void Awake() {
		scoreTextPrefab = ((GameObject)Resources.Load("ScoreText", typeof(GameObject))).GetComponent<GUIText>();

		for (int i = 0; i < ScoreArr.Length; ++i) {
			// Scores grow by 10 per enum position: BANANA 10, CHERRY 20, up to WATERMELON 90.
			ScoreArr[i] = (i+1)*10;
		}
    }

    public void Update() {

        //clear the deleted item
        scoreTextList.RemoveAll(item => item == null);

        scoreTextList.ForEach(
            item => AnimateScoreText(item)
        );
        scoreTextList.ForEach(
            item => {
                // Destroy is deferred to the end of the frame, so the item stays in the list until
                // the next Update removes it.
                if (item.color.a < 0.07f) {
                    Destroy(item.gameObject);
                }
            }
        );

    }

    public void UpdateTotalScoreText() {
        totalScoreText = GameObject.Find("TotalScoreText").GetComponent<GUIText>();
        totalScoreText.text = "Score : " + totalScore.ToString();
    }
    public int GetTotalScore() {return totalScore;}
    public void SetTotalScore(int val) {totalScore = val;}

    public static void AnimateScoreText(GUIText text) { //color to normal, float to up
        // With t = 5 * deltaTime at 60 fps, about 8% of the remaining alpha is lost per frame, so
        // an opaque popup falls under 0.07 in roughly 31 frames. The rise of 1.4 pixels per frame
        // is not scaled by time.
        text.color = Color.Lerp(text.color, Color.clear, fadeSpeed * Time.deltaTime);
        text.pixelOffset = new Vector2(text.pixelOffset.x, text.pixelOffset.y + upSpeed);
    }


    private void AddScore(int val) {totalScore += val;}

    public void OnFoodAte(int foodIndex, Vector2 vec) {

        // A foodIndex outside 0 to 8 throws IndexOutOfRangeException before any score is added.
        int score = ScoreArr[foodIndex];

        AddScore(score);
        UpdateTotalScoreText();
        CreateFoodScoreText(vec, score.ToString());
    }
    public void CreateFoodScoreText(Vector2 vec, string str) {
        
        scoreTextInstance = Instantiate(scoreTextPrefab, scoreTextPrefab.transform.position, Quaternion.identity) as GUIText;
        scoreTextInstance.pixelOffset = vec;
        scoreTextInstance.text = str;
        
        scoreTextList.Add(scoreTextInstance);


    }

}
