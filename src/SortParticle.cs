/*
 * Copies one sorting layer name and order onto this object's renderer and each child's renderer
 * when the object starts, so its particles draw in a chosen layer.
 */
using UnityEngine;

public class SortParticle : MonoBehaviour {

	public string sortingLayerName;
	public int sortingOrder;
	// Use this for initialization
	void Start () {
		transform.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
		transform.GetComponent<Renderer>().sortingOrder = sortingOrder;
		// Only direct children are visited, not deeper descendants, and each child is expected to
		// carry a Renderer.
		foreach (Transform child in transform) {
			child.GetComponent<Renderer>().sortingLayerName=sortingLayerName;
			child.GetComponent<Renderer>().sortingOrder=sortingOrder;
		}

		if(transform.GetComponent<LineRenderer>()){
			transform.GetComponent<LineRenderer>().GetComponent<Renderer>().sortingLayerName=sortingLayerName;
			transform.GetComponent<LineRenderer>().GetComponent<Renderer>().sortingOrder=sortingOrder;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
