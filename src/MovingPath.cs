using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loops through waypointList forever, pausing on each arrival; the list must hold at least one
/// entry or OnEnable throws.
/// </summary>
public class MovingPath : MonoBehaviour {

	public float speed;

	public List<GameObject> waypointList = new List<GameObject>();
	
	public float pause;

	private GameObject currentWaypoint;

	private int waypointChoice;

	private Vector3 direction;

	private Vector3 initialPosition;

	// Use this for initialization
	void Start () {
	}

	void OnEnable () {

		initialPosition = transform.localPosition;

		StopAllCoroutines();

		// waypointChoice survives disable unless ResetPosition runs, so re-enabling resumes at the
		// stored waypoint.
		currentWaypoint = waypointList[waypointChoice];
		
		direction = (currentWaypoint.transform.position - transform.position);
		
		direction.Normalize();
		
		StartCoroutine("CheckWaypoint");
	}

	// Update is called once per frame
	void Update () {
	}

	public void ResetWaypoint () {
		waypointChoice = 0;
		currentWaypoint = waypointList[waypointChoice];
	}

	IEnumerator CheckWaypoint () {

		while ( true ) {
			transform.position = Vector3.MoveTowards ( transform.position, currentWaypoint.transform.position, speed*Time.deltaTime );

			// Arrival uses a 0.2 unit tolerance, so the object can stop up to 0.2 short of each
			// waypoint.
			if(Vector3.Distance ( transform.position, currentWaypoint.transform.position ) <= 0.2f){
				waypointChoice ++;

				// Wraps to the first waypoint, e.g. with 3 waypoints index 3 becomes 0.
				if(waypointChoice >= waypointList.Count){
					waypointChoice = 0;
				}

				currentWaypoint = waypointList[waypointChoice];

				direction = (currentWaypoint.transform.position - transform.position);

				direction.Normalize();

				yield return new WaitForSeconds(pause);
			}
			yield return null;
		}

	}

	bool disableOnce = false;
	/// <summary>
	/// The first disable skips the reset; every later one restores the position saved in OnEnable.
	/// </summary>
	void OnDisable () {
		// Only reset the position if loading is not needed, already set in the scene.
		// Otherwise, on first load, it would cancel out the changes made in the scene.
		if ( disableOnce )
			ResetPosition();
		disableOnce = true;
	}

	public void ResetPosition() {
		transform.localPosition = initialPosition;
		ResetWaypoint();
	}

}
