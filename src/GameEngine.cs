using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the level in play: the streak, the power-ups' timers, the guns leaving play and the restart.
/// </summary>
public class GameEngine : MonoBehaviour {

	public static GameEngine instance;

	public List<GameObject> levelList = new List<GameObject>();
	// 1-based: the level in play is levelList[currentLevel - 1].
	public int currentLevel = 1;
	public bool isSpecial;
	public GameObject mother_death_particle;
	public Sprite whitePlayer;
	public List<BallScript> guns = new List<BallScript>();
	public float powerUpTime = 5f;

	public int streak;

	List<int> startAmmo = new List<int>();
	float frozenSpeed;

	void Awake () {
		instance = this;
	}

	void Start () {
		// The mode chosen in the menu goes to the guns; frenzy guns are white.
		foreach (BallScript gun in guns) {
			startAmmo.Add(gun.ammo);
			gun.frenzy = MainMenuScript.instance.frenzy;
			if (gun.frenzy) {
				gun.GetComponent<SpriteRenderer>().sprite = whitePlayer;
			}
		}
	}

	LevelScript Level () {
		return levelList[currentLevel - 1].GetComponent<LevelScript>();
	}

	public void TripleShoot () {
		foreach (BallScript gun in guns) {
			if (gun.gameObject.activeSelf) {
				gun.Shoot();
			}
		}
	}

	// Each power-up lasts powerUpTime; taking it again while it is on starts its time over.
	public void ActivateExplosives () {
		foreach (BallScript gun in guns) {
			gun.ActivateExplosives();
		}
		CancelInvoke("DeactivateExplosives");
		Invoke("DeactivateExplosives", powerUpTime);
	}

	void DeactivateExplosives () {
		foreach (BallScript gun in guns) {
			gun.DeactivateExplosives();
		}
	}

	public void ActivateNinja () {
		foreach (BallScript gun in guns) {
			gun.ninja = true;
		}
		CancelInvoke("DeactivateNinja");
		Invoke("DeactivateNinja", powerUpTime);
	}

	void DeactivateNinja () {
		foreach (BallScript gun in guns) {
			gun.ninja = false;
		}
	}

	public void ActivateTriple () {
		foreach (BallScript gun in guns) {
			gun.triple = true;
		}
		CancelInvoke("DeactivateTriple");
		Invoke("DeactivateTriple", powerUpTime);
	}

	void DeactivateTriple () {
		foreach (BallScript gun in guns) {
			gun.triple = false;
		}
	}

	/// <summary>
	/// Stops the level in play; LaserScript keeps the lasers off while freeze is set.
	/// </summary>
	public void Freeze () {
		if (!MainMenuScript.instance.freeze) {
			frozenSpeed = Level().speed;
		}
		Level().speed = 0;
		MainMenuScript.instance.freeze = true;
		CancelInvoke("Unfreeze");
		Invoke("Unfreeze", powerUpTime);
	}

	void Unfreeze () {
		Level().speed = frozenSpeed;
		MainMenuScript.instance.freeze = false;
	}

	public void AddStreak () {
		streak++;
	}

	public void ResetStreak () {
		streak = 0;
	}

	/// <summary>
	/// Called as an empty gun leaves play; with none left the level starts over.
	/// </summary>
	public void RemoveGuns () {
		foreach (BallScript gun in guns) {
			if (gun.gameObject.activeSelf) {
				return;
			}
		}
		RestartLevel();
	}

	/// <summary>
	/// Turning the level off and on lets its pieces put themselves back; the targets that hits hid
	/// and the guns come back as they were at the start.
	/// </summary>
	public void RestartLevel () {
		GameObject level = levelList[currentLevel - 1];
		level.SetActive(false);
		ShowTargets(level.transform);
		level.SetActive(true);
		for (int i = 0; i < guns.Count; i++) {
			guns[i].gameObject.SetActive(true);
			guns[i].ammo = startAmmo[i];
			guns[i].ammoLabel.text = guns[i].ammo.ToString();
			guns[i].ResetPosition();
		}
		streak = 0;
	}

	void ShowTargets (Transform parent) {
		foreach (Transform child in parent) {
			TargetScript target = child.GetComponent<TargetScript>();
			if (target) {
				child.gameObject.SetActive(true);
				child.GetComponent<Collider2D>().enabled = true;
				child.GetComponent<SpriteRenderer>().enabled = true;
				if (target.path != null) {
					target.path.gameObject.SetActive(true);
				}
			}
			ShowTargets(child);
		}
	}
}
