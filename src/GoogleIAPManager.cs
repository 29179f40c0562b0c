using UnityEngine;

public class GoogleIAPManager : MonoBehaviour {

	// The app's billing key, set by the scene.
	public string key;
}
