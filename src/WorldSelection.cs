/*
 * Swaps the logo for a particle object on Activate and restores both when disabled. Any press
 * re-shows the logo after half a second and restarts that timer.
 */
using UnityEngine;
using System.Collections;

public class WorldSelection : MonoBehaviour {

	public GameObject logo;
	public GameObject deadParticle;

	// Use this for initialization
	void Start () {
	
	}
	
	public void Activate (){
		logo.SetActive(false);
		deadParticle.SetActive(true);
	}

	void OnDisable(){
		logo.SetActive(true);
		deadParticle.SetActive(false);
	}

	void OnPress(bool Pressed) 
	{ 
		StopAllCoroutines();
		StartCoroutine("ReturnToOriginal");
	}

	IEnumerator ReturnToOriginal(){
		yield return new WaitForSeconds(0.5f);
		logo.SetActive(true);
	}



}
