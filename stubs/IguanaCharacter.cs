// A small stand-in for the iguana model's character script (outside code): only the members that
// IguanaUserController calls. It has no animator: the action it is in is kept as a word.
using UnityEngine;

public class IguanaCharacter : MonoBehaviour
{
	public string action = "idle";
	public float turnSpeed = 90f;
	public float walkSpeed = 1f;
	private bool dead;

	public void Attack() { Act("attack"); }
	public void Hit() { Act("hit"); }
	public void Eat() { Act("eat"); }

	public void Death()
	{
		Act("death");
		dead = true;
	}

	public void Rebirth()
	{
		dead = false;
		action = "rebirth";
	}

	/// <summary>Turns by h and walks forward by v; a dead iguana does not move.</summary>
	public void Move(float v, float h)
	{
		if (dead)
			return;
		transform.Rotate(Vector3.up * (h * turnSpeed * Time.deltaTime));
		float angle = transform.rotation.eulerAngles.y * Mathf.Deg2Rad;
		transform.Translate(new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle)) * (v * walkSpeed * Time.deltaTime));
		if (v != 0 || h != 0)
			action = "walk";
		else if (action == "walk")
			action = "idle";
	}

	private void Act(string name)
	{
		if (!dead)
			action = name;
	}
}
