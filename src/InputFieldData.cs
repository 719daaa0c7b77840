using UnityEngine;

public class InputFieldData : MonoBehaviour {
    /// <summary>
    /// Public, so Unity serializes fileId per instance and shows it in the Inspector.
    /// </summary>
    public int fileId;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
