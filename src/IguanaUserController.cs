/*
 * Maps input to the IguanaCharacter on the same object. Each key press triggers one action, and
 * every physics step passes the movement axes to Move.
 */
using UnityEngine;

public class IguanaUserController : MonoBehaviour 
{
	private IguanaCharacter iguanaCharacter; 

	void Start () 
	{
		iguanaCharacter = GetComponent<IguanaCharacter> ();
	}

	void Update () 
	{
		if(Input.GetButtonDown ("Fire1"))
		{
			iguanaCharacter.Attack ();
		}
		if(Input.GetKeyDown(KeyCode.H))
		{
			iguanaCharacter.Hit ();
		}
		if(Input.GetKeyDown(KeyCode.E))
		{
			iguanaCharacter.Eat ();
		}
		if(Input.GetKeyDown(KeyCode.K))
		{
			iguanaCharacter.Death ();
		}
		if(Input.GetKeyDown(KeyCode.R))
		{
			iguanaCharacter.Rebirth ();
		}
	}

	void FixedUpdate()
	{
		float h = Input.GetAxis("Horizontal");
		float v = Input.GetAxis("Vertical");

		// Vertical goes first and horizontal second.
		iguanaCharacter.Move (v, h);
	}
}
