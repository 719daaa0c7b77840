/*
 * Turns arrow keys into the head's direction. keyCount steps around four headings, each turn
 * switches the axis and sign follows keyCount, and the offset is passed to NodeManager.AddTurn;
 * KeyCode.None only advances all nodes.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
	public enum AXIS
	{
		X_AXIS,
		Z_AXIS
	}

	public  AXIS axis;
	public  int  keyCount; //0-3
	public  bool pause;

	public  float addSpeed = 0.005f;
	public  float speed    = 0.05f;
	public  int sign       = 1;
	private void Start()
	{
	}
	void Update()
	{
		
	}

	public void HandleMovement(KeyCode key)
	{
		if (key == KeyCode.None)
		{
			Singelton<NodeManager>.instance.UpdateMovement();
			return;
		}

		if(key == KeyCode.RightArrow)
		{
			keyCount = ++keyCount % 4;
		}
		else if (key == KeyCode.LeftArrow)
		{
			keyCount = (keyCount == 0) ? 3 : --keyCount;
		}
		
		// Tracing Right presses from keyCount 0 on X_AXIS (+x): keyCount 1 gives -z, keyCount 2
		// gives -x, and keyCount 3 gives +z.
		if(keyCount == 0 || keyCount == 3)
		{
			sign = 1;
		}
		else if (keyCount == 1 || keyCount == 2)
		{
			sign = -1;
		}

		if (key == KeyCode.LeftArrow || key == KeyCode.RightArrow)
		{
			axis = (axis == AXIS.X_AXIS) ? AXIS.Z_AXIS : AXIS.X_AXIS;
		}
		
	
		float x, z;
		x = z = 0;


		if (axis == AXIS.X_AXIS)
		{
			x = sign * speed;
		}
		else if (axis == AXIS.Z_AXIS)
		{
			z = sign * speed;
		}
		
		Singelton<NodeManager>.instance.AddTurn(x, 0, z);
	}
	
}
