/*
 * Tracks a spike's health, showing worn sprites as the health drops and hiding the spike once it
 * is destroyed; disabling the spike restores it for reuse.
 */
using UnityEngine;

public class SpikeScript : MonoBehaviour {

	public Sprite initialSprite;
	public Sprite brokenSpike1;
	public Sprite brokenSpike2;
	int health =3;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void RemoveHealth(int i)
	{
		health-=i;
		if (health == 2 ) {
			transform.GetComponent<SpriteRenderer> ().sprite = brokenSpike1;
		} 
		else if(health == 1)
		{
			transform.GetComponent<SpriteRenderer>().sprite=brokenSpike2;
		}
		else{
			// Reached for any other value, including 3 after a hit of zero; deactivating fires
			// OnDisable, which resets health to 3.
			gameObject.SetActive(false);
		}
	}

	void OnDisable()
	{
		ResetSpikes ();
	}

	public void ResetSpikes()
	{
		transform.GetComponent<SpriteRenderer>().sprite=initialSprite;
		health=3;
	}
}
