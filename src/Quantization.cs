/*
 * Looks up the four wall objects by name when the scene starts and works out distances between
 * opposite pairs of walls from their local positions and scales.
 */
using UnityEngine;

public class Quantization : MonoBehaviour
{
    private GameObject wall1;
    private GameObject wall2;
    private GameObject wall3;
    private GameObject wall4;
	// Use this for initialization
	void Start ()
    {
        // GameObject.Find matches only active objects by exact name and returns null if there is
        // none, so the walls must exist and be active at Start.
        wall1 = GameObject.Find("Wall1");
        wall2 = GameObject.Find("Wall2");
        wall3 = GameObject.Find("Wall3");
        wall4 = GameObject.Find("Wall4");

        float distanceX = Mathf.Abs(wall2.transform.localPosition.x - wall2.transform.localScale.z - wall3.transform.localPosition.x + wall3.transform.localScale.z);
        float distanceY = Mathf.Abs(wall1.transform.localPosition.z - wall1.transform.localScale.z - wall4.transform.localPosition.z + wall4.transform.localScale.z);
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
