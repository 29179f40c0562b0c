/*
 * Mutes the main camera's listener if sound or music is saved as off, plays the splash movie, then
 * loads the Game scene.
 */
using UnityEngine;
using System.Collections;

public class PlayMovie : MonoBehaviour {
	void Start () 
	{
		// GetInt returns 0 for a missing key, so sound stays on until either setting is saved as
		// 1.
		if(PlayerPrefs.GetInt("SoundOff") == 1 || PlayerPrefs.GetInt("MusicOff") == 1){
			Camera.main.GetComponent<AudioListener>().enabled = false;
		}
		StartCoroutine ("PlayTheMovie");
	}

	IEnumerator PlayTheMovie()
	{
		Handheld.PlayFullScreenMovie("SplashMovie.mp4", Color.black, FullScreenMovieControlMode.Hidden);
		Application.LoadLevel ("Game");
		yield break;
	}
}
