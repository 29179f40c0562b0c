using UnityEngine;

public class QuitScript : MonoBehaviour {

	public GameObject quitUI;
	public GameObject inGameUI;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// GetKeyDown fires once per press, so holding the key pauses only once.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(inGameUI.activeSelf){
				MainMenuScript.instance.Pause();
			}
			else{
				quitUI.SetActive(true);
			}
		}
	}

	public void QuitGame(){
		Application.Quit();
	}

}
