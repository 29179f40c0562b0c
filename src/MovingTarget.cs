using UnityEngine;
using System.Collections;

public class MovingTarget : MonoBehaviour {

	public Vector3 startPosition;
	public float speed;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Always starts from startPosition in world space, not the scene placement.
	/// </summary>
	void OnEnable () {
		transform.position = startPosition;
		StartCoroutine("Move");
	}

	IEnumerator Move () {
		while(true){
			// Slides down along local Y at speed units per second, never stopping.
			transform.Translate(0, -speed*Time.deltaTime, 0);
			yield return null;
		}
	}

	void OnDisable () {
		transform.position = startPosition;
		StopAllCoroutines();
	}

}
