/*
 * Wraps the list of snake nodes, accepting only objects tagged Node or Head; GetList returns the
 * live list, which callers index and change directly.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NodeList
{
	private List<GameObject> nodesList = new List<GameObject>();

	public void Add(GameObject nd)
	{
		if (nd.CompareTag("Node") || nd.CompareTag("Head"))
		{
			nodesList.Add(nd);
		}
	}

	public List<GameObject>GetList()
	{
		return nodesList;
	}

	public int Length()
	{
		return nodesList.Count;
	}
}
