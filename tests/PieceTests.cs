/*
 * Exercises the game's smaller pieces one at a time (tutorial steps, movers, teleporters, lasers,
 * aim lines, buttons, menus, splash, movie and purchases) on the Game scene that SceneTests builds
 * and steps one frame. Many pieces are built inside Host.Load, so their startup runs the way it
 * would when loaded with a scene. scene.Run then advances time, and the asserts read back
 * positions, active flags and the notes Host records for calls such as level loads, sounds and
 * billing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PieceTests : SceneTests {

	/// <summary>
	/// Creates a named object, under parent when one is given, and attaches a fresh T to it; the
	/// pieces below use it to get a component to configure.
	/// </summary>
	static T Make<T> (string name, GameObject parent = null) where T : Component, new() {
		return GameScene.Add(name, parent).AddComponent<T>();
	}

	[Fact]
	public void TheTutorialStepsSetScreensHitZonesAndLevelSpeeds () {
		Tutorial tutorial = scene.tutorial;
		List<GameObject> screens = tutorial.tutorialList;
		LevelScript level = scene.level.GetComponent<LevelScript>();
		// Starting the tutorial shows the first screen and stops the level, so level.speed reads
		// 0.
		tutorial.StartTutorial();
		Assert.True(screens[0].activeSelf && tutorial.tutorialInProgress);
		Assert.Equal(0, level.speed);
		Assert.False(screens[2].transform.FindChild("Gotit").gameObject.activeSelf);
		// While the first screens are up, a tap must not fire; the same tap fires once two
		// PlayTutorial calls have passed screens 0 and 1.
		scene.Tap(center);
		Assert.False(center.isShooting);
		tutorial.PlayTutorial();
		tutorial.PlayTutorial();
		Assert.False(screens[1].activeSelf);
		scene.Tap(center);
		Assert.True(center.isShooting);
		tutorial.AfterTutorial3();
		Assert.True(screens[2].transform.FindChild("Gotit").gameObject.activeSelf);
		// Two more steps set the level moving at speed 3 for a short stretch; 1.6 s later it has
		// stopped again.
		tutorial.PlayTutorial();
		tutorial.PlayTutorial();
		Assert.Equal(3, level.speed);
		scene.Run(1.6f);
		Assert.Equal(0, level.speed);
		// Pressing two of the three step-five buttons disables the first button's collider so it
		// can't be pressed twice; the third press shows the Gotit and enables the colliders again.
		foreach (GameObject button in new[] { tutorial.T5button1, tutorial.T5button2 }) {
			tutorial.AfterTutorial5(button, center.gameObject);
		}
		Assert.False(tutorial.T5button1.GetComponent<BoxCollider>().enabled);
		tutorial.AfterTutorial5(tutorial.T5button3, center.gameObject);
		Assert.True(screens[4].transform.FindChild("Gotit").gameObject.activeSelf);
		Assert.True(tutorial.T5button1.GetComponent<BoxCollider>().enabled);
		tutorial.PlayTutorial();
		tutorial.PlayTutorial();
		Assert.True(tutorial.Arrow7.activeSelf);
		tutorial.AfterTutorial7();
		Assert.True(screens[6].transform.FindChild("Gotit").gameObject.activeSelf);
		Assert.False(tutorial.recharge.activeSelf);
		// CheckThreeTargets stays on screen 6 while any target is active and moves to screen 7
		// only once all are hidden.
		tutorial.CheckThreeTargets();
		Assert.True(screens[6].activeSelf);
		scene.targets.ForEach(t => t.SetActive(false));
		tutorial.CheckThreeTargets();
		Assert.True(screens[7].activeSelf);
		Assert.False(tutorial.Arrow7.activeSelf);
		// ShowFrenzy counts calls: the first shows indicator 1, the second swaps to indicator 2,
		// the third and fourth show neither and no screen 8, and the fifth shows screen 8.
		tutorial.ShowFrenzy();
		Assert.True(tutorial.frenzyIndicator1.activeSelf);
		tutorial.ShowFrenzy();
		Assert.True(tutorial.frenzyIndicator2.activeSelf && !tutorial.frenzyIndicator1.activeSelf);
		tutorial.ShowFrenzy();
		tutorial.ShowFrenzy();
		Assert.False(tutorial.frenzyIndicator2.activeSelf || screens[8].activeSelf);
		tutorial.ShowFrenzy();
		Assert.True(screens[8].activeSelf);
		// The last step runs the level at 5 and then drops it to the normal 0.7 within 0.4 s.
		tutorial.PlayTutorial();
		Assert.Equal(5, level.speed);
		scene.Run(0.4f);
		Assert.Equal(0.7f, level.speed);
		tutorial.FinishTutorial();
		Assert.False(tutorial.tutorialInProgress || screens.Exists(s => s.activeSelf));
		Assert.True(tutorial.score.activeSelf && tutorial.recharge.activeSelf);
		// Restarting after FinishTutorial must reset the frenzy count, so the next ShowFrenzy call
		// shows indicator 1 again.
		tutorial.StartTutorial();
		tutorial.ShowFrenzy();
		Assert.True(tutorial.frenzyIndicator1.activeSelf);
	}

	[Fact]
	public void TheMultiplayerTutorialShowsUntilClosedOnce () {
		ShowTutorial show = null;
		Host.Load(() => {
			show = Make<ShowTutorial>("Multiplayer");
			// The tutorial object is created inactive (the last argument), so its being active
			// after load shows ShowTutorial turned it on.
			show.tutorial = GameScene.Add("MultiTutorial", null, 0, 0, false);
		});
		Assert.True(show.tutorial.activeSelf);
		show.CloseTutorial();
		Assert.False(show.tutorial.activeSelf);
		// Disabling and re-enabling the host replays its enable path; the tutorial stays hidden
		// because it was closed once.
		show.gameObject.SetActive(false);
		show.gameObject.SetActive(true);
		Assert.False(show.tutorial.activeSelf);
	}

	[Fact]
	public void TheLevelScrollsDown () {
		scene.Run(1);
		Assert.Equal(-0.7f, scene.level.transform.position.y, 1);
		Assert.Equal(2.3f, scene.targets[0].transform.position.y, 1);
	}

	[Fact]
	public void AMovingPathLoopsItsWaypointsAndGoesBackFromTheSecondDisable () {
		MovingPath path = null;
		Host.Load(() => {
			path = Make<MovingPath>("Mover");
			path.speed = 2;
			path.pause = 0.5f;
			path.waypointList.Add(GameScene.Add("A", null, 2, 0));
			path.waypointList.Add(GameScene.Add("B", null, 0, 0));
		});
		// At speed 2 the mover covers 1 unit in 0.5 s toward A at x 2, turns there and is heading
		// back toward B at x 0 by the later checks.
		scene.Run(0.5f);
		Assert.Equal(1f, path.transform.position.x, 1);
		scene.Run(0.7f);
		Assert.Equal(1.8f, path.transform.position.x, 1);
		scene.Run(0.75f);
		Assert.Equal(0.7f, path.transform.position.x, 1);
		// After a disable and enable, 0.2 s at speed 2 moves it 0.4 units, from 0.7 to 0.3; the
		// second disable puts it back at 0.7, the x it had when it was enabled.
		path.gameObject.SetActive(false);
		path.gameObject.SetActive(true);
		scene.Run(0.2f);
		Assert.Equal(0.3f, path.transform.position.x, 1);
		path.gameObject.SetActive(false);
		Assert.Equal(0.7f, path.transform.position.x, 1);
	}

	[Fact]
	public void AMovingTargetSlidesDownFromItsStart () {
		MovingTarget mover = null;
		Host.Load(() => {
			mover = Make<MovingTarget>("Mover");
			mover.startPosition = new Vector3(1, 5, 0);
			mover.speed = 2;
		});
		// Sliding down from y 5 at speed 2 for 1 s reaches y 3; disabling snaps it back to the
		// exact start y.
		scene.Run(1);
		Assert.Equal(3f, mover.transform.position.y, 1);
		mover.gameObject.SetActive(false);
		Assert.Equal(5f, mover.transform.position.y);
	}

	[Fact]
	public void ATeleporterJumpsBetweenItsPointsWhileItsTargetLives () {
		TeleportScript teleport = null;
		Host.Load(() => {
			teleport = Make<TeleportScript>("Teleporter", scene.level);
			teleport.target = scene.targets[1];
			teleport.pointA = GameScene.Add("PointA", null, -1, 2).transform;
			teleport.pointB = GameScene.Add("PointB", null, 1, 2).transform;
			teleport.particleA = Make<ParticleSystem>("ParticleA").gameObject;
			teleport.particleB = Make<ParticleSystem>("ParticleB").gameObject;
			teleport.duration = 1;
		});
		// Load wires the teleporter into its target, so the target's teleportScript points back at
		// it.
		Assert.Equal(teleport.gameObject, Target(1).teleportScript);
		// The teleporter starts on pointB (x 1); after one duration of 1 s it has jumped to pointA
		// (x -1).
		Assert.Equal(1f, teleport.transform.position.x);
		scene.Run(1.05f);
		Assert.Equal(-1f, teleport.transform.position.x);
		// With its target hidden, the teleporter stops jumping, and after a further second neither
		// particle is shown.
		scene.targets[1].SetActive(false);
		scene.Run(1);
		Assert.False(teleport.particleA.activeSelf || teleport.particleB.activeSelf);
	}

	[Fact]
	public void ALaserCyclesOnAndOffAndStaysOffWhileAModeIsSet () {
		LaserScript laser = null;
		Host.Load(() => {
			laser = Make<LaserScript>("Laser");
			laser.gameObject.AddComponent<EdgeCollider2D>();
			laser.gameObject.AddComponent<BoxCollider2D>();
			laser.laser = GameScene.Add("Beam", laser.gameObject);
			laser.particle1 = GameScene.Add("Particle1");
			laser.particle2 = GameScene.Add("Particle2");
			laser.timeOn = 1;
			laser.timeOff = 1;
		});
		// With timeOn and timeOff of 1 s, the beam and its edge collider start on and are off just
		// past 1 s.
		Assert.True(laser.laser.activeSelf && laser.GetComponent<EdgeCollider2D>().enabled);
		scene.Run(1.05f);
		Assert.False(laser.laser.activeSelf || laser.GetComponent<EdgeCollider2D>().enabled || laser.particle1.activeSelf);
		// A set menu.freeze holds the cycle, so the beam stays off for that second and comes back
		// on only about a second after freeze is cleared.
		scene.menu.freeze = true;
		scene.Run(1);
		Assert.False(laser.laser.activeSelf);
		scene.menu.freeze = false;
		scene.Run(1);
		Assert.True(laser.laser.activeSelf);
		scene.Run(1);
		// Disabling the laser leaves it in its on state, with beam, collider and particle2 all
		// active.
		laser.gameObject.SetActive(false);
		Assert.True(laser.laser.activeSelf && laser.GetComponent<EdgeCollider2D>().enabled && laser.particle2.activeSelf);
	}

	[Fact]
	public void ASemiCircleLetsThingsThroughItsParentWhileInside () {
		GameObject parent = GameScene.Add("Ring");
		parent.AddComponent<CircleCollider2D>();
		GameObject zone = GameScene.Add("SemiCircle", parent);
		zone.AddComponent<SemiCircleScript>();
		// A collider entering the half zone disables the parent ring's collider so the ball can
		// pass, and leaving restores it.
		zone.SendMessage("OnTriggerEnter2D", center.GetComponent<Collider2D>());
		Assert.False(parent.GetComponent<Collider2D>().enabled);
		zone.SendMessage("OnTriggerExit2D", center.GetComponent<Collider2D>());
		Assert.True(parent.GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void TheAimLineFollowsTheBallWithinItsStartAndResets () {
		LineRendererScript line = null, fake = null;
		GameObject fakeBall = GameScene.Add("FakeBall", null, 3, -4);
		Host.Load(() => {
			line = Make<LineRendererScript>("Line");
			line.gameObject.AddComponent<LineRenderer>();
			// The line takes its sorting order from the SpriteRenderer on the same object, so the
			// drawn line reads 4.
			line.gameObject.AddComponent<SpriteRenderer>().sortingOrder = 4;
			line.player = center.gameObject;
			fake = Make<LineRendererScript>("FakeLine");
			fake.gameObject.AddComponent<LineRenderer>();
			fake.gameObject.AddComponent<SpriteRenderer>();
			fake.player = fakeBall;
		});
		// While the ball flies, the line's second point follows its y, above the -4 start;
		// ResetPosition returns that point to -4.
		scene.Press("s");
		scene.Run(0.2f);
		LineRenderer drawn = line.GetComponent<LineRenderer>();
		Assert.Equal(4, drawn.sortingOrder);
		Assert.Equal(center.transform.position.y, drawn.positions[1].y);
		Assert.True(drawn.positions[1].y > -4);
		line.ResetPosition();
		Assert.Equal(-4f, drawn.positions[1].y);
		scene.Run(1);
		// Once the real ball is back and moved to y -5, its line stays at -4; the fake line, whose
		// ball started at y -4, stays at -4 while its ball is at -3 and follows it down to -5.
		center.transform.position = new Vector3(0, -5, 0);
		fakeBall.transform.position = new Vector3(3, -3, 0);
		scene.Run(1 / 60f);
		Assert.Equal(-4f, drawn.positions[1].y);
		Assert.Equal(-4f, fake.GetComponent<LineRenderer>().positions[1].y);
		fakeBall.transform.position = new Vector3(3, -5, 0);
		scene.Run(1 / 60f);
		Assert.Equal(-5f, fake.GetComponent<LineRenderer>().positions[1].y);
	}

	[Fact]
	public void ButtonsSetTheirTargetNowOrAfterTheirDelay () {
		UIButtonActivate now = Make<UIButtonActivate>("Close"), later = Make<UIButtonActivate>("Open");
		now.target = GameScene.Add("Dialog");
		// now has state false and no delay, so a click hides the dialog at once; later's 0.5 s
		// delay leaves it hidden at 0.4 s and shows it by 0.6 s.
		now.state = false;
		later.target = now.target;
		later.delay = 0.5f;
		now.gameObject.SendMessage("OnClick");
		Assert.False(now.target.activeSelf);
		later.gameObject.SendMessage("OnClick");
		scene.Run(0.4f);
		Assert.False(now.target.activeSelf);
		scene.Run(0.2f);
		Assert.True(now.target.activeSelf);
	}

	[Fact]
	public void AWorldButtonSwapsItsLogoAndPutsItBack () {
		WorldSelection world = Make<WorldSelection>("World1");
		world.logo = GameScene.Add("Logo");
		world.deadParticle = GameScene.Add("Dead", null, 0, 0, false);
		// Activate swaps the logo for the dead particle.
		world.Activate();
		Assert.False(world.logo.activeSelf);
		Assert.True(world.deadParticle.activeSelf);
		// After a press and release, the logo is still hidden 0.4 s after release and is back by
		// 0.6 s.
		world.gameObject.SendMessage("OnPress", true);
		scene.Run(0.4f);
		world.gameObject.SendMessage("OnPress", false);
		scene.Run(0.4f);
		Assert.False(world.logo.activeSelf);
		scene.Run(0.2f);
		Assert.True(world.logo.activeSelf);
		world.Activate();
		// Disabling an activated world button restores the logo and hides the particle.
		world.gameObject.SetActive(false);
		Assert.True(world.logo.activeSelf);
		Assert.False(world.deadParticle.activeSelf);
	}

	[Fact]
	public void EffectsShowAndSortIntoTheirLayer () {
		ActivateParticle effect = Make<ActivateParticle>("Effect");
		// Activate must turn on the object it sits on even when that object starts inactive.
		effect.gameObject.SetActive(false);
		effect.Activate();
		Assert.True(effect.gameObject.activeSelf);
		SortParticle sort = null;
		Host.Load(() => {
			sort = Make<SortParticle>("Sparks");
			sort.gameObject.AddComponent<LineRenderer>();
			Make<Renderer>("Spark", sort.gameObject);
			sort.sortingLayerName = "Game";
			sort.sortingOrder = 7;
		});
		// After one frame, the layer and order are applied both to the object's own renderer and
		// to the child's renderer.
		scene.Run(1 / 60f);
		Assert.Equal("Game", sort.GetComponent<Renderer>().sortingLayerName);
		Assert.Equal(7, sort.transform.GetChild(0).GetComponent<Renderer>().sortingOrder);
	}

	[Fact]
	public void TheBackKeyPausesInGameElseAsksToQuit () {
		QuitScript quit = Make<QuitScript>("Quit");
		quit.inGameUI = GameScene.Add("InGameUI");
		quit.quitUI = GameScene.Add("QuitUI", null, 0, 0, false);
		// With the in-game UI showing, Escape pauses: timeScale goes to 0 and the pause menu opens
		// instead of the quit prompt.
		Input.Press("Escape");
		scene.Run(1 / 60f);
		Assert.Equal(0, Time.timeScale);
		Assert.True(scene.menu.pauseMenu.activeSelf);
		Assert.False(quit.quitUI.activeSelf);
		// The key is still held on the next frame, and the pause does not fire again; it fires
		// only on a fresh press.
		Time.timeScale = 1;
		scene.Run(1 / 60f);
		Assert.Equal(1, Time.timeScale);
		// With the in-game UI hidden, a new press of Escape opens the quit prompt instead.
		quit.inGameUI.SetActive(false);
		Input.Release("Escape");
		Input.Press("Escape");
		scene.Run(1 / 60f);
		Assert.True(quit.quitUI.activeSelf);
		quit.QuitGame();
		Assert.Contains("Quit", Host.notes);
	}

	[Fact]
	public void TheSplashLoadsTheGameAfterTwoSeconds () {
		Make<LoadLevel>("Splash");
		// The load fires at 2 s: at 1.9 s plus the constructor's first frame it hasn't happened,
		// and it has by 2.1 s.
		scene.Run(1.9f);
		Assert.DoesNotContain("LoadLevel Game", Host.notes);
		scene.Run(0.2f);
		Assert.Contains("LoadLevel Game", Host.notes);
	}

	[Fact]
	public void TheMoviePlaysThenLoadsTheGameSilentWhenSoundIsOff () {
		Make<PlayMovie>("Movie");
		// One frame plays the movie and loads the game, and the notes keep that order.
		scene.Run(1 / 60f);
		Assert.Equal(new[] { "Movie SplashMovie.mp4", "LoadLevel Game" }, Host.notes);
		Assert.True(Camera.main.GetComponent<AudioListener>().enabled);
		// With MusicOff set to 1, a new PlayMovie disables the camera's AudioListener.
		PlayerPrefs.SetInt("MusicOff", 1);
		Make<PlayMovie>("Movie");
		scene.Run(1 / 60f);
		Assert.False(Camera.main.GetComponent<AudioListener>().enabled);
	}

	[Fact]
	public void PurchasesStartBillingThenLoadTheProductsOnce () {
		GoogleIAPManager manager = Make<GoogleIAPManager>("Billing");
		GoogleIAPEventListener listener = manager.gameObject.AddComponent<GoogleIAPEventListener>();
		InitialisePurchases purchases = null;
		Host.Load(() => {
			purchases = Make<InitialisePurchases>("Shop");
			purchases.eventListener = listener;
			purchases.manager = manager;
		});
		// Loading the shop initialises billing (the note has an empty argument after the space)
		// and marks products initialised but not loaded.
		Assert.Equal(new[] { "GoogleIAB.init " }, Host.notes);
		Assert.True(listener.productInitialized);
		Assert.False(listener.productsLoaded);
		// Re-enabling queries the inventory and marks products loaded; another query follows about
		// a second later.
		purchases.enabled = false;
		purchases.enabled = true;
		Assert.Equal("GoogleIAB.queryInventory 5", Host.notes[1]);
		Assert.True(listener.productsLoaded);
		scene.Run(1.05f);
		Assert.Equal("GoogleIAB.queryInventory 5", Host.notes[2]);
		// After that, re-enabling adds no query, so the notes stay at three.
		purchases.enabled = false;
		purchases.enabled = true;
		Assert.Equal(3, Host.notes.Count);
	}
}
