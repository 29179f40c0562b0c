/*
 * Runs a coroutine while enabled that cycles the laser, its edge collider and two particle objects
 * on for timeOn and off for timeOff. Any of three mode flags on MainMenuScript.instance suppresses
 * the on phase.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LaserScript : MonoBehaviour
{
	public GameObject laser;
	public float timeOn;
	public float timeOff;
	public GameObject particle1;
	public GameObject particle2;
	public AudioClip sound;

	void Start()
	{
	
	}

	void Update()
	{
		// Hides the laser every frame while a flag is set, even partway through an on phase.
		if (MainMenuScript.instance.frenzy || MainMenuScript.instance.mayhem || MainMenuScript.instance.freeze)
		{
			laser.SetActive(false);
		}
	}

	void OnEnable()
	{
		StartCoroutine("CoLaser");
	}

	IEnumerator CoLaser()
	{
		while (true)
		{
			// While a flag is set, the on phase is skipped, so the loop only waits timeOff before
			// checking again.
			if (!MainMenuScript.instance.frenzy && !MainMenuScript.instance.mayhem && !MainMenuScript.instance.freeze)
			{
				transform.GetComponent<EdgeCollider2D>().enabled = true;
				laser.SetActive(true);
				particle1.SetActive(true);
				particle2.SetActive(true);

				yield return new WaitForSeconds(timeOn);
			}
			transform.GetComponent<EdgeCollider2D>().enabled = false;
			laser.SetActive(false);
			particle1.SetActive(false);
			particle2.SetActive(false);

			yield return new WaitForSeconds(timeOff);
		}
	}

	void OnDisable()
	{
		StopCoroutine("CoLaser");

		// Stopping the cycle leaves the colliders, laser and particles switched on.
		transform.GetComponent<EdgeCollider2D>().enabled = true;
		transform.GetComponent<BoxCollider2D>().enabled = true;
		laser.SetActive(true);
		particle1.SetActive(true);
		particle2.SetActive(true);
	}
}
