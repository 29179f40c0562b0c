using UnityEngine;

/// <summary>
/// Scrolls the level down at speed units a second; turned off, it goes back to where it started.
/// </summary>
public class LevelScript : MonoBehaviour {

	public float speed;

	Vector3 startPosition;

	void Awake () {
		startPosition = transform.localPosition;
	}

	void Update () {
		transform.Translate(0, -speed*Time.deltaTime, 0);
	}

	void OnDisable () {
		transform.localPosition = startPosition;
	}
}
