/*
 * Checks the pause menu in stage runs. Paused presses q and expects timeScale 0 and a "pause page"
 * object. The tests then walk the menu with up, down, z, x and q to resume, open the settings,
 * restart from the checkpoint and quit to the title.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayPauseTests
{
	static void Paused()
	{
		GameRun.Press("q");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameObject.Find("pause page") != null);
	}

	[Fact]
	public void PauseStopsPlayAndResumes()
	{
		PlayRun.StartAt(130);
		Assert.True(PlayRun.Until(() => PlayRun.Hero.sct == 0, 20));
		Paused();
		int grd = PlayRun.Hero.grd;
		GameRun.Press("right*20");
		// An unchanged grd after twenty rights shows that play stops while paused.
		Assert.Equal(grd, PlayRun.Hero.grd);
		GameRun.Press("q");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameObject.Find("pause page") == null);
		Paused();
		GameRun.Press("z");
		Assert.Equal(1f, Time.timeScale);
		Host.Frames(2);
		Assert.True(PlayRun.Hero.grd > grd);
	}

	[Fact]
	public void RestartFromCheckpointAndSettingsFromThePause()
	{
		PlayRun.StartAt(120, 3);
		Paused();
		GameRun.Press("down", "down");
		GameRun.Press("z");
		Assert.True(GameObject.Find("general page") != null);
		// Leaving the settings goes back to the pause menu.
		GameRun.Press("q");
		Assert.True(GameObject.Find("pause page") != null);
		GameRun.Press("down", "z");
		// Restarting counts a death, and the stage controller comes back at sct 30 for checkpoint
		// 3.
		Assert.True(PlayRun.Until(() => GameRun.God.deathcount == 1, 5));
		Assert.True(PlayRun.Until(() => PlayRun.Stage != null && PlayRun.Stage.sct == 30, 100));
	}

	[Fact]
	public void QuitToTitleAsksFirst()
	{
		PlayRun.StartAt(130);
		Paused();
		GameRun.Press("up", "z");
		Assert.True(GameObject.Find("confirm") != null);
		GameRun.Press("x");
		Assert.True(GameObject.Find("confirm") == null);
		// x closes the confirm box and leaves stage130 loaded.
		Assert.Contains("stage130", Host.LoadedScenes);
		GameRun.Press("up", "z", "z");
		Assert.True(PlayRun.Until(() => Host.LoadedScenes.Contains("eu_title"), 100));
		// Quitting to the title resets nowstage to 1 and timeScale to 1.
		Assert.Equal(1, GameRun.God.nowstage);
		Assert.Equal(1f, Time.timeScale);
	}
}
