using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Only holds an editable list of path points.
/// </summary>
public class PathScript : MonoBehaviour {

	public List<Transform> waypointList = new List<Transform>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
