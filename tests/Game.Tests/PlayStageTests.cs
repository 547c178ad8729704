/*
 * Checks stage flow in stages 110, 120 and 130: camera zones and waves tracked in the stage
 * controller's sct, checkpoints, the boss bonus, the result screens, the HUD and the camera. The
 * first test drives the game from the title with a Host script of waits and keys. The others start
 * at a stage and checkpoint through PlayRun and watch eu_stage_seigyo, eu_maincontrol and ud_god
 * as frames run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayStageTests
{
	/// <summary>From the start command's first scene to stage 120 with typed keys only, as in the README.</summary>
	[Fact]
	public void Stage110IsPlayedWithTypedKeysToTheNextStage()
	{
		GameRun.Start();
		Host.RunScript(new StringReader(string.Join("\n",
			"wait 100", "z", "wait 40", "z", "wait 30", "z", "wait 30", "z",
			"wait 1000", "z*200", "wait 900", "pos hero")));
		Assert.Equal(120, GameRun.God.nowstage);
		Assert.Contains("stage120", Host.LoadedScenes);
		Assert.True(GameRun.God.now_score >= 1000);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Stage120CameraZonesGateTheWavesAndSetCheckpoints()
	{
		PlayRun.StartAt(120);
		eu_maincontrol mc = PlayRun.Main;
		eu_stage_seigyo sg = PlayRun.Stage;
		Assert.True(PlayRun.Until(() => sg.Suitties[0].IsOnActivated == 1, 20));
		// Activating the first zone sets Hero_Limit[0] to (-20, -20).
		Assert.Equal(new Vector2(-20, -20), mc.Hero_Limit[0]);
		Assert.True(PlayRun.Until(() => PlayRun.Hero.sct == 0, 100));
		PlayRun.Hero.muteki = 100000; // unhurt by the first wave's shots on the way
		GameRun.Press("right*240");
		// Two hundred and forty rights carry the hero into the second zone. Hero_Limit[1].x
		// becomes 110, and sct 9 holds the wave.
		Assert.Equal(1, sg.Suitties[1].IsOnActivated);
		Assert.Equal(110, mc.Hero_Limit[1].x);
		Assert.Equal(9, sg.sct);
		// Setting life to -1 on every enemy ends the first part of the wave, so sct moves to 10
		// and a ball enemy follows.
		foreach (eu_enemy e in PlayRun.All<eu_enemy>()) e.life = -1;
		Assert.True(PlayRun.Until(() => sg.sct == 10, 800));
		Assert.True(PlayRun.Until(() => PlayRun.All<eu_enemy>().Any(e => e.enemytype == "ball"), 200));
		// The wave ends only once the spawner is gone and no enemy is left on screen.
		Assert.Equal(10, sg.sct);
		PlayRun.All<eu_enemy>().Single(e => e.enemytype == "ball").life = -1;
		Assert.True(PlayRun.Until(() => sg.sct == 20, 800));
		Host.Frames(2);
		// Reaching sct 20 sets checkpoint 2.
		Assert.Equal(2, GameRun.God.didCheckpointPassed);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Stage120EndsAtItsLastZoneAndTheStoryFollows()
	{
		// Checkpoint 4 starts the stage in sct 40, its last zone.
		PlayRun.StartAt(120, 4);
		Assert.Equal(40, PlayRun.Stage.sct);
		Assert.True(PlayRun.Until(() => PlayRun.Hero.sct == 0, 100));
		GameRun.Press("right*200");
		Assert.True(PlayRun.Until(() => Host.LoadedScenes.Contains("stage125_story"), 100));
		Assert.Equal(125, GameRun.God.nowstage);
	}

	[Fact]
	public void BossTimeBonusIsAddedAtTheMiniResult()
	{
		PlayRun.StartAt(130);
		eu_stage_seigyo sg = PlayRun.Stage;
		eu_enemy boss = sg.pos_parts[5].GetComponent<eu_enemy>();
		Assert.True(PlayRun.Until(() => sg.NowBoss == boss, 10));
		Host.Frames(10);
		// Once the boss is NowBoss, finalbossscore stands at 50000. Killed at once, the boss
		// leaves all 50000 for the mini result.
		Assert.Equal(50000, PlayRun.Main.finalbossscore);
		boss.life = -1;
		Assert.True(PlayRun.Until(() => GameObject.Find("mini result") != null, 400));
		Assert.True(sg.pos_parts[5] == null);
		Host.Frames(100);
		Assert.Equal("in", PlayRun.Main.anime[8].state);
		// now_score gains the 50000 bonus plus 1000, while the small result number shows only the
		// 50000.
		Assert.Equal(50000 + 1000, GameRun.God.now_score);
		Assert.Equal(50000, PlayRun.Main.nums_result_score_sml.allnum);
		Assert.True(PlayRun.Until(() => GameObject.Find("mini result") == null, 300));
		// Once the mini result closes, sct moves on to 11.
		Assert.True(PlayRun.Until(() => sg.sct == 11, 100));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ClearGemBringsTheBigResultThenTheNextStage()
	{
		PlayRun.StartAt(130, 3);
		GameRun.God.now_score = 1234;
		eu_stage_seigyo sg = PlayRun.Stage;
		// Checkpoint 3 of stage 130 starts the stage controller at sct 10000.
		Assert.Equal(10000, sg.sct);
		Assert.True(PlayRun.Until(() => GameObject.Find("clear gem") != null, 700));
		// The hero stands at the gem's place; it can be taken after 100 ticks.
		Assert.True(PlayRun.Until(() => GameObject.Find("big result") != null, 400));
		Host.Frames(130);
		Assert.Equal(1234, PlayRun.Main.nums_result_big_score.allnum);
		Assert.Equal("activate", GameRun.State("next"));
		GameRun.Press("z");
		// The "next" animator goes from activate to clicked on z. The ending then loads with
		// nowstage 10000.
		Assert.Equal("clicked", GameRun.State("next"));
		Assert.True(PlayRun.Until(() => Host.LoadedScenes.Contains("ending"), 100));
		Assert.Equal(10000, GameRun.God.nowstage);
	}

	[Fact]
	public void HudShowsScoreTimeAndLife()
	{
		PlayRun.StartAt(130);
		eu_maincontrol mc = PlayRun.Main;
		Assert.True(GameObject.Find("hud") != null);
		mc.AddScore(150);
		Host.Frames(2);
		// The score display counts up: 2 frames after adding 150 it shows between 1 and 149, and
		// 10 frames later it shows 150.
		Assert.InRange(mc.nums_score.allnum, 1, 149);
		Host.Frames(10);
		Assert.Equal(150, mc.nums_score.allnum);
		// One frame later now_frame is 3727 = 3600 + 2 * 60 + 7. Read as minutes, seconds and
		// frames at 60 frames a second, that is 1, 02 and 07, shown as 10207.
		GameRun.God.now_frame = 3600 + 120 + 7 - 1;
		Host.Frames(1);
		Assert.Equal(10207, mc.nums_time.allnum);
		PlayRun.Hero.life = 500;
		Host.Frames(60);
		// At 500 of 1000 life, the life bar pos_parts[10] shrinks to an x scale of 0.5.
		Assert.Equal(0.5f, mc.pos_parts[10].localScale.x, 2);
	}

	[Fact]
	public void CameraFollowsTheHeroInItsZoneAndShakes()
	{
		PlayRun.StartAt(130);
		eu_maincontrol mc = PlayRun.Main;
		Transform cam = Camera.main.transform;
		GameRun.Press("right*40");
		Host.Frames(30);
		// Inside the zone, the camera parent's x matches the hero's when both are rounded to whole
		// units.
		Assert.Equal(PlayRun.Hero.nowpos.x, mc.Trs_Camera_Parent.position.x, 0);
		GameRun.Press("right*150");
		Host.Frames(30);
		// The camera stops one view short of the zone's edge (50 - 20.35).
		Assert.Equal(29.65f, mc.Trs_Camera_Parent.position.x, 1);
		mc.CameraQuake(30, 2);
		Host.Frames(5);
		Assert.NotEqual(0f, mc.Trs_Camera_Quake.localPosition.x);
		// The quake moves Trs_Camera_Quake, so the camera's x departs from its parent's. Forty
		// frames later the offset is back at zero.
		Assert.NotEqual(mc.Trs_Camera_Parent.position.x, cam.position.x);
		Host.Frames(40);
		Assert.Equal(Vector3.zero, mc.Trs_Camera_Quake.localPosition);
	}
}
