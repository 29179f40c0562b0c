/*
 * Builds level 1 of the Game scene from code, then drives it frame by frame. Build clears the host
 * and runs Make inside Host.Load, so Awake and OnEnable reach the scripts only after Make has
 * wired every field. Run steps fixed 1/60 second frames and calls Contacts after each one.
 * Contacts sends OnTriggerEnter2D for overlaps that began since the previous frame, which it keeps
 * in touching. Press and Tap are the player's inputs, and Status reports ammo, streak and targets
 * left.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the Game scene holds for level 1, built in code, and the engine's part that the stand-ins
/// leave to the host: frames at 60 a second, key presses, taps and contacts.
/// </summary>
public class GameScene {

	public GameEngine engine;
	public MainMenuScript menu;
	public Tutorial tutorial;
	public GameObject level;
	public List<BallScript> guns = new List<BallScript>();
	public List<GameObject> targets = new List<GameObject>();
	public GameObject killLine;

	/// <summary>
	/// Body and collider pairs that overlapped in the previous frame; an overlap that lasts is
	/// reported once, and one that ends and begins again is reported anew.
	/// </summary>
	HashSet<(GameObject, Collider2D)> touching = new HashSet<(GameObject, Collider2D)>();

	/// <summary>
	/// Host.Clear drops every object, timer, saved pref and held key first, so each Build starts a
	/// fresh scene.
	/// </summary>
	public static GameScene Build () {
		Host.Clear();
		GameScene scene = new GameScene();
		Host.Load(scene.Make);
		return scene;
	}

	/// <summary>
	/// The position is set after parenting, so x and y are relative to the parent: Target2, made at
	/// (2, 3) under Level1, moves with the level.
	/// </summary>
	public static GameObject Add (string name, GameObject parent = null, float x = 0, float y = 0, bool active = true) {
		GameObject g = new GameObject(name);
		if (parent != null) {
			g.transform.parent = parent.transform;
		}
		g.transform.localPosition = new Vector3(x, y, 0);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// An effect starts inactive with a Renderer and a ParticleSystem, plus one child with a
	/// Renderer for each extra name, as Smoke and Sparks under WrongParticle.
	/// </summary>
	static GameObject Effect (string name, params string[] children) {
		GameObject effect = Add(name, null, 0, 0, false);
		effect.AddComponent<Renderer>();
		effect.AddComponent<ParticleSystem>();
		foreach (string child in children) {
			Add(child, effect).AddComponent<Renderer>();
		}
		return effect;
	}

	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}

	static BoxCollider Button (string name) {
		return Add(name).AddComponent<BoxCollider>();
	}

	void Make () {
		GameObject camera = Add("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();

		menu = Add("MainMenu").AddComponent<MainMenuScript>();
		menu.pauseMenu = Add("PauseMenu", null, 0, 0, false);

		level = Add("Level1");
		level.AddComponent<LevelScript>().speed = 0.7f;
		for (int i = 0; i < 3; i++) {
			GameObject target = Add("Target" + i, level, 2 * i - 2, 3);
			target.tag = "Target";
			target.AddComponent<CircleCollider2D>();
			target.AddComponent<SpriteRenderer>();
			target.AddComponent<TargetScript>();
			targets.Add(target);
		}

		GameObject pool = Add("DeadPartiles"), poolV2 = Add("DeadParticlesV2");
		for (int i = 0; i < 3; i++) {
			Add("Dead" + i, pool, 0, 0, false);
			Add("DeadV2_" + i, poolV2, 0, 0, false);
		}

		engine = Add("GameEngine").AddComponent<GameEngine>();
		engine.levelList.Add(level);
		engine.mother_death_particle = Effect("MotherDeath");
		engine.whitePlayer = new Sprite { name = "WhitePlayer" };

		GameObject right = Effect("RightParticle"), wrong = Effect("WrongParticle", "Smoke", "Sparks");
		GameObject explode = Effect("ExplodeParticle"), ammo = Effect("AmmoParticle", "Plus5"), ammo2 = Effect("AmmoParticle2");
		GameObject stickyStart = Effect("StickyStartParticle"), stickyAcquired = Effect("StickyAcquiredParticle");
		GameObject lowAmmo = Add("LowAmmo", null, 0, 0, false);
		Add("Sprite", lowAmmo).AddComponent<Animator>();

		GameObject row = Add("Guns", null, 0, -4);
		string[] names = { "Left", "Center", "Right" };
		for (int i = 0; i < 3; i++) {
			GameObject g = Add(names[i], row, 2 * i - 2, 0);
			g.tag = "Player";
			Add("Aim", g);
			// The hit zone is both what Tap checks and the radius Contacts searches with while the
			// gun flies.
			CircleCollider2D zone = g.AddComponent<CircleCollider2D>();
			zone.radius = 1.27f;
			zone.offset = new Vector2(0, -0.91f);
			g.AddComponent<Rigidbody2D>();
			g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Player" };
			BallScript gun = g.AddComponent<BallScript>();
			gun.gameEngine = engine.gameObject;
			gun.level = level;
			gun.ammoLabel = Add(names[i] + "Ammo").AddComponent<UILabel>();
			// The effect objects made above are shared by all three guns; the clips and sprites
			// below are made new for each gun.
			gun.rightParticle = right;
			gun.wrongParticle = wrong;
			gun.explodeParticle = explode;
			gun.ammoParticle = ammo;
			gun.ammoParticle2 = ammo2;
			gun.stickyStartParticle = stickyStart;
			gun.stickyAcquiredParticle = stickyAcquired;
			gun.lowAmmo = lowAmmo;
			gun.rightHole = Clip("RightHole");
			gun.rightHoleXmas = Clip("RightHoleXmas");
			gun.wrongHole = Clip("WrongHole");
			gun.shootSound = Clip("Shoot");
			gun.stickyBeepSound = Clip("StickyBeep");
			gun.stickyPickupSound = Clip("StickyPickup");
			gun.explosiveSound = Clip("Explosive");
			gun.extraBulletSound = Clip("ExtraBullet");
			gun.lowAmmoSound = Clip("LowAmmo");
			gun.targetDeathList.Add(Clip("TargetDeath"));
			gun.unBrokenSpike = new Sprite { name = "Spike" };
			gun.brokenSpike1 = new Sprite { name = "BrokenSpike1" };
			gun.brokenSpike2 = new Sprite { name = "BrokenSpike2" };
			for (int p = 0; p < 5; p++) {
				gun.stickyPhases.Add(new Sprite { name = "Sticky" + p });
			}
			guns.Add(gun);
			engine.guns.Add(gun);
		}

		tutorial = Add("Tutorial").AddComponent<Tutorial>();
		tutorial.tutorialList = new List<GameObject>();
		for (int i = 0; i < 9; i++) {
			GameObject screen = Add("Tutorial" + (i + 1), null, 0, 0, false);
			if (i == 2 || i == 4 || i == 6) {
				Add("Gotit", screen);
			}
			tutorial.tutorialList.Add(screen);
		}
		// The tutorial gets this same list, not a copy, so it and Status see one set of targets.
		tutorial.threeTargets = targets;
		tutorial.playerLeft = guns[0].gameObject;
		tutorial.playerCenter = guns[1].gameObject;
		tutorial.playerRight = guns[2].gameObject;
		tutorial.score = Add("Score");
		tutorial.numberOfBullets = Add("NumberOfBullets");
		tutorial.frenzy = Add("Frenzy");
		tutorial.recharge = Add("Recharge");
		tutorial.frenzyIndicator1 = Add("FrenzyIndicator1", null, 0, 0, false);
		tutorial.frenzyIndicator2 = Add("FrenzyIndicator2", null, 0, 0, false);
		tutorial.Arrow7 = Add("Arrow7", null, 0, 0, false);
		tutorial.T3button1 = Button("T3Button1").gameObject;
		tutorial.T3button2 = Button("T3Button2").gameObject;
		tutorial.T3button3 = Button("T3Button3").gameObject;
		tutorial.T5button1 = Button("T5Button1").gameObject;
		tutorial.T5button2 = Button("T5Button2").gameObject;
		tutorial.T5button3 = Button("T5Button3").gameObject;

		killLine = Add("KillLine", null, 0, -7);
		killLine.AddComponent<KillScript>().engine = engine;
	}

	public void Run (float seconds) {
		// The frame count is seconds times 60, rounded: Run(1) gives 60 frames, Run(59 / 60f) 59
		// and Run(1 / 60f) one.
		for (int i = 0; i < System.Math.Round(seconds * 60); i++) {
			Host.Frame(1 / 60f);
			Contacts();
		}
	}

	// A key is down for one frame, then released.
	public void Press (string key) {
		Input.Press(key);
		Run(1 / 60f);
		// Release puts the key in the released set, which lasts until the end of the next frame,
		// so the following Run sees it let go in its first frame; the pressed set was cleared at
		// the end of this one.
		Input.Release(key);
	}

	// A tap reaches a gun only while its hit zone is on.
	public void Tap (BallScript gun) {
		if (gun.GetComponent<CircleCollider2D>().enabled) {
			gun.gameObject.SendMessage("OnMouseDown");
		}
	}

	// The physics engine's part: a ball in flight and the kill line are told of each collider they
	// newly meet.
	void Contacts () {
		HashSet<(GameObject, Collider2D)> now = new HashSet<(GameObject, Collider2D)>();
		foreach (BallScript gun in guns) {
			if (gun.isShooting) {
				Meet(now, gun.gameObject, gun.GetComponent<CircleCollider2D>().radius, gun);
			}
		}
		// The kill line's reach is 3 plus the other collider's radius, measured to that collider's
		// offset centre: 3 + 1.27 = 4.27 for a gun.
		Meet(now, killLine, 3f, null);
		touching = now;
	}

	void Meet (HashSet<(GameObject, Collider2D)> now, GameObject body, float radius, BallScript ball) {
		foreach (Collider2D coll in Physics2D.OverlapCircleAll(body.transform.position, radius)) {
			// The body's own colliders are skipped; isShooting is checked again because a message
			// sent for an earlier collider may have ended the flight.
			if (coll.gameObject == body || (ball != null && !ball.isShooting)) continue;
			// Adding to now first records the pair even when it was already touching, so it stays
			// out of the next frame's report as well.
			if (now.Add((body, coll)) && !touching.Contains((body, coll))) {
				body.SendMessage("OnTriggerEnter2D", coll);
			}
		}
	}

	public string Status () {
		return string.Format("Left {0}  Center {1}  Right {2}  streak {3}  targets {4}", guns[0].ammo, guns[1].ammo,
			guns[2].ammo, engine.streak, targets.FindAll(t => t.activeSelf).Count);
	}
}
