using UnityEngine;

public class MainMenuScript : MonoBehaviour {

	public static MainMenuScript instance;

	// The modes in force: frenzy and mayhem are chosen in the menu, freeze is set by
	// GameEngine.Freeze.
	public bool frenzy;
	public bool mayhem;
	public bool freeze;

	public GameObject pauseMenu;

	void Awake () {
		instance = this;
	}

	public void Pause () {
		Time.timeScale = 0;
		pauseMenu.SetActive(true);
	}
}
