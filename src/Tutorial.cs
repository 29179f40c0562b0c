/*
 * Runs a step-by-step tutorial by showing one panel from tutorialList per PlayTutorial call and
 * setting the first level's speed, the player colliders and the hint arrow according to the step
 * index. tutorialCounter is the shared state that ties the methods together. StartTutorial resets
 * it and shows the first panel. CheckThreeTargets, ShowFrenzy and other callers then advance it.
 * The AfterTutorial methods reveal each panel's "Gotit" child once that step's task is done.
 * FinishTutorial hides every panel and restores the HUD and colliders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {

	public static Tutorial instance;
	public List<GameObject> tutorialList;
	public List<GameObject> threeTargets;
	public GameObject t3Text1;
	public GameObject t3Text2;
	public GameObject t4Text1;
	public GameObject t4Text2;
	public GameObject t5Look1;
	public GameObject t5Look2;
	public GameObject t5Look3;
	public GameObject t5Look4;
	public GameObject t6Text1;

	public GameObject playerCenter;
	public GameObject playerLeft;
	public GameObject playerRight;

	public GameObject score;
	public GameObject numberOfBullets;
	public GameObject frenzy;
	public GameObject recharge;
	public GameObject frenzyIndicator1;
	public GameObject frenzyIndicator2;
	public GameObject T3button1;
	public GameObject T3button2;
	public GameObject T3button3;
	public GameObject T5button1;
	public GameObject T5button2;
	public GameObject T5button3;

	public bool allowFrenzy = true;
	public bool showInfo = true;

	public bool tutorialInProgress;
	public GameObject Arrow7;

	/// <summary>
	/// Index of the next panel to show. After panel n is shown it holds n+1, so the panel on screen
	/// is always at tutorialCounter-1.
	/// </summary>
	private int tutorialCounter;
	private int frenzyCounter;
	/// <summary>
	/// Counts presses passed to AfterTutorial5. Only StartTutorial resets it.
	/// </summary>
	private int buttonCounter;
	/// <summary>
	/// Holds the pressed step-5 buttons so their colliders can be turned back on together after the
	/// third press.
	/// </summary>
	private List<GameObject> nextTutorialButtons = new List<GameObject>();

	// Use this for initialization
	void Start () {
		// Tutorial.instance stays null until this Start has run.
		instance = this;
	}

	public void StartTutorial(){
		tutorialInProgress = true;
		tutorialCounter = 0;
		recharge.SetActive(true);
		Arrow7.SetActive(false);
		// Hides every panel so that only the one PlayTutorial turns on is visible.
		foreach (GameObject obj in tutorialList) {
			obj.SetActive(false);
		}
		GameEngine.instance.levelList[0].GetComponent<LevelScript>().speed = 0;
		playerLeft.GetComponent<CircleCollider2D> ().enabled = false;
		playerCenter.GetComponent<CircleCollider2D> ().enabled = false;
		playerRight.GetComponent<CircleCollider2D> ().enabled = false;
		T3button1.GetComponent<BoxCollider> ().enabled = true;
		T3button2.GetComponent<BoxCollider> ().enabled = true;
		T3button3.GetComponent<BoxCollider> ().enabled = true;
		T5button1.GetComponent<BoxCollider> ().enabled = true;
		T5button2.GetComponent<BoxCollider> ().enabled = true;
		T5button3.GetComponent<BoxCollider> ().enabled = true;
		// The "Gotit" children of panels 2, 4 and 6 stay hidden until AfterTutorial3,
		// AfterTutorial5 and AfterTutorial7 reveal them.
		tutorialList [2].transform.FindChild ("Gotit").gameObject.SetActive (false);
		tutorialList [4].transform.FindChild ("Gotit").gameObject.SetActive (false);
		tutorialList [6].transform.FindChild ("Gotit").gameObject.SetActive (false);
		buttonCounter = 0;
		frenzyCounter = 0;
		nextTutorialButtons.Clear ();
		PlayTutorial ();
	}

	public void PlayTutorial(){
		// Hides the panel shown by the previous call. For example, with counter 3 panel 2 is
		// hidden and panel 3 is then shown.
		if (tutorialCounter > 0) {
			tutorialList[tutorialCounter-1].SetActive(false);
		}
		if (tutorialCounter == 0) {
			playerLeft.GetComponent<CircleCollider2D> ().enabled = false;
			playerCenter.GetComponent<CircleCollider2D> ().enabled = false;
			playerRight.GetComponent<CircleCollider2D> ().enabled = false;
		}
		if (tutorialCounter == 2) {
			playerLeft.GetComponent<CircleCollider2D> ().enabled = true;
			playerCenter.GetComponent<CircleCollider2D> ().enabled = true;
			playerRight.GetComponent<CircleCollider2D> ().enabled = true;
		}
		if (tutorialCounter == 3) {
			playerLeft.GetComponent<CircleCollider2D> ().enabled = false;
			playerCenter.GetComponent<CircleCollider2D> ().enabled = false;
			playerRight.GetComponent<CircleCollider2D> ().enabled = false;
		}
		// At step 4 the level moves at speed 3, and StopMovement halts it 1.5 seconds later.
		if (tutorialCounter == 4) {
			GameEngine.instance.levelList[0].GetComponent<LevelScript>().speed = 3;
			playerLeft.GetComponent<CircleCollider2D> ().enabled = true;
			playerCenter.GetComponent<CircleCollider2D> ().enabled = true;
			playerRight.GetComponent<CircleCollider2D> ().enabled = true;
			Invoke("StopMovement", 1.5f);
		}
		if (tutorialCounter == 5) {
			GameEngine.instance.levelList[0].GetComponent<LevelScript>().speed = 0;
			playerLeft.GetComponent<CircleCollider2D> ().enabled = false;
			playerCenter.GetComponent<CircleCollider2D> ().enabled = false;
			playerRight.GetComponent<CircleCollider2D> ().enabled = false;
		}
		if (tutorialCounter == 6) 
		{
			GameEngine.instance.levelList [0].GetComponent<LevelScript> ().speed = 0;
		}
		// Step 6 freezes the level and shows the arrow, which step 7 hides again.
		if (tutorialCounter == 6) {
			GameEngine.instance.levelList[0].GetComponent<LevelScript>().speed = 0;
			Arrow7.SetActive(true);
		}
		if (tutorialCounter == 7) {
			Arrow7.SetActive(false);
		}
		// Counter 9 is reached only after panel 8 has been shown. Play resumes at speed 5 with
		// colliders on, and ReduceMovement drops the speed to 0.7 after 0.3 seconds. No panel is
		// shown and the counter stays 9, so any further call repeats this branch.
		if (tutorialCounter == 9) {
			GameEngine.instance.levelList[0].GetComponent<LevelScript>().speed = 5;
			playerLeft.GetComponent<CircleCollider2D> ().enabled = true;
			playerCenter.GetComponent<CircleCollider2D> ().enabled = true;
			playerRight.GetComponent<CircleCollider2D> ().enabled = true;
			Invoke("ReduceMovement", 0.3f);
		}
		// Limits shown panels to indices 0–8, so tutorialList needs at least nine entries.
		if (tutorialCounter < 9) {
			tutorialList [tutorialCounter].SetActive (true);
			tutorialCounter++;
		}
	}

	void StopMovement(){
		GameEngine.instance.levelList [0].GetComponent<LevelScript> ().speed = 0;
	}

	void ReduceMovement(){
		GameEngine.instance.levelList [0].GetComponent<LevelScript> ().speed = 0.7f;
	}

	public void AfterTutorial3(){
		tutorialList [2].transform.FindChild ("Gotit").gameObject.SetActive (true);
	}

	/// <summary>
	/// Disabling each pressed button's collider stops it being counted twice. The third press
	/// reveals panel 4's "Gotit" and re-enables all three buttons. Later presses push the count
	/// past 3 and only disable colliders again.
	/// </summary>
	public void AfterTutorial5(GameObject obj, GameObject player){
		nextTutorialButtons.Add (obj);
		obj.GetComponent<BoxCollider> ().enabled = false;
		buttonCounter++;
		if (buttonCounter == 3) {
			tutorialList [4].transform.FindChild ("Gotit").gameObject.SetActive (true);
			foreach (GameObject child in nextTutorialButtons) {
				child.GetComponent<BoxCollider> ().enabled = true;
			}
		}
	}

	/// <summary>
	/// Acts only on level 1 while panel 6 is showing (counter 7). It reveals "Gotit" and hides the
	/// recharge object.
	/// </summary>
	public void AfterTutorial7(){
		if (GameEngine.instance.currentLevel == 1) {
			if (tutorialCounter == 7) {
				tutorialList [6].transform.FindChild ("Gotit").gameObject.SetActive (true);
				recharge.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Reveals the four markers 0.2 seconds apart, so the last appears 0.6 seconds after the first.
	/// </summary>
	IEnumerator ActivateLookHere(){
		t5Look1.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		t5Look2.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		t5Look3.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		t5Look4.SetActive (true);
	}

	/// <summary>
	/// Advances only when every target is inactive. An empty list advances at once.
	/// </summary>
	public void CheckThreeTargets(){
		foreach (GameObject child in threeTargets) {
			if (child.activeSelf == true) {
				return;
			}
		}
		PlayTutorial ();
	}

	public void ShowFrenzy(){
		// Calls 0 and 1 light indicators 1 then 2. Call 4 advances the tutorial. Calls 2, 3 and
		// any after 4 hide both. StartTutorial resets the counter.
		if (frenzyCounter == 0) {
			frenzyIndicator1.SetActive (true);
		} else if (frenzyCounter == 1) {
			frenzyIndicator1.SetActive (false);
			frenzyIndicator2.SetActive (true);
		} else if (frenzyCounter == 4) {
			PlayTutorial ();
		} else {
			frenzyIndicator1.SetActive (false);
			frenzyIndicator2.SetActive (false);
		}
		frenzyCounter++;
	}

	public void FinishTutorial(){
		Arrow7.SetActive(false);
		tutorialInProgress = false;
		playerLeft.GetComponent<CircleCollider2D> ().enabled = true;
		playerCenter.GetComponent<CircleCollider2D> ().enabled = true;
		playerRight.GetComponent<CircleCollider2D> ().enabled = true;
		foreach (GameObject obj in tutorialList) {
			obj.SetActive(false);
		}
		showInfo = true;
		frenzy.SetActive(true);
		score.SetActive(true);
		numberOfBullets.SetActive(true);
		recharge.SetActive(true);
	}

    
}
