using UnityEngine;

public class TargetScript : MonoBehaviour {

	public bool isShielded;
	public bool smokeBomb;
	public bool isMother;
	// Where BallScript puts a hit target back.
	public Vector3 initialPosition;
	// The drawn path that goes with this target; hidden when the target dies.
	public PathScript path;
	// The teleporter carrying this target, set by TeleportScript.
	public GameObject teleportScript;

	void Awake () {
		initialPosition = transform.localPosition;
	}

	public void ResetWaypoint () {
		if (GetComponent<MovingPath>()) {
			GetComponent<MovingPath>().ResetWaypoint();
		}
	}

	/// <summary>
	/// The next hit takes the target.
	/// </summary>
	public void Unshield () {
		isShielded = false;
	}

	/// <summary>
	/// The mother stays active for what is under it; only its sprite goes.
	/// </summary>
	public void DeactivateMother () {
		GetComponent<SpriteRenderer>().enabled = false;
	}
}
