/*
 * Manages the snake as a singleton. It creates nodes from the Resources prefab "Node" and keeps
 * them in NodeList with index 0 as the head. It records turns through TrackManager, and on each
 * UpdateMovement it moves every node by its offset. HandleCollision adds a tail node one radius
 * behind the last node, or defers it while that spot is too close to the edge at ±7. UpdateSpeed
 * raises the speed in Movement, the track and every node together.
 */
using System.Collections.Generic;
using UnityEngine;


public class NodeManager : Singelton<NodeManager>
{

	public TrackManager trackManager;
	public         GameObject       nodeInstance;
	public NodeList nodes = new NodeList();
	public GameObject nodePrefab;

	/// <summary>
	/// Read from the prefab's y position. It is used both as the hit half-width and as the gap to a
	/// new tail node.
	/// </summary>
	private float NodeRadius;
	private int pendingNodes = 0;

	public GameObject headInstance;

	private void Awake()
	{
		nodePrefab = Resources.Load("Node", typeof(GameObject)) as GameObject;
		NodeRadius = nodePrefab.transform.position.y;
		// The prefab and radius are set before TrackManager is created.
		trackManager = new TrackManager(this);
	}

	public GameObject CreateHead()
	{
		GameObject head = CreateNewNode(new Vector3(0, 0.7f, 0));
		head.tag = "Head";
		head.GetComponent<Node>().SetMoveOffset(new Vector3(Singelton<Movement>.instance.speed, 0, 0)); //gives to the head to move to the right
		nodes.Add(head);
		headInstance = head;
		return head;
	}

	public List<TrackManager.Turn> GetTrack()
	{
		return trackManager.track;
	}
	public void StartMove()
	{
		headInstance.GetComponent<Node>().SetMoveOffset(new Vector3(Singelton<Movement>.instance.speed, 0, 0)); //gives to the head to move to the right
	}

	void Update()
	{
		// Retries every frame a growth that was deferred because the new tail would have gone past
		// the edge; HandleCollision counts it again if it is still deferred.
		if (pendingNodes > 0)
		{
			pendingNodes--;
			HandleCollision();
		}
	}

	public bool isPointTaken(float x, float z)
	{
		foreach (GameObject n in nodes.GetList())
		{
			if (n.GetComponent<Node>().transform.position.x + NodeRadius >= x && n.GetComponent<Node>().transform.position.x - NodeRadius <= x)
				if (n.GetComponent<Node>().transform.position.z + NodeRadius >= z && n.GetComponent<Node>().transform.position.z - NodeRadius <= z)
					return true;
		}
		return false;
	}

	public void OnNewNode(GameObject nd)
	{
		// A new node copies the last node's offset, so it moves the same way; the first node keeps
		// its own offset.
		if (nodes.Length() > 0)
		{
			GameObject lastNode = nodes.GetList()[nodes.Length() - 1];
			Vector3 movement    = lastNode.GetComponent<Node>().GetMoveOffset();
		    nd.GetComponent<Node>().SetMoveOffset(movement);
		}

		nodes.Add(nd);
	}

	public int NodeCount()
	{
		return nodes.Length();
	}

	public void AddTurn(float x, float y, float z)
	{
		// Turns are recorded at the head's current position, since nodes index 0 is the head.
		Transform tr = nodes.GetList()[0].transform;
		trackManager.Add(tr.position, new Vector3(x, y, z));
  }

	public void UpdateMovement()
	{
		int i = 0;
		foreach (GameObject n in nodes.GetList())
		{
			// Each node, with its index, goes to trackManager before it is moved, and Translate
			// then applies the offset in local space.
			trackManager.UpdateMovement(n, i);
			Vector3 v = n.GetComponent<Node>().GetMoveOffset();
			n.transform.Translate(v.x, v.y, v.z);
			i++;
		}
	}

	public GameObject CreateNewNode(Vector3 pos)
	{
		return Instantiate(nodePrefab, pos, Quaternion.identity) as GameObject;
	}

	public bool HandleCollision()
	{
		Node lastNode = nodes.GetList()[nodes.Length()-1].GetComponent<Node>();
        if (!CheckInstancePosition(lastNode))
        {
			pendingNodes++;
            return false;
        }
		// The new node starts on the last node and is then pushed one radius behind it.
		nodeInstance = CreateNewNode(lastNode.transform.position);
		UpdateInstancePosition(lastNode);
		OnNewNode(nodeInstance);
        return true;
    }

	public void UpdateSpeed()
	{
		Singelton<Movement>.instance.speed += Singelton<Movement>.instance.addSpeed;
		trackManager.UpdateSpeed (Singelton<Movement>.instance.addSpeed);
		nodes.GetList().ForEach((node => node.GetComponent<Node>().UpdateSpeed(Singelton<Movement>.instance.addSpeed)));
    }

	public void UpdateInstancePosition(Node n)
	{
		Vector3 v = n.GetMoveOffset();
		int sign = 1;
		// Only x is used when both components are nonzero. For a last node moving +x, sign is -1
		// and the new node is shifted by -NodeRadius in x.
		if (v.x != 0)
		{
			sign = (v.x > 0) ? -1 : 1;
			nodeInstance.transform.Translate((sign * NodeRadius), 0, 0);
		}
		else if (v.z != 0)
		{
			sign = (v.z > 0) ? -1 : 1;
			nodeInstance.transform.Translate(0, 0, (sign * NodeRadius));
		}
	}
	/// <summary>
	/// Tests the spot one radius behind the node plus three radii beyond it against ±7. With radius
	/// 0.5, a node at x -5.2 moving +x gives -5.7 - 1.5 = -7.2, which is past -7, so the growth is
	/// deferred.
	/// </summary>
	public bool CheckInstancePosition(Node n)
	{
		float MoveOffsetX = n.GetMoveOffset().x;
		float MoveOffsetZ = n.GetMoveOffset().z;
		float PosX = n.transform.position.x;
		float PosZ = n.transform.position.z;
		float limit = 7;
		int sign = 1;
        if (MoveOffsetX != 0)
        {
            sign = (MoveOffsetX > 0) ? -1 : 1;
            PosX += (sign * NodeRadius);
			if( (sign == 1 && (PosX + (NodeRadius * 3) > limit))
                || ( sign == -1 && ( PosX - (NodeRadius * 3) < -limit) ) )
                return false;
        }
        else if (MoveOffsetZ != 0)
        {
            sign = (MoveOffsetZ > 0) ? -1 : 1;
            PosZ += (sign * NodeRadius);
            if ((sign == 1 && (PosZ + (NodeRadius * 3) > limit))
                || (sign == -1 && (PosZ - (NodeRadius * 3) < -limit)))
                return false;
        }
        return true;
    }
}
