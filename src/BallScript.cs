/*
 * Controls one launchable ball: it rests at a start spot, flies straight up when fired by mouse
 * click or key, and settles what it hit through Unity's trigger and collision callbacks. Shoot
 * spends ammo and sets an upward velocity. The hit handlers score targets through GameEngine,
 * damage or remove obstacles, collect pickups, and then call ResetPosition, which puts the ball
 * back and may disable it when ammo runs out. The flags explosives, ninja, triple, frenzy and
 * isSticky switch between firing modes. isShooting blocks a second shot until ResetPosition clears
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallScript : MonoBehaviour {
	public string color;
	public GameObject gameEngine;
	int score = 0;
	public GameObject level;
	public GameObject plusThree;
	public float speed;
	public GameObject rightParticle;
	public GameObject wrongParticle;
	Vector3 initialPosition;
	public AudioClip rightHole;
	public AudioClip rightHoleXmas;
	public AudioClip wrongHole;
	public AudioClip shootSound;
	public AudioClip stickyBeepSound;
	public AudioClip stickyPickupSound;
	public AudioClip explosiveSound;

	public GameObject mainTheme;
	public GameObject world1Theme;

	public UILabel ammoLabel;
	public Sprite unBrokenSpike;
	public Sprite brokenSpike1;
	public Sprite brokenSpike2;

	public bool frenzy;
	public bool triple;
	public GameObject holder;

	/// <summary>
	/// Start copies this into speed, but Shoot takes its velocity from maxSpeed, not from speed.
	/// </summary>
	float minSpeed = 0.3f;
	/// <summary>
	/// Shoot multiplies this by 20, so the default 0.7 launches the ball at 14 units per second
	/// upward.
	/// </summary>
	public float maxSpeed = 0.7f;
	public bool canSpeed = true;
	public bool canChange = true;

	bool waiting;
	bool explosives;
	/// <summary>
	/// Radius of the overlap check in OnCollisionEnter2D and the explosive trigger branch: 0.3
	/// normally and 1.25 while explosives is on, so a wider area is affected.
	/// </summary>
	float shotRadius = 0.3f;

	public GameObject explodeParticle;
	public GameObject ammoParticle;
	public GameObject ammoParticle2;

	public int ammo = 30;

	public AudioClip extraBulletSound;

	public bool ninja;

	public bool isShooting;
	public bool isSticky;
	/// <summary>
	/// StickyBomb reads indices 0 to 4, so this list needs at least five sprites.
	/// </summary>
	public List<Sprite> stickyPhases = new List<Sprite>();

	public Sprite initialSprite;

	public GameObject stickyStartParticle;
	public GameObject stickyAcquiredParticle;

	/// <summary>
	/// Resting parent, captured in Start. Sticky mode moves the ball under another object, and
	/// ResetPosition and StickyBomb put it back here.
	/// </summary>
	Transform parent;

	/// <summary>
	/// Set at the end of StickyBomb. ResetPosition then clears it together with isSticky.
	/// </summary>
	bool stickyDone;

	/// <summary>
	/// Set true on the first collision in sticky mode, so later collisions cannot start a second
	/// StickyBomb. ResetPosition clears it.
	/// </summary>
	bool isStuck;

	bool canDie = true;
	
	/// <summary>
	/// Makes key firing edge-triggered: a press fires and sets this false, and only releasing the
	/// key allows another shot, so holding a key fires once.
	/// </summary>
	bool canShoot = true;

	public GameObject lowAmmo;
	public AudioClip lowAmmoSound;

	/// <summary>
	/// Pools of prebuilt death effects, filled from scene children in Start. A kill activates the
	/// first inactive entry; if every entry is active, no effect plays.
	/// </summary>
	List<GameObject> deadParticles = new List<GameObject>();
	List<GameObject> deadParticlesV2 = new List<GameObject>();

	public List<AudioClip> targetDeathList = new List<AudioClip>();


	void Start () {
		// Both named scene objects must exist, otherwise GameObject.Find returns null and Start
		// throws here.
		foreach(Transform child in GameObject.Find("DeadPartiles").transform) {
			deadParticles.Add(child.gameObject);
		}

		foreach(Transform child in GameObject.Find("DeadParticlesV2").transform) {
			deadParticlesV2.Add(child.gameObject);
		}

		parent = transform.parent;
		initialSprite = gameObject.GetComponent<SpriteRenderer>().sprite;
		ammoLabel.text = ammo.ToString();


		// Stored in local space, so ResetPosition returns the ball to the same offset under its
		// restored parent.
		initialPosition = transform.localPosition;
		
		// Clears the saved checkpoint flag each time a ball starts.
		PlayerPrefs.SetInt("hasCheckpoint", 0);
		speed = minSpeed;

		// The wrong-hit effect and each of its direct children are moved to the "Game" sorting
		// layer.
		wrongParticle.GetComponent<Renderer>().sortingLayerName = "Game";

		foreach(Transform child in wrongParticle.transform) {
			child.GetComponent<Renderer>().sortingLayerName = "Game";
		}


	}

	/// <summary>
	/// OnEnable runs before Start and again on every re-enable. Whatever sprite is showing at that
	/// moment becomes the one ResetSprite and StickyBomb later restore.
	/// </summary>
	void OnEnable() {
		initialSprite = gameObject.GetComponent<SpriteRenderer>().sprite;
	}
	/// <summary>
	/// Only an amount of exactly 5 shows the "Plus5" child. Other amounts, such as the 3 granted by
	/// pickups, hide it.
	/// </summary>
	public void AddAmmo(int i) {
		ammoParticle.SetActive(true);
		if (i == 5) {
			ammoParticle.transform.FindChild("Plus5").gameObject.SetActive(true);
		} else {
			ammoParticle.transform.FindChild("Plus5").gameObject.SetActive(false);
		}
		ammoParticle.GetComponent<ParticleSystem>().Play();
		ammo += i;
		ammoLabel.text = ammo.ToString();
	}
	/// <summary>
	/// Clicking needs a collider on this object. In triple mode the shot is handed to
	/// GameEngine.TripleShoot and this ball does not call Shoot itself.
	/// </summary>
	void OnMouseDown () {
		if (triple) {
			gameEngine.GetComponent<GameEngine>().TripleShoot();
		} else {
			Shoot();
		}
	}

	public void ActivateExplosives() {
		shotRadius = 1.25f;
		explosives = true;
	}

	public void DeactivateExplosives() {
		shotRadius = 0.3f;
		explosives = false;
	}

	/// <summary>
	/// isShooting is set before the ammo check, so with no ammo and frenzy off this call fires
	/// nothing. Ammo is only deducted when the menu's frenzy is off: on level 1 only while the
	/// tutorial is showing info, and on any other level on every shot. This ball's own frenzy flag
	/// lets it fire at 0 ammo.
	/// </summary>
	public void Shoot () {
		if (!isShooting) {
			isShooting = true;
			if (ammo > 0 || frenzy) {
				if (MainMenuScript.instance.frenzy == false) {
					if (GameEngine.instance.currentLevel == 1 && Tutorial.instance.showInfo == true) {
						ammo--;
						ammoLabel.text = ammo.ToString();
					} else if (GameEngine.instance.currentLevel != 1) {
						ammo--;
						ammoLabel.text = ammo.ToString();
						// The warning fires only on the shot that lands exactly on 3. For example,
						// 4 becomes 3 and warns, while 3 becomes 2 and does not.
						if (ammo == 3) {
							lowAmmo.SetActive(true);
							lowAmmo.transform.FindChild("Sprite").GetComponent<Animator>().Play("Animation");
							// Started by name. The coroutine hides the warning after 3 seconds.
							StartCoroutine("turnOffLowAmmo");
							if (PlayerPrefs.GetInt("SoundOff") == 0) {
								NGUITools.PlaySound(lowAmmoSound);
							}
						}
					}
				}
				GetComponent<Rigidbody2D>().velocity = Vector2.up * maxSpeed * 20;
				// While flying, the collider shrinks to a centred 0.33 radius. ResetPosition
				// restores the larger resting collider of radius 1.27, offset down by 0.91.
				transform.GetComponent<CircleCollider2D>().radius = 0.33f;
				transform.GetComponent<CircleCollider2D>().offset = new Vector2(0,0);
				if (PlayerPrefs.GetInt("SoundOff") == 0) {
					NGUITools.PlaySound(shootSound);
				}

			}
		}

	}


	IEnumerator turnOffLowAmmo() {
		yield return new WaitForSeconds(3f);
		lowAmmo.SetActive(false);
		yield return null;
	}
	void DeathSound() {
		// The integer Random.Range excludes its upper bound, so this picks an index from 0 to
		// Count minus 1. An empty list gives 0, so at least one clip is needed whenever sound is
		// on.
		int i = Random.Range(0, targetDeathList.Count);
		if (PlayerPrefs.GetInt("SoundOff") == 0) {
			NGUITools.PlaySound(targetDeathList[i]);
		}
		
	}
	void Update () {
		// A ball that reaches world height 6 without hitting anything is treated as a miss and
		// returned. No streak reset happens on this path.
		if (transform.position.y >= 6) {
			ResetPosition();
		}


		if (ninja) {
			// Ninja mode spins the ball 4 degrees per frame around its Y axis. Otherwise any
			// rotation whose quaternion y component is non-zero is cleared.
			transform.Rotate(0, 4, 0);
		} else {
			if (transform.rotation.y != 0) {
				transform.rotation = Quaternion.Euler(0, 0, 0);
			}
		}





		
		// The object's name picks its key: Left uses button "a", Center uses "s" and Right uses
		// "d", all read from the Input Manager.
		if (transform.name == "Left") {
			if (Input.GetButtonDown("a")) {
				if (canShoot == true) {
					canShoot = false;
					Shoot();
				}
				
			}
			if (Input.GetButtonUp("a")) {
				canShoot = true;
			}
		}

		if (transform.name == "Center") {
			if (Input.GetButtonDown("s")) {
				if (canShoot == true) {
					canShoot = false;
					Shoot();
				}
			}
			if (Input.GetButtonUp("s")) {
				canShoot = true;
			}
		}
		if (transform.name == "Right") {
			if (Input.GetButtonDown("d")) {
				if (canShoot == true) {
					canShoot = false;
					Shoot();
				}
			}
			if (Input.GetButtonUp("d")) {
				canShoot = true;
			}
		}
	}

	/// <summary>
	/// The order matters. The ball goes back under its resting parent first, so that the local
	/// position and rotation set below are relative to that parent. Child 0 is hidden while the
	/// ball is moved and shown again at the end, so it always ends active.
	/// </summary>
	public void ResetPosition() {
		transform.parent = parent;

		if (stickyDone) {
			stickyDone = false;
			isSticky = false;

		}
		transform.GetChild(0).gameObject.SetActive(false);
		GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		transform.localPosition = initialPosition;
		transform.GetComponent<CircleCollider2D>().radius = 1.27f;
		transform.GetComponent<CircleCollider2D>().offset = new Vector2(0,-0.91f);
		
		// The ball is disabled only when ammo is at or below 0, frenzy is off and no sticky charge
		// is held. In that case GameEngine.RemoveGuns is told. The remaining lines still run on
		// the inactive object.
		if (ammo <= 0 && frenzy == false && isSticky == false) {
			gameObject.SetActive(false);
			gameEngine.GetComponent<GameEngine>().RemoveGuns();
		}
		// A ninja ball keeps its spin across resets.
		if (!ninja) {
			transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		transform.GetChild(0).gameObject.SetActive(true);
		isShooting = false;
		isStuck = false;
		canDie = true;
	}

	/// <summary>
	/// Only the sprite and flag change here. The sticky behaviour itself starts in
	/// OnCollisionEnter2D.
	/// </summary>
	void ActivateSticky() {
		isSticky = true;
		gameObject.GetComponent<SpriteRenderer>().sprite = stickyPhases[0];
	}

	public void ChooseGift () {
		// Random.Range(0,5) returns 0 to 4, giving five equally likely gifts. Only 4 is handled
		// here, granting 3 ammo; the others call GameEngine.
		int i = Random.Range(0,5);
		if (i == 0) {
			gameEngine.GetComponent<GameEngine>().ActivateExplosives();
		} else if (i == 1) {
			gameEngine.GetComponent<GameEngine>().ActivateNinja();
		} else if (i == 2) {
			gameEngine.GetComponent<GameEngine>().ActivateTriple();
		} else if (i == 3) {
			gameEngine.GetComponent<GameEngine>().Freeze();
		} else if (i == 4) {
			if (PlayerPrefs.GetInt("SoundOff") != 1) {
				NGUITools.PlaySound(extraBulletSound);
			}
			ammoParticle2.transform.position = transform.position;
			ammoParticle2.SetActive(true);
			ammoParticle2.GetComponent<ParticleSystem>().Play();
			AddAmmo(3);
		}
	}

	/// <summary>
	/// A sticky ball ignores every trigger. With explosives off, each tag below is handled and then
	/// the ball is reset. A ninja ball is not reset after a target hit, so it can pass through
	/// several targets in one flight.
	/// </summary>
	void OnTriggerEnter2D (Collider2D coll) {
		if (!isSticky) {
		if (explosives == false) {
			if (coll.transform.tag == "Target") {
				if (coll.GetComponent<TargetScript>().isShielded == false) {
					// A smoke-bomb target adds a second streak, so one hit counts twice.
					gameEngine.GetComponent<GameEngine>().AddStreak();
					if (coll.GetComponent<TargetScript>().smokeBomb) {
						gameEngine.GetComponent<GameEngine>().AddStreak();
					}
					if (PlayerPrefs.GetInt("SoundOff") == 0) {
						if (gameEngine.GetComponent<GameEngine>().isSpecial) {
							NGUITools.PlaySound(rightHoleXmas, 0.5f);
							DeathSound();
						} else {
							NGUITools.PlaySound(rightHole, 0.5f);
							DeathSound();
						}
					}
					rightParticle.transform.position = transform.position;
					rightParticle.SetActive(true);
					rightParticle.GetComponent<ParticleSystem>().Play();
					canSpeed = false;

					int j = Random.Range(0,2);
					if (j == 0) {
						foreach (GameObject g in deadParticlesV2) {
							if (!g.activeSelf) {
								g.transform.position = coll.transform.position;
								g.SetActive(true);
								break;
							}
						}
					} else  {
						foreach (GameObject g in deadParticles) {
							if (!g.activeSelf) {
								g.transform.position = coll.transform.position;
								g.SetActive(true);
								break;
							}
						}
					}


					// The target is sent back to its start position and waypoint before it is
					// hidden. Mother targets stay active with their collider disabled after
					// DeactivateMother, while other targets are deactivated.
					coll.transform.localPosition = coll.GetComponent<TargetScript>().initialPosition;
					coll.GetComponent<TargetScript>().ResetWaypoint();
					if (coll.gameObject.GetComponent<TargetScript>().isMother) {
						if (PlayerPrefs.GetInt("SoundOff") == 0) {
							NGUITools.PlaySound(explosiveSound);
						}
						GameEngine.instance.mother_death_particle.transform.position = coll.gameObject.transform.position;
						GameEngine.instance.mother_death_particle.SetActive(true);
						coll.gameObject.GetComponent<TargetScript>().DeactivateMother();
						coll.enabled = false;
					} else {
						coll.gameObject.SetActive(false);
					}
					if (coll.GetComponent<TargetScript>().path != null) {
						coll.GetComponent<TargetScript>().path.gameObject.SetActive(false);
					} 

					if (!ninja) {
						transform.GetChild(0).gameObject.SetActive(false);
						GetComponent<Rigidbody2D>().velocity = Vector3.zero;
						ResetPosition();
					}
				} else {
					// A shielded target still adds to the streak but only loses its shield; it is
					// not removed.
					gameEngine.GetComponent<GameEngine>().AddStreak();
					if (PlayerPrefs.GetInt("SoundOff") == 0) {
						if (gameEngine.GetComponent<GameEngine>().isSpecial) {
							NGUITools.PlaySound(rightHoleXmas, 0.5f);
							DeathSound();
						} else {
							NGUITools.PlaySound(rightHole, 0.5f);
							DeathSound();
						}
					}

					rightParticle.transform.position = transform.position;
					rightParticle.SetActive(true);
					rightParticle.GetComponent<ParticleSystem>().Play();
					canSpeed = false;
					if (!ninja) {
						transform.GetChild(0).gameObject.SetActive(false);
						GetComponent<Rigidbody2D>().velocity = Vector3.zero;
						ResetPosition();
					}
					coll.GetComponent<TargetScript>().Unshield();

				}
			} else if (coll.transform.tag == "Obstacle" && !ninja) {
				gameEngine.GetComponent<GameEngine>().ResetStreak();
				if (coll.transform.name == "Spikes_3") {
					// A SpikeScript is added on the first hit and given the spike sprites. A
					// trigger hit then removes 1 health, while collision and sticky blasts remove
					// 3.
					if (coll.gameObject.GetComponent<SpikeScript>() == null) {
						SpikeScript spike = coll.gameObject.AddComponent<SpikeScript>();
						spike.brokenSpike1 = brokenSpike1;
						spike.brokenSpike2 = brokenSpike2;
						spike.initialSprite = unBrokenSpike;
					}
					coll.GetComponent<SpikeScript>().RemoveHealth(1);
				}
				transform.GetChild(0).gameObject.SetActive(false);
				GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				wrongParticle.transform.position = transform.position;
				wrongParticle.SetActive(true);
				wrongParticle.GetComponent<ParticleSystem>().Play();
				if (PlayerPrefs.GetInt("SoundOff") == 0) {
					NGUITools.PlaySound(wrongHole);
				}
				ResetPosition();

			} else if (coll.tag == "Freeze") {
				transform.GetChild(0).gameObject.SetActive(false);
				GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				gameEngine.GetComponent<GameEngine>().Freeze();
				coll.gameObject.SetActive(false);
				ResetPosition();
			} else if (coll.tag == "Explosive") {
				transform.GetChild(0).gameObject.SetActive(false);
				GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				gameEngine.GetComponent<GameEngine>().ActivateExplosives();
				coll.gameObject.SetActive(false);
				ResetPosition();
			} else if (coll.tag == "SpaceShip") {
				rightParticle.transform.position = transform.position;
				rightParticle.SetActive(true);
				rightParticle.GetComponent<ParticleSystem>().Play();
				transform.GetChild(0).gameObject.SetActive(false);
				GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				coll.gameObject.SetActive(false);
				if (PlayerPrefs.GetInt("SoundOff") != 1) {
					NGUITools.PlaySound(extraBulletSound);
				}
				ammoParticle2.transform.position = transform.position;
				ammoParticle2.SetActive(true);
				ammoParticle2.GetComponent<ParticleSystem>().Play();
				AddAmmo(3);
				ResetPosition();
			} else if (coll.tag == "Bullet") {
				if (PlayerPrefs.GetInt("SoundOff") != 1) {
					NGUITools.PlaySound(extraBulletSound);
				}
				ammoParticle2.transform.position = transform.position;
				ammoParticle2.SetActive(true);
				ammoParticle2.GetComponent<ParticleSystem>().Play();
				transform.GetChild(0).gameObject.SetActive(false);
				GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				coll.gameObject.SetActive(false);
				AddAmmo(3);
				ResetPosition();
			
			} else if (coll.tag == "Ninja") {
				transform.GetChild(0).gameObject.SetActive(false);
				GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				gameEngine.GetComponent<GameEngine>().ActivateNinja();
				coll.gameObject.SetActive(false);
				ResetPosition();
			} else if (coll.tag == "Sticky") {
				// The pickup is taken only while ammo is above 0. Otherwise the ball flies on
				// through it.
				if (ammo > 0) {
					if (PlayerPrefs.GetInt("SoundOff") == 0) {
						NGUITools.PlaySound(stickyPickupSound);
					}
					transform.GetChild(0).gameObject.SetActive(false);
					GetComponent<Rigidbody2D>().velocity = Vector3.zero;
					coll.gameObject.SetActive(false);
					stickyStartParticle.transform.position = coll.gameObject.transform.position;
					stickyStartParticle.SetActive(true);
					stickyAcquiredParticle.SetActive(true);
					ResetPosition();
					ActivateSticky();
					ResetPosition();
				}
				
			} else if (coll.tag == "Triple") {
				transform.GetChild(0).gameObject.SetActive(false);
				GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				gameEngine.GetComponent<GameEngine>().ActivateTriple();
				coll.gameObject.SetActive(false);
				ResetPosition();
			} else if (coll.tag == "Gift") {
				transform.GetChild(0).gameObject.SetActive(false);
				GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				coll.gameObject.SetActive(false);
				ChooseGift();
				ResetPosition();
			}
		} else if (ninja == false && explosives) {
			if (coll.tag == "Target" || coll.tag == "Obstacle") {
				bool hitSomething = false;
				// Every collider within shotRadius (1.25 here) is affected, not only the one that
				// was touched.
				Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, shotRadius);
				if (PlayerPrefs.GetInt("SoundOff") == 0) {
					NGUITools.PlaySound(explosiveSound);
				}
				explodeParticle.transform.position = transform.position;
				explodeParticle.SetActive(true);
				explodeParticle.GetComponent<ParticleSystem>().Play();
				for (int i = 0; i < hits.Length; i++) {
					if (hits[i].transform.tag == "Target") {
						// Unlike a normal hit, shields are stripped and the target is removed in
						// the same blast.
						if (hits[i].GetComponent<TargetScript>().isShielded == true) {
							hits[i].GetComponent<TargetScript>().Unshield();
						}
						gameEngine.GetComponent<GameEngine>().AddStreak();
						if (hits[i].GetComponent<TargetScript>().smokeBomb) {
							gameEngine.GetComponent<GameEngine>().AddStreak();
						}
						hitSomething = true;
						
						Debug.Log("Hit");

						canSpeed = false;
						if (hits[i].gameObject.GetComponent<TargetScript>().isMother) {
							if (PlayerPrefs.GetInt("SoundOff") == 0) {
								NGUITools.PlaySound(explosiveSound);
							}
							GameEngine.instance.mother_death_particle.transform.position = hits[i].gameObject.transform.position;
							GameEngine.instance.mother_death_particle.SetActive(true);
							hits[i].gameObject.GetComponent<TargetScript>().DeactivateMother();
							hits[i].GetComponent<Collider2D>().enabled = false;
						} else {
							hits[i].transform.localPosition = hits[i].GetComponent<TargetScript>().initialPosition;
							hits[i].GetComponent<TargetScript>().ResetWaypoint();
							hits[i].gameObject.SetActive(false);
						}

						if (hits[i].GetComponent<TargetScript>().path != null) {
							hits[i].GetComponent<TargetScript>().path.gameObject.SetActive(false);

						}

					}
					// Spikes inside the blast are deactivated outright rather than damaged.
					if (hits[i].transform.name == "Spikes_3") {
						hits[i].gameObject.SetActive(false);
					} else if (hits[i].transform.tag == "Obstacle") {
						hits[i].gameObject.SetActive(false);
					} 
				}

				if (hitSomething) {
					if (PlayerPrefs.GetInt("SoundOff") == 0) {
						if (gameEngine.GetComponent<GameEngine>().isSpecial) {
							NGUITools.PlaySound(rightHoleXmas, 0.5f);
							DeathSound();
						} else {
							NGUITools.PlaySound(rightHole, 0.5f);
							DeathSound();
						}
					}
					rightParticle.transform.position = transform.position;
					rightParticle.SetActive(true);
					rightParticle.GetComponent<ParticleSystem>().Play();
					
				}

				transform.GetChild(0).gameObject.SetActive(false);
				GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				ResetPosition();

			} else if (coll.tag == "Bullet") {
				if (PlayerPrefs.GetInt("SoundOff") != 1) {
					NGUITools.PlaySound(extraBulletSound);
				}
				ammoParticle2.transform.position = transform.position;
				ammoParticle2.SetActive(true);
				ammoParticle2.GetComponent<ParticleSystem>().Play();
				transform.GetChild(0).gameObject.SetActive(false);
				GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				coll.gameObject.SetActive(false);
				AddAmmo(3);
				ResetPosition();
			}
		} 
	}
	}
	/// <summary>
	/// Non-trigger contacts always end a non-sticky flight with ResetPosition, including contacts
	/// with borders. Scoring is decided by an overlap check around the ball, not by the collider
	/// that was touched.
	/// </summary>
	void OnCollisionEnter2D (Collision2D coll) {
		if (isSticky == false) {


			// Child 0 stays visible when the ball touches a "Border"; it is hidden for any other
			// contact.
			if (coll.transform.tag != "Border") {
				transform.GetChild(0).gameObject.SetActive(false);
			}

			bool hitSomething = false;
			// With the default radius of 0.3 only colliders touching a small circle count. With
			// explosives on, the radius of 1.25 can catch several targets at once.
			Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, shotRadius);
			for (int i = 0; i < hits.Length; i++) {
				if (hits[i].transform.tag == "Target") {
					if (hits[i].GetComponent<TargetScript>().isShielded == false) {
						gameEngine.GetComponent<GameEngine>().AddStreak();
						if (hits[i].GetComponent<TargetScript>().smokeBomb) {
							gameEngine.GetComponent<GameEngine>().AddStreak();
						}
						transform.GetChild(0).gameObject.SetActive(false);
						hitSomething = true;
						
						Debug.Log("Hit");

						canSpeed = false;
						int j = Random.Range(0,2);
						if (j == 0) {
							foreach (GameObject g in deadParticlesV2) {
								if (!g.activeSelf) {
									g.transform.position = hits[i].transform.position;
									g.SetActive(true);
									break;
								}
							}
						} else  {
							foreach (GameObject g in deadParticles) {
								if (!g.activeSelf) {
									g.transform.position = hits[i].transform.position;
									g.SetActive(true);
									break;
								}
							}
						}
						hits[i].transform.localPosition = hits[i].GetComponent<TargetScript>().initialPosition;
						hits[i].GetComponent<TargetScript>().ResetWaypoint();
						if (hits[i].gameObject.GetComponent<TargetScript>().isMother) {
							if (PlayerPrefs.GetInt("SoundOff") == 0) {
								NGUITools.PlaySound(explosiveSound);
							}
							GameEngine.instance.mother_death_particle.transform.position = hits[i].gameObject.transform.position;
							GameEngine.instance.mother_death_particle.SetActive(true);
							hits[i].gameObject.GetComponent<TargetScript>().DeactivateMother();
							hits[i].GetComponent<Collider2D>().enabled = false;
						} else {
							hits[i].gameObject.SetActive(false);
						}
						if (hits[i].GetComponent<TargetScript>().path != null) {
							hits[i].GetComponent<TargetScript>().path.gameObject.SetActive(false);
						}

					} else {
						// A shielded target counts for the streak and marks the shot as a hit, but
						// is only unshielded.
						gameEngine.GetComponent<GameEngine>().AddStreak();
						hitSomething = true;
						canSpeed = false;
						hits[i].GetComponent<TargetScript>().Unshield();
					}
				}
				if (hits[i].transform.name == "Spikes_3") {
					if (hits[i].gameObject.GetComponent<SpikeScript>() == null) {
						SpikeScript spike = hits[i].gameObject.AddComponent<SpikeScript>();
						spike.brokenSpike1 = brokenSpike1;
						spike.brokenSpike2 = brokenSpike2;
						spike.initialSprite = unBrokenSpike;
					}
					if (hits[i].GetComponent<SpikeScript>()) {
						hits[i].GetComponent<SpikeScript>().RemoveHealth(3);
					}

				} else if (hits[i].transform.tag == "Obstacle" && explosives) {
					hits[i].gameObject.SetActive(false);
				} 
			}
			// Only a non-explosive miss resets the streak and plays the wrong-hit feedback. An
			// explosive miss still shows the explosion and leaves the streak unchanged.
			if (explosives == false) {
				if (hitSomething) {
					if (PlayerPrefs.GetInt("SoundOff") == 0) {
						if (gameEngine.GetComponent<GameEngine>().isSpecial) {
							NGUITools.PlaySound(rightHoleXmas, 0.5f);
							DeathSound();
						} else {
							NGUITools.PlaySound(rightHole, 0.5f);
							DeathSound();
						}
					}
					rightParticle.transform.position = transform.position;
					rightParticle.SetActive(true);
					rightParticle.GetComponent<ParticleSystem>().Play();
				} else {
					gameEngine.GetComponent<GameEngine>().ResetStreak();
					if (PlayerPrefs.GetInt("SoundOff") == 0) {
						NGUITools.PlaySound(wrongHole);
					}
					wrongParticle.transform.position = transform.position;
					wrongParticle.SetActive(true);
					wrongParticle.GetComponent<ParticleSystem>().Play();
				}
			} else {
				explodeParticle.transform.position = transform.position;
				explodeParticle.SetActive(true);
				explodeParticle.GetComponent<ParticleSystem>().Play();
				if (hitSomething) {
					if (PlayerPrefs.GetInt("SoundOff") == 0) {
						if (gameEngine.GetComponent<GameEngine>().isSpecial) {
							NGUITools.PlaySound(rightHoleXmas, 0.5f);
							DeathSound();
						} else {
							NGUITools.PlaySound(rightHole, 0.5f);
							DeathSound();
						}
					}
					rightParticle.transform.position = transform.position;
					rightParticle.SetActive(true);
					rightParticle.GetComponent<ParticleSystem>().Play();
				}
			}
			ResetPosition();
		} else if (!isStuck) {
			isStuck = true;
			GetComponent<Rigidbody2D>().velocity = Vector3.zero;
			transform.parent = coll.transform.parent;
			StartCoroutine("StickyBomb");
		}
	}

	/// <summary>
	/// Beeps five times 0.2 seconds apart while stepping through stickyPhases 1 to 4, for about 1
	/// second in total. It then detonates over a fixed radius of 2.5, independent of shotRadius.
	/// </summary>
	IEnumerator StickyBomb() {
		if (PlayerPrefs.GetInt("SoundOff") == 0) {
			NGUITools.PlaySound(stickyBeepSound);
		}
		yield return new WaitForSeconds(0.2f);
		if (PlayerPrefs.GetInt("SoundOff") == 0) {
			NGUITools.PlaySound(stickyBeepSound);
		}
		gameObject.GetComponent<SpriteRenderer>().sprite = stickyPhases[1];
		yield return new WaitForSeconds(0.2f);

		if (PlayerPrefs.GetInt("SoundOff") == 0) {
			NGUITools.PlaySound(stickyBeepSound);
		}
		gameObject.GetComponent<SpriteRenderer>().sprite = stickyPhases[2];
		yield return new WaitForSeconds(0.2f);

		if (PlayerPrefs.GetInt("SoundOff") == 0) {
			NGUITools.PlaySound(stickyBeepSound);
		}
		gameObject.GetComponent<SpriteRenderer>().sprite = stickyPhases[3];
		yield return new WaitForSeconds(0.2f);

		if (PlayerPrefs.GetInt("SoundOff") == 0) {
			NGUITools.PlaySound(stickyBeepSound);
		}
		gameObject.GetComponent<SpriteRenderer>().sprite = stickyPhases[4];
		yield return new WaitForSeconds(0.2f);


		// Restoring the parent keeps the world position, so the blast is centred where the ball
		// stuck.
		transform.parent = parent;
		bool hitSomething = false;
		Collider2D[] hitList = Physics2D.OverlapCircleAll(transform.position, 2.5f);
		for (int i = 0; i < hitList.Length; i++) {
			
			if (hitList[i].transform.tag == "Target") {
				// Every target in range is killed; a shield is stripped first and does not protect
				// the target.
				if (hitList[i].GetComponent<TargetScript>().isShielded == true) {
					hitList[i].GetComponent<TargetScript>().Unshield();
				}
				gameEngine.GetComponent<GameEngine>().AddStreak();
				if (hitList[i].GetComponent<TargetScript>().smokeBomb) {
					gameEngine.GetComponent<GameEngine>().AddStreak();
				}
				transform.GetChild(0).gameObject.SetActive(false);
				hitSomething = true;
				
				Debug.Log("Hit");

				canSpeed = false;
				hitList[i].transform.localPosition = hitList[i].GetComponent<TargetScript>().initialPosition;
				hitList[i].GetComponent<TargetScript>().ResetWaypoint();

				if (hitList[i].gameObject.GetComponent<TargetScript>().isMother) {
					if (PlayerPrefs.GetInt("SoundOff") == 0) {
						NGUITools.PlaySound(explosiveSound);
					}
					GameEngine.instance.mother_death_particle.transform.position = hitList[i].gameObject.transform.position;
					GameEngine.instance.mother_death_particle.SetActive(true);
					hitList[i].gameObject.GetComponent<TargetScript>().DeactivateMother();
					hitList[i].GetComponent<Collider2D>().enabled = false;
				} else {
					hitList[i].gameObject.SetActive(false);
				}
				if (hitList[i].GetComponent<TargetScript>().path != null) {
					hitList[i].GetComponent<TargetScript>().path.gameObject.SetActive(false);
				}
			}
			// Spikes in range lose 3 health. Other obstacles are removed only if explosives is
			// also on.
			if (hitList[i].transform.name == "Spikes_3") {
				if (hitList[i].gameObject.GetComponent<SpikeScript>() == null) {
					SpikeScript spikes = hitList[i].gameObject.AddComponent<SpikeScript>();
					spikes.brokenSpike1 = brokenSpike1;
					spikes.brokenSpike2 = brokenSpike2;
					spikes.initialSprite = unBrokenSpike;
				}
				if (hitList[i].GetComponent<SpikeScript>()) {
					hitList[i].GetComponent<SpikeScript>().RemoveHealth(3);
				}

			} else if (hitList[i].transform.tag == "Obstacle" && explosives) {
				hitList[i].gameObject.SetActive(false);
			}
		}
		explodeParticle.transform.position = transform.position;
		explodeParticle.SetActive(true);
		explodeParticle.GetComponent<ParticleSystem>().Play();

		if (hitSomething) {
			if (PlayerPrefs.GetInt("SoundOff") == 0) {
				if (gameEngine.GetComponent<GameEngine>().isSpecial) {
					NGUITools.PlaySound(rightHoleXmas, 0.5f);
					DeathSound();
				} else {
					NGUITools.PlaySound(rightHole, 0.5f);
					DeathSound();
				}
			}
			rightParticle.transform.position = transform.position;
			rightParticle.SetActive(true);
			rightParticle.GetComponent<ParticleSystem>().Play();
		}

		// The sprite is hidden for 0.8 seconds before the ball is returned.
		transform.GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(0.8f);
		transform.GetComponent<SpriteRenderer>().enabled = true;

		// stickyDone makes ResetPosition clear the sticky state. That reset can also disable the
		// ball if ammo is out and frenzy is off.
		isSticky = false;
		stickyDone = true;
		ResetPosition();
		// The restored sprite is GameEngine's whitePlayer in menu frenzy mode, and the captured
		// initialSprite otherwise.
		if (MainMenuScript.instance.frenzy == false) {
			gameObject.GetComponent<SpriteRenderer>().sprite = initialSprite;
		} else {
			gameObject.GetComponent<SpriteRenderer>().sprite = gameEngine.GetComponent<GameEngine>().whitePlayer;
		}
		
		isSticky = false;
	}


	public void ResetSprite() {
		transform.GetComponent<SpriteRenderer>().sprite = initialSprite;
	}
}
