/*
 * Holds one snake segment: its per-frame moveOffset, which NodeManager applies. The segment
 * survives scene loads. Hitting food grows the snake, speeds it up, scores, plays a sound and
 * spawns new food, and any collision involving the head that isn't with food ends the game.
 */
using UnityEngine;

public class Node : MonoBehaviour
{
	private Vector3 moveOffset;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	void Start()
	{
		
	}

	void Update()
	{

	}

	public void SetMoveOffset(Vector3 vec)
	{
		moveOffset = vec;
	}

	public Vector3 GetMoveOffset()
	{
		return moveOffset;
	}
	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.CompareTag("Food"))
		{
			Destroy(collision.gameObject);

			Singelton<NodeManager>.instance.HandleCollision();
			Singelton<NodeManager>.instance.UpdateSpeed();

			// The eaten food's screen position comes from the camera under the Head object.
			// Destroy is deferred, so its position can still be read in this frame.
			Camera cam = GameObject.FindGameObjectWithTag("Head").GetComponentInChildren<Camera>();
			Vector3 screenPosition = cam.WorldToScreenPoint(collision.gameObject.transform.position);
			Singelton<ScoreHandle>.instance.OnFoodAte(Singelton<FoodSpwan>.instance.foodIndex, new Vector2(screenPosition.x, screenPosition.y));

			Singelton<SoundManager>.instance.PlayBiteSound();
			Singelton<FoodSpwan>.instance.CreateNewFood();
		}
		else if (CompareTag("Head") || collision.gameObject.CompareTag("Head"))
		{
			Singelton<GameManager>.instance.GameOver();
		}
	}

	/// <summary>
	/// Adds to the size of each nonzero component while keeping its direction: -0.05 becomes -0.055
	/// with 0.005, and a 0 stays 0.
	/// </summary>
	public void UpdateSpeed(float addSpeed)
	{
		if (moveOffset.x > 0)
		{
			moveOffset.x += addSpeed;
		}
		else if (moveOffset.x < 0)
		{
			moveOffset.x -= addSpeed;
		}

		if (moveOffset.z > 0)
		{
			moveOffset.z += addSpeed;
		}
		else if (moveOffset.z < 0)
		{
			moveOffset.z -= addSpeed;
		}
	}
}
