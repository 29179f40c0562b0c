using UnityEngine;

public class QuitScript : MonoBehaviour {

	public GameObject quitUI;
	public GameObject inGameUI;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// GetKey fires every frame while held, so Pause can run repeatedly.
		if(Input.GetKey(KeyCode.Escape)){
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
