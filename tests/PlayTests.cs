/*
 * Plays whole shots through the Game scene: each gun fires on its key or tap, and the tests follow
 * the ball and the targets it hits, along with ammo, the streak on scene.engine and the power-up
 * timers. SceneTests builds a fresh scene for every test, runs one 1/60 s frame so startup code
 * has run, and names the three guns. Piece and Hit let a test fake a trigger contact without
 * aiming a ball. Tests share Time, Input and Host state, so the assembly attribute turns off
 * parallel runs.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The Game scene of the example, one frame in: the guns, targets and engine have started.
/// </summary>
public class SceneTests {

	protected GameScene scene;
	protected BallScript left, center, right;

	public SceneTests () {
		// The first frame must run before the guns are read, so that their startup has placed them
		// and filled their ammo.
		scene = GameScene.Build();
		scene.Run(1 / 60f);
		left = scene.guns[0];
		center = scene.guns[1];
		right = scene.guns[2];
	}

	protected TargetScript Target (int i) {
		return scene.targets[i].GetComponent<TargetScript>();
	}

	// A trigger in the level, out of the balls' way.
	protected GameObject Piece (string name, string tag) {
		// Placed at (5, 9) inside the level so no flying ball reaches it; tests touch it only
		// through Hit.
		GameObject piece = GameScene.Add(name, scene.level, 5, 9);
		piece.tag = tag;
		piece.AddComponent<CircleCollider2D>();
		piece.AddComponent<SpriteRenderer>();
		return piece;
	}

	protected void Hit (BallScript gun, GameObject thing) {
		// Sends the gun the same message a physics trigger would, with the piece's collider.
		gun.gameObject.SendMessage("OnTriggerEnter2D", thing.GetComponent<Collider2D>());
	}
}

public class PlayTests : SceneTests {

	[Fact]
	public void EachKeyFiresItsOwnGunOncePerPressAndTheBallComesBack () {
		// Target 0 is hidden so nothing stops the left ball, and the flight and return can be
		// timed.
		scene.targets[0].SetActive(false);
		Input.Press("a");
		scene.Run(0.5f);
		Assert.True(left.isShooting);
		Assert.False(center.isShooting || right.isShooting);
		// Half a second in, the ball is above y 2 and the label already shows one shot spent; by
		// 1.5 s it is back at y -4 with ammo 29.
		Assert.True(left.transform.position.y > 2);
		Assert.Equal("29", left.ammoLabel.text);
		scene.Run(1);
		Assert.False(left.isShooting);
		Assert.Equal(-4f, left.transform.position.y, 3);
		Assert.Equal(29, left.ammo);
		// A gun fires once per press: the key is released for a frame before the next press takes
		// ammo to 28, and the other guns spend only their own.
		Input.Release("a");
		scene.Run(1 / 60f);
		scene.Press("a");
		Assert.Equal(28, left.ammo);
		scene.Press("d");
		Assert.Equal(29, right.ammo);
		Assert.Equal(30, center.ammo);
	}

	[Fact]
	public void TapsFireOneGunOrAllThreeInTripleMode () {
		scene.Tap(center);
		Assert.True(center.isShooting);
		Assert.False(left.isShooting);
		scene.Run(1);
		// In triple mode, a tap on any gun fires all three; center, which had already shot once,
		// drops to 28.
		scene.engine.ActivateTriple();
		scene.Tap(right);
		Assert.True(left.isShooting && center.isShooting && right.isShooting);
		Assert.Equal(28, center.ammo);
	}

	[Fact]
	public void AmmoIsSpentOnLevelOneOnlyWithTheInfoShownAndWarnsAtThree () {
		// On level one with showInfo off, a shot spends no ammo; after switching to level 2,
		// firing with 4 left spends one.
		scene.tutorial.showInfo = false;
		scene.Press("s");
		Assert.True(center.isShooting);
		Assert.Equal(30, center.ammo);
		scene.Run(1);
		scene.engine.currentLevel = 2;
		center.ammo = 4;
		scene.Press("s");
		// Reaching 3 shows the low-ammo warning and plays LowAmmo; the warning stays up for about
		// 3 s (still on at 2.9 s, off by 3.1 s).
		Assert.Equal(3, center.ammo);
		Assert.True(center.lowAmmo.activeSelf);
		Assert.Contains("Sound LowAmmo", Host.notes);
		scene.Run(2.9f);
		Assert.True(center.lowAmmo.activeSelf);
		scene.Run(0.2f);
		Assert.False(center.lowAmmo.activeSelf);
	}

	[Fact]
	public void HitTargetsCountByTheirKind () {
		// Each target gets a different kind: 0 a smoke bomb with a path, 1 shielded, 2 a mother.
		Target(0).smokeBomb = true;
		Target(0).path = GameScene.Add("Path").AddComponent<PathScript>();
		Target(1).isShielded = true;
		Target(2).isMother = true;
		scene.Press("a");
		scene.Run(1);
		// The smoke bomb hit takes the streak to 2 and hides both the target and its path, and the
		// ball stops shooting at once.
		Assert.Equal(2, scene.engine.streak);
		Assert.False(scene.targets[0].activeSelf);
		Assert.False(Target(0).path.gameObject.activeSelf);
		Assert.False(left.isShooting);
		scene.Press("s");
		scene.Run(1);
		// The shielded target loses its shield on the first hit and stays active; the second hit
		// removes it.
		Assert.Equal(3, scene.engine.streak);
		Assert.True(scene.targets[1].activeSelf);
		Assert.False(Target(1).isShielded);
		scene.Press("s");
		scene.Run(1);
		Assert.Equal(4, scene.engine.streak);
		Assert.False(scene.targets[1].activeSelf);
		scene.Press("d");
		scene.Run(1);
		Assert.Equal(5, scene.engine.streak);
		// A mother stays active but has its collider and sprite disabled, and shows the engine's
		// death particle.
		Assert.True(scene.targets[2].activeSelf);
		Assert.False(scene.targets[2].GetComponent<Collider2D>().enabled);
		Assert.False(scene.targets[2].GetComponent<SpriteRenderer>().enabled);
		Assert.True(scene.engine.mother_death_particle.activeSelf);
	}

	[Fact]
	public void NinjaBallPassesThroughTargetsAndSpins () {
		scene.engine.ActivateNinja();
		scene.Press("s");
		scene.Run(0.6f);
		// By 0.6 s the ninja ball has gone through target 1 and is still flying, spinning on y;
		// after 5 s ninja ends and the spin is reset to 0.
		Assert.False(scene.targets[1].activeSelf);
		Assert.True(center.isShooting);
		Assert.NotEqual(0f, center.transform.rotation.y);
		scene.Run(5);
		Assert.False(center.ninja);
		Assert.Equal(0f, center.transform.rotation.y);
	}

	[Fact]
	public void ObstaclesResetTheStreakAndSpikesBreakThenHide () {
		// The name ends in a digit after an underscore, and it breaks over three hits:
		// BrokenSpike1, BrokenSpike2, then hidden with its sprite set back to Spike.
		GameObject spikes = Piece("Spikes_3", "Obstacle");
		scene.engine.AddStreak();
		Hit(center, spikes);
		Assert.Equal(0, scene.engine.streak);
		Assert.True(center.wrongParticle.activeSelf);
		Assert.Equal("BrokenSpike1", spikes.GetComponent<SpriteRenderer>().sprite.name);
		Hit(center, spikes);
		Assert.Equal("BrokenSpike2", spikes.GetComponent<SpriteRenderer>().sprite.name);
		Hit(center, spikes);
		Assert.False(spikes.activeSelf);
		Assert.Equal("Spike", spikes.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void ContactScoresEveryTargetInReachAndAMissResetsTheStreak () {
		// Two targets are placed just above the gun at y -4, within reach, so a single contact
		// with target 0 also scores target 1; target 2 is out of reach.
		scene.targets[0].transform.position = new Vector3(0.5f, -3.7f, 0);
		scene.targets[1].transform.position = new Vector3(-0.5f, -3.7f, 0);
		center.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { transform = scene.targets[0].transform });
		Assert.Equal(2, scene.engine.streak);
		Assert.False(scene.targets[0].activeSelf || scene.targets[1].activeSelf);
		Assert.True(scene.targets[2].activeSelf);
		// A collision with anything that isn't a target counts as a miss: the streak resets and
		// the wrong particle shows.
		center.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { transform = scene.level.transform });
		Assert.Equal(0, scene.engine.streak);
		Assert.True(center.wrongParticle.activeSelf);
	}

	[Fact]
	public void PowerUpsLastTheirTimeThenGoOff () {
		LevelScript level = scene.level.GetComponent<LevelScript>();
		// Each power-up hit through center applies to all three guns, which is why left and right
		// are checked.
		Hit(center, Piece("Freeze", "Freeze"));
		Hit(center, Piece("Ninja", "Ninja"));
		Hit(center, Piece("Triple", "Triple"));
		Hit(center, Piece("Explosive", "Explosive"));
		Assert.Equal(0, level.speed);
		Assert.True(scene.menu.freeze);
		Assert.True(left.ninja && right.triple);
		Assert.True(Explosives(left));
		// Power-ups last about 5 s: all still on at 4.9 s, all off by 5.1 s, with the level back
		// at 0.7.
		scene.Run(4.9f);
		Assert.True(scene.menu.freeze && center.ninja);
		scene.Run(0.2f);
		Assert.Equal(0.7f, level.speed);
		Assert.False(scene.menu.freeze || left.ninja || right.triple || Explosives(center));
	}

	[Fact]
	public void AGiftGivesOneOfTheFivePowerUps () {
		Hit(center, Piece("Gift", "Gift"));
		// A gift gives one power-up; ammo 33 is the 30 starting shots plus 3.
		Assert.True(center.ammo == 33 || center.ninja || center.triple || scene.menu.freeze || Explosives(center));
		scene.Run(5.1f);
		Assert.False(center.ninja || center.triple || scene.menu.freeze || Explosives(center));
	}

	static bool Explosives (BallScript gun) {
		// explosives is a private instance field on BallScript, so it is read through reflection.
		return (bool)typeof(BallScript).GetField("explosives", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gun);
	}

	[Fact]
	public void AnExplosiveShotClearsEverythingInItsRadius () {
		scene.engine.ActivateExplosives();
		Target(1).isShielded = true;
		// Target 0 is moved near target 1, so one explosive hit clears both, shield and all, and
		// adds 2 to the streak; target 2 is outside the radius.
		scene.targets[0].transform.position = new Vector3(-1, 3, 0);
		scene.Press("s");
		scene.Run(1);
		Assert.False(scene.targets[0].activeSelf || scene.targets[1].activeSelf);
		Assert.True(scene.targets[2].activeSelf);
		Assert.Equal(2, scene.engine.streak);
	}

	[Fact]
	public void BulletsAndSpaceShipsGiveThreeAmmo () {
		GameObject bullet = Piece("Bullet", "Bullet");
		Hit(center, bullet);
		Hit(center, Piece("SpaceShip", "SpaceShip"));
		// Each pickup adds 3 to the starting 30, so two make 36, and the label updates with the
		// count.
		Assert.Equal(36, center.ammo);
		Assert.Equal("36", center.ammoLabel.text);
		Assert.False(bullet.activeSelf);
	}

	[Fact]
	public void AStickyBombSticksBeepsAndBlastsThenTheGunComesBack () {
		// The level is stopped so the targets stay where the ball's collisions name them.
		scene.level.GetComponent<LevelScript>().speed = 0;
		GameObject sticky = Piece("Sticky", "Sticky");
		Hit(center, sticky);
		Assert.True(center.isSticky);
		Assert.False(sticky.activeSelf);
		Assert.Equal("Sticky0", center.GetComponent<SpriteRenderer>().sprite.name);
		scene.Press("s");
		scene.Run(0.4f);
		Assert.True(center.isShooting);
		center.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { transform = scene.targets[1].transform });
		// On contact, the sticky ball becomes a child of the level and stays on the target it
		// stuck to.
		Assert.Equal(scene.level.transform, center.transform.parent);
		scene.Run(0.3f);
		center.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { transform = scene.targets[0].transform });
		scene.Run(0.75f);
		// It beeps five times before blasting; the blast clears all three targets and hides the
		// ball's sprite.
		Assert.Equal(5, Host.notes.FindAll(n => n == "Sound StickyBeep").Count);
		Assert.Equal(3, scene.engine.streak);
		Assert.False(scene.targets[0].activeSelf || scene.targets[1].activeSelf || scene.targets[2].activeSelf);
		Assert.False(center.GetComponent<SpriteRenderer>().enabled);
		scene.Run(0.8f);
		// About 0.8 s after the blast, the gun is back at y -4 with its normal sprite and no
		// sticky or shooting state.
		Assert.False(center.isSticky || center.isShooting);
		Assert.Equal(-4f, center.transform.position.y, 3);
		Assert.Equal("Player", center.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void EmptyGunsLeavePlayAndTheLastOneRestartsTheLevel () {
		left.ammo = center.ammo = right.ammo = 1;
		scene.Press("s");
		scene.Run(1);
		// A gun that fires its last shot is hidden once the ball returns, but a hit still counts.
		Assert.False(center.gameObject.activeSelf);
		Assert.Equal(1, scene.engine.streak);
		scene.Press("a");
		scene.Press("d");
		scene.Run(1);
		// When the last gun empties, the level restarts: all guns come back with 30 ammo, the
		// streak is 0 and every target is active.
		Assert.True(center.gameObject.activeSelf && left.gameObject.activeSelf && right.gameObject.activeSelf);
		Assert.Equal(30, right.ammo);
		Assert.Equal("30", right.ammoLabel.text);
		Assert.Equal(0, scene.engine.streak);
		Assert.True(scene.targets.TrueForAll(t => t.activeSelf));
	}

	[Fact]
	public void TheKillLineRestartsForTargetsAndHidesSpentPowerUps () {
		scene.engine.AddStreak();
		GameObject bullet = Piece("Bullet", "Bullet"), sticky = Piece("Sticky", "Sticky");
		// The kill line hides a bullet but not a sticky piece, and a ball crossing it leaves the
		// streak at 1.
		scene.killLine.SendMessage("OnTriggerEnter2D", bullet.GetComponent<Collider2D>());
		scene.killLine.SendMessage("OnTriggerEnter2D", sticky.GetComponent<Collider2D>());
		scene.killLine.SendMessage("OnTriggerEnter2D", center.GetComponent<Collider2D>());
		Assert.False(bullet.activeSelf);
		Assert.True(sticky.activeSelf);
		Assert.Equal(1, scene.engine.streak);
		// Without a restart, 10.5 s at 0.7 would carry the level down about 7.35; y above -1 shows
		// it restarted once a target reached the line, which cleared the streak.
		scene.Run(10.5f);
		Assert.Equal(0, scene.engine.streak);
		Assert.True(scene.level.transform.position.y > -1);
	}

	[Fact]
	public void ARestartPutsTheLevelTargetsAndGunsBack () {
		GameObject mover = null;
		Host.Load(() => {
			mover = GameScene.Add("Mover", scene.level);
			mover.AddComponent<MovingTarget>().startPosition = new Vector3(3, 5, 0);
			mover.GetComponent<MovingTarget>().speed = 1;
		});
		Target(2).isMother = true;
		scene.Press("s");
		scene.Press("d");
		scene.Run(2);
		// After 2 s at 0.7 the level is about 1.4 down; RestartLevel puts it back at 0 and the
		// mover back at its start y of 5.
		Assert.True(scene.level.transform.position.y < -1);
		scene.engine.RestartLevel();
		Assert.Equal(0f, scene.level.transform.position.y);
		Assert.Equal(5f, mover.transform.position.y, 1);
		Assert.True(scene.targets[1].activeInHierarchy);
		// A restart must re-enable the mother's sprite and collider that its hit turned off.
		Assert.True(scene.targets[2].GetComponent<SpriteRenderer>().enabled && scene.targets[2].GetComponent<Collider2D>().enabled);
		Assert.Equal(30, center.ammo);
		Assert.Equal(0, scene.engine.streak);
	}

	[Fact]
	public void FrenzyChosenInTheMenuGivesFreeShotsWhiteGunsThatStay () {
		// A new scene is built so frenzy is set before its first frame; the guns then start white.
		scene = GameScene.Build();
		scene.menu.frenzy = true;
		scene.Run(1 / 60f);
		center = scene.guns[1];
		Assert.Equal("WhitePlayer", center.GetComponent<SpriteRenderer>().sprite.name);
		// In frenzy, a gun fires with 0 ammo, spends nothing and stays active after the ball
		// returns, and the hit still counts.
		center.ammo = 0;
		scene.Press("s");
		Assert.True(center.isShooting);
		scene.Run(1);
		Assert.Equal(0, center.ammo);
		Assert.True(center.gameObject.activeSelf);
		Assert.Equal(1, scene.engine.streak);
	}
}
