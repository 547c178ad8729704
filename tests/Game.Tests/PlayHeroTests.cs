/*
 * Checks the hero's running, jumping, shooting, claw, dodge, damage and death in runs started at
 * stage 130 or 120 through PlayRun. Keys go in through GameRun.Press or Host.Type. The tests then
 * read hero fields such as nowpos, sct, life, muteki and the first animator's state. Each test
 * awaits the sct values it expects (0, 100, 1000, 3100 and 5200) with frame caps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayHeroTests
{
	[Fact]
	public void HeroRunsTurnsAndJumps()
	{
		PlayRun.StartAt(130);
		eu_hero hr = PlayRun.Hero;
		float x = hr.nowpos.x, y = hr.nowpos.y;
		GameRun.Press("right*30");
		Assert.True(hr.nowpos.x > x + 5);
		Assert.False(hr.isleft);
		GameRun.Press("left*5");
		Assert.True(hr.isleft);
		// Host.Type with Host.Frames, rather than Press, lets the height be checked 12 frames in,
		// while the hero is still in the air.
		Host.Type("x*10");
		Host.Frames(12);
		Assert.True(hr.nowpos.y > y + 2);
		Assert.True(PlayRun.Until(() => hr.IsOnGround > 0, 200));
		// Back on the ground, the hero is at its starting height to two decimals.
		Assert.Equal(y, hr.nowpos.y, 2);
		// Without its stand collider the hero moves directly, through the floor.
		hr.SleepStandCol();
		Host.Frames(10);
		Assert.True(hr.nowpos.y < y - 1);
	}

	[Fact]
	public void HeroShootsWhereTheLeverAims()
	{
		PlayRun.StartAt(130);
		eu_hero hr = PlayRun.Hero;
		GameRun.Press("up+z*12");
		eu_bullet[] shots = PlayRun.Shots("bullet_hero");
		Assert.NotEmpty(shots);
		// Shots fired with up held must be more than 2 units above the hero and within 1 unit of
		// its x.
		Assert.All(shots, b => Assert.True(b.transform.position.y > hr.nowpos.y + 2 && System.Math.Abs(b.transform.position.x - hr.nowpos.x) < 1));
		Assert.All(shots, b => Assert.Equal("hero shot(Clone)", b.name));

		// Steady aim holds the hero in place and fires the charged pair.
		Host.Frames(60);
		float x = hr.nowpos.x;
		GameRun.Press("right+b+z*12");
		Assert.Equal(x, hr.nowpos.x, 2);
		// The charged shot must be more than 2 units to the right, the side the hero aims.
		Assert.Contains(PlayRun.Shots("bullet_hero"), b => b.name == "hero charged shot(Clone)" && b.transform.position.x > x + 2);
	}

	[Fact]
	public void ClawWhenAnEnemyIsInTheRingAndDodge()
	{
		PlayRun.StartAt(130);
		eu_hero hr = PlayRun.Hero;
		eu_enemy boss = PlayRun.Stage.pos_parts[5].GetComponent<eu_enemy>();
		// At 2 units from the hero, the boss (pos_parts[5]) falls inside the ring collider within
		// 3 frames.
		boss.transform.position = hr.nowpos + new Vector3(2, 0, 0);
		Host.Frames(3);
		Assert.True(hr.Col_Ring.iscollided > 0);
		Host.Type("z");
		Assert.True(PlayRun.Until(() => hr.sct == 100, 10));
		Host.Frames(2);
		Assert.StartsWith("slash", hr.anime[0].state);

		// The boss is moved 20 units away so the hero returns to sct 0 before the dodge.
		boss.transform.position = hr.nowpos + new Vector3(-20, 0, 0);
		Assert.True(PlayRun.Until(() => hr.sct == 0, 40));
		float x = hr.nowpos.x;
		Host.Type("escape");
		Assert.True(PlayRun.Until(() => hr.sct == 1000, 10));
		Host.Frames(6);
		Assert.Equal("dive", hr.anime[0].state);
		// The dodge must carry the hero more than 5 units in x within 6 frames.
		Assert.True(System.Math.Abs(hr.nowpos.x - x) > 5);
	}

	[Fact]
	public void AHitCostsLifeKnocksBackAndGivesInvulnerability()
	{
		PlayRun.StartAt(130);
		eu_hero hr = PlayRun.Hero;
		eu_enemy boss = PlayRun.Stage.pos_parts[5].GetComponent<eu_enemy>();
		// ShootHero puts a boss bullet 3 units to the hero's right, turned 180 degrees, so the
		// knockback in forcedmove points left.
		PlayRun.ShootHero(boss);
		Assert.True(PlayRun.Until(() => hr.sct == 3100, 20));
		Assert.Equal(900, hr.life);
		Assert.True(hr.forcedmove.x < 0);
		Host.Frames(2);
		Assert.Equal("damage1", hr.anime[0].state);
		Assert.True(PlayRun.Until(() => hr.sct == 0, 40));
		// With muteki above 170 back in sct 0, a second shot 10 frames later leaves life at 900.
		Assert.True(hr.muteki > 170);
		PlayRun.ShootHero(boss);
		Host.Frames(10);
		Assert.Equal(900, hr.life);
	}

	[Fact]
	public void DeathRestartsAtTheCheckpointWithHalfTheScoreAndOneMoreDeath()
	{
		PlayRun.StartAt(120, 2);
		ud_god god = GameRun.God;
		god.now_score = 1000;
		eu_hero hr = PlayRun.Hero;
		// Checkpoint 2 of stage 120 puts the hero at x 110.
		Assert.Equal(110, hr.nowpos.x, 1);
		// The hero comes out of the respawn box first.
		Assert.True(PlayRun.Until(() => hr.sct == 0, 100));
		// With life at 50, the next hit kills the hero, which leads to sct 5200 and a "SHI"
		// object.
		hr.life = 50;
		PlayRun.ShootHero(PlayRun.Stage.gams[2].GetComponent<eu_enemy>());
		Assert.True(PlayRun.Until(() => hr.sct == 5200, 30));
		Assert.True(GameObject.Find("SHI") != null);
		// Decide is taken only after 120 ticks of the death.
		GameRun.Press("z");
		Assert.Equal(1000, god.now_score);
		Host.Frames(120);
		GameRun.Press("z");
		Assert.True(PlayRun.Until(() => hr == null && GameObject.Find("localcontrol") != null && PlayRun.Stage.sct == 20, 200));
		Host.Frames(2);
		// After the restart, the score of 1000 is halved to 500. The death count is 1, checkpoint
		// 2 is kept, and a new hero stands at x 110 with 1000 life.
		Assert.Equal(500, god.now_score);
		Assert.Equal(1, god.deathcount);
		Assert.Equal(110, PlayRun.Hero.nowpos.x, 1);
		Assert.Equal(2, god.didCheckpointPassed);
		Assert.Equal(1000, PlayRun.Hero.life);
	}
}
