/*
 * Moves this object back and forth between two points while a target object stays active. OnEnable
 * places it on pointA, activates the target, gives the target a reference to this object and
 * starts the Teleport coroutine. Each loop pass swaps the position and replays both particle
 * effects, then waits duration seconds; once the target goes inactive, the loop ends and the
 * particles are hidden.
 */
using UnityEngine;
using System.Collections;

public class TeleportScript : MonoBehaviour
{   
    public GameObject target;
    public Transform pointA;
    public Transform pointB;
    public float duration;

    public GameObject particleA;
    public GameObject particleB;

    private bool onPointA;

	// Use this for initialization
	void Start () {
	
	}

    void Awake() {
    }

	// Update is called once per frame
	void Update () {
	
	}


    void OnEnable() {

        // Stopping by name first keeps just one Teleport loop running if this component is enabled
        // again.
        StopCoroutine("Teleport");

        particleA.transform.position = pointA.position;
        particleB.transform.position = pointB.position;

        transform.position = pointA.position;
        onPointA = true;

        target.SetActive(true);

        target.GetComponent<TargetScript>().teleportScript = gameObject;

        StartCoroutine ("Teleport");

    }

    IEnumerator Teleport() {

        // The first pass runs at once, so right after OnEnable puts the object on pointA it jumps
        // to pointB.
        while (target.activeSelf) {

            if (particleA != null && particleB != null)
            {
                particleA.SetActive(true);
                particleA.GetComponent<ParticleSystem>().Play();

                particleB.SetActive(true);
                particleB.GetComponent<ParticleSystem>().Play();
            }

            if (onPointA)
            {
                transform.position = pointB.position;
                onPointA = false;
            }
            else {
                transform.position = pointA.position;
                onPointA = true;
            }
            yield return new WaitForSeconds(duration);
        }

        particleA.SetActive(false);
        particleB.SetActive(false);

       
    }

    void OnDisable() {
    }


   
}
