/*
 * Loads nine fruit prefabs in Awake, indexed by the FOOD values. In each Update with no live food,
 * it picks a random fruit and spawns it at a random x and z that NodeManager reports free, then
 * spins it. Spawned fruit survives scene loads.
 */
using UnityEngine;

public class FoodSpwan : MonoBehaviour 
{
	public enum FOOD
	{
		BANANA,
		CHERRY,
		LYCHEE,
		PEACH,
		PEAR,
		PINAPPLE,
		PLUM,
		STRABERY,
		WATERMELON,
        NUM_OF_FOODS
	};
	/// <summary>
	/// Nine slots, one per FOOD value before NUM_OF_FOODS (which is 9).
	/// </summary>
	private GameObject[] food = {null, null, null, null, null, null, null, null, null};
	public int foodIndex;
	public GameObject foodInstance;
	private GameObject foodPrefab;

	void Awake()
	{
		foodInstance = null;

		food[(int)FOOD.BANANA] = Resources.Load("Fruits/Banana", typeof(GameObject)) as GameObject;
		food[(int)FOOD.CHERRY] = Resources.Load("Fruits/Cherry", typeof(GameObject)) as GameObject;
		food[(int)FOOD.LYCHEE] = Resources.Load("Fruits/Lychee", typeof(GameObject)) as GameObject;
		food[(int)FOOD.PEACH] = Resources.Load("Fruits/Peach", typeof(GameObject)) as GameObject;
		food[(int)FOOD.PEAR] = Resources.Load("Fruits/Pear", typeof(GameObject)) as GameObject;
		food[(int)FOOD.PINAPPLE] = Resources.Load("Fruits/Pinapple", typeof(GameObject)) as GameObject;
		food[(int)FOOD.PLUM] = Resources.Load("Fruits/Plum", typeof(GameObject)) as GameObject;
		food[(int)FOOD.STRABERY] = Resources.Load("Fruits/Strabery", typeof(GameObject)) as GameObject;
		food[(int)FOOD.WATERMELON] = Resources.Load("Fruits/Watermelon", typeof(GameObject)) as GameObject;
	}

	private void AssignNewFood()
	{
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to 8.
		foodIndex = Random.Range(0, (int)FOOD.NUM_OF_FOODS);
		foodPrefab = food[foodIndex];
	}

	public GameObject CreateFoodInstanceByIndex(int foodIndex)
	{
		// Sets only a local foodInstance, which shadows the field, so Update does not track or
		// spin the object created here; it sits at the origin.
		foodPrefab = food[foodIndex];

		GameObject foodInstance = Instantiate(foodPrefab, 
		                          	new Vector3(0f, 0f, 0f),
                                  	foodPrefab.transform.rotation) as GameObject;

        DontDestroyOnLoad(foodInstance);
		return foodInstance;
	}
    
	// Update is called once per frame
	void Update () 
	{
        if (enabled)
        {
            // Unity's == reports a destroyed object as null, so food destroyed elsewhere (for
            // example by ClearGame) is replaced on the next frame.
            if (foodInstance == null)
            {
                CreateNewFood();
            }
            Swing(foodInstance);
        }
	}

	public void CreateNewFood()
	{
		AssignNewFood();
		
        float limit = 7.2f;
		float rndX = Random.Range(-limit, limit);
		float rndZ = Random.Range(-limit, limit);

		// Redraws both coordinates until isPointTaken reports the point free; the limit bounds
		// each coordinate to -7.2..7.2.
		while (Singelton<NodeManager>.instance.isPointTaken(rndX, rndZ))
		{
			rndX = Random.Range(-limit, limit);
			rndZ = Random.Range(-limit, limit);
		}

		foodInstance = Instantiate(foodPrefab,
		                          	new Vector3(rndX, foodPrefab.transform.position.y, rndZ),
                                  	foodPrefab.transform.rotation) as GameObject;

        DontDestroyOnLoad(foodInstance);
	}

	public void Swing(GameObject obj)
	{
		// Turns 90 degrees per second around the object's local up axis, whatever the frame rate.
		obj.transform.Rotate(Vector3.up * 90 * Time.deltaTime);
	} 
}
