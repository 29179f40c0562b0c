using UnityEngine;

public class ShowTutorial : MonoBehaviour {
	public GameObject tutorial;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		// The key reads 0 until it is first saved, so the tutorial shows on every enable until
		// closed.
		if (PlayerPrefs.GetInt ("MultiTutorial") == 0) {
			tutorial.SetActive (true);
		}
	}

	public void CloseTutorial()
	{
		tutorial.SetActive(false);
		// Saving 1 keeps the tutorial hidden on all later enables.
		PlayerPrefs.SetInt("MultiTutorial", 1);
	}
}
