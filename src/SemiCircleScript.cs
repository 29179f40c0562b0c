using UnityEngine;

public class SemiCircleScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Any trigger entering this zone switches the parent's collider off, so the parent can be
	/// passed through while something is inside.
	/// </summary>
	void OnTriggerEnter2D() {
		transform.parent.GetComponent<Collider2D>().enabled = false;
	}

	void OnTriggerExit2D() {
		// Leaving the zone turns the parent's collider back on.
		transform.parent.GetComponent<Collider2D>().enabled = true;
	}
}
