/*
 * Checks enemies in runs started at stage 120 through PlayRun. Each test takes an enemy, gun or
 * spawner by index from the stage controller's gams list and places it relative to the hero's
 * nowpos. It then runs frames with Host and asserts on what was spawned, destroyed or scored.
 * Until runs one frame at a time until its condition holds, so each cap bounds how long a wait may
 * take.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayEnemyTests
{
	[Fact]
	public void HeroShotsKillAnEnemyForScoreDebrisAndExplosions()
	{
		PlayRun.StartAt(120);
		eu_enemy army = PlayRun.Stage.gams[0].GetComponent<eu_enemy>();
		// Waits for the hero's sct to reach 0, within 100 frames, before the enemy is moved 8
		// units to its right.
		Assert.True(PlayRun.Until(() => PlayRun.Hero.sct == 0, 100));
		army.transform.position = PlayRun.Hero.nowpos + new Vector3(8, 0, 0);
		// A burst with rate 0 lets out an explosion every tick.
		army.DeathEffect[0].GetComponent<eu_exp_emitter>().rate = 0;
		bool debris = false, explosion = false;
		Host.Type("right");
		Host.Type("z*60");
		PlayRun.Until(() =>
		{
			// The flags stay set once seen, because debris and explosions may last only a few
			// frames, while army == null is checked on the current frame.
			debris |= PlayRun.All<eu_phys_fake>().Length > 0;
			// An explosion counts only if an emitter exists and some object is named
			// "explosion(Clone)", so the emitter must actually have emitted.
			explosion |= PlayRun.All<eu_exp_emitter>().Length > 0 && Host.AllObjects().Any(o => o.name == "explosion(Clone)");
			return army == null && debris && explosion;
		}, 600);
		Assert.True(army == null);
		Assert.True(debris && explosion);
		// 100 for the kill; the last shot took life to -100, no overkill.
		Assert.Equal(100, GameRun.God.now_score);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PlacedEnemyShootsFromItsGunAndHitsTheHero()
	{
		PlayRun.StartAt(120);
		eu_hero hr = PlayRun.Hero;
		Assert.True(PlayRun.Until(() => hr.sct == 0, 100));
		eu_enemy scissor = PlayRun.Stage.gams[2].GetComponent<eu_enemy>();
		scissor.transform.position = hr.nowpos + new Vector3(8, 0, 0);
		// The gun child, gams[5], sits 0.5 above the enemy's origin and moves with it.
		Assert.Equal(scissor.transform.position + new Vector3(0, 0.5f, 0), scissor.gams[5].transform.position);
		int life = hr.life;
		scissor.gameObject.SetActive(true);
		// Up to 900 frames are allowed for the activated enemy to cost the hero some life.
		Assert.True(PlayRun.Until(() => hr.life < life, 900));
	}

	[Fact]
	public void BulletSpawnerFiresAFanAndRateOneFiresEveryTick()
	{
		PlayRun.StartAt(120);
		eu_enemy army = PlayRun.Stage.gams[0].GetComponent<eu_enemy>();
		GameObject gun = army.gams[5];
		// Detached from its enemy, the gun can be placed 6 units above the hero on its own.
		gun.transform.parent = null;
		gun.transform.position = PlayRun.Hero.nowpos + new Vector3(0, 6, 0);
		gun.SetActive(true);
		Host.Frames(1);
		eu_bullet[] shots = PlayRun.Shots("bullet_enemy");
		Assert.Equal(3, shots.Length);
		// Sorting by (a + 180) % 360 puts 345 first: 345 gives 165, 0 gives 180 and 15 gives 195.
		float[] z = shots.Select(b => b.transform.rotation.eulerAngles.z).OrderBy(a => (a + 180) % 360).ToArray();
		// After rounding, % 360 turns an angle of 360 into 0.
		Assert.Equal(new[] { 345f, 0f, 15f }, z.Select(a => (float)System.Math.Round(a) % 360));
		Assert.All(shots, b => Assert.Equal(20f, b.spd));
		Host.Frames(10);
		// With the settings as placed, ten more frames add no shots.
		Assert.Equal(3, PlayRun.Shots("bullet_enemy").Length);

		eu_bulletspawner bs = gun.GetComponent<eu_bulletspawner>();
		bs.singleshot = false; bs.shootrate = 1; bs.waynum = 1;
		// Switching the gun off and on again restarts the spawner with rate 1 and one way. Three
		// frames add 3 shots to the 3 already there, giving 6.
		gun.SetActive(false); gun.SetActive(true);
		Host.Frames(3);
		Assert.Equal(6, PlayRun.Shots("bullet_enemy").Length);
	}

	[Fact]
	public void SpawnerSlidesInSpawnsItsEnemyAndGoes()
	{
		PlayRun.StartAt(120);
		GameObject sp = PlayRun.Stage.gams[1];
		sp.SetActive(true);
		Host.Frames(50);
		Assert.True(sp != null && sp.transform.position.z < 1);
		Assert.True(PlayRun.Until(() => sp == null, 30));
		eu_enemy ball = PlayRun.All<eu_enemy>().Single(e => e.enemytype == "ball");
		// The ball's x must equal 85 when both are rounded to one decimal place.
		Assert.Equal(85, ball.transform.position.x, 1);
		Assert.Same(ball.gameObject, ball.ObjToDestroy);
	}
}
