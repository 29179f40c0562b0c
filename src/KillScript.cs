/*
 * A trigger zone that restarts the level through the assigned engine when an object without an
 * allowed tag enters it.
 */
using UnityEngine;

public class KillScript : MonoBehaviour
{
	public GameEngine engine;

	void Start()
	{
	
	}

	void Update()
	{
	
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		// Any tag not on this list, including the default untagged one, restarts the level.
		if (coll.tag != "Player" && coll.tag != "Obstacle" && coll.tag != "CheckSpikes" && coll.tag != "Intersection" && coll.tag != "Freeze" && coll.tag != "Explosive" && coll.tag != "Bullet" && coll.tag != "Triple" && coll.tag != "Ninja" && coll.tag != "Gift" && coll.tag != "Tutorial" && coll.tag != "Sticky")
		{
			engine.RestartLevel();
		}
		// These four tags switch off the entering object instead of restarting.
		if (coll.tag == "Explosive" || coll.tag == "Bullet" || coll.tag == "Triple" || coll.tag == "Ninja")
		{
			coll.gameObject.SetActive(false);
		}
	}
}
