/*
 * Walks the title screen: the logo wait before decide works, the main menu wrapping between its
 * first and last entries, and Quit. It also walks the stage select, where only entry 0 starts a
 * game. The state of each menu item is read by name through GameRun.State, and the frame waits
 * give the menu animations time to settle.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void LogoWaitsThenMainMenuWrapsAndQuitEndsTheGame()
	{
		GameRun.Start();
		Host.Frames(60);
		GameRun.Press("z");
		// Before 90 ticks decide does nothing.
		Assert.Null(GameRun.State("Select Mission"));
		Host.Frames(40);
		GameRun.Press("z");
		Host.Frames(30);
		Assert.Equal("hover", GameRun.State("Select Mission"));
		GameRun.Press("up");
		// Pressing up from the first entry wraps to Quit and closes the previous entry's hover.
		Assert.Equal("hover", GameRun.State("Quit"));
		Assert.Equal("close", GameRun.State("Select Mission"));
		GameRun.Press("down");
		Assert.Equal("hover", GameRun.State("Select Mission"));
		GameRun.Press("up", "z");
		Assert.True(Host.Quitted);
	}

	[Fact]
	public void StageSelectStartsEntryZeroRefusesOthersAndGoesBack()
	{
		GameRun.Start();
		GameRun.ToMainMenu();
		GameRun.Press("z");
		Host.Frames(20);
		Assert.Equal("hover", GameRun.State("stage entry 0"));
		Assert.True(GameObject.Find("stage info 0") != null);

		GameRun.Press("down");
		Assert.Equal("hover", GameRun.State("stage entry 1"));
		AudioSource.Played.Clear();
		GameRun.Press("z");
		// The refused entry plays the se01 sound and the cursor stays on it.
		Assert.Contains(AudioSource.Played, p => p.StartsWith("se01"));
		Assert.Equal("hover", GameRun.State("stage entry 1"));

		GameRun.Press("x");
		Host.Frames(30);
		Assert.Equal("hover", GameRun.State("Select Mission"));
		Assert.True(GameObject.Find("stage info 1") == null);

		GameRun.Press("z");
		Host.Frames(20);
		// The entry last chosen is kept; the list wraps.
		Assert.Equal("hover", GameRun.State("stage entry 1"));
		GameRun.Press("up", "up");
		Assert.Equal("hover", GameRun.State("stage entry 6"));
		// The score and death count are set beforehand so the test can show that starting a stage
		// clears them.
		GameRun.God.now_score = 500;
		GameRun.God.deathcount = 2;
		GameRun.Press("down", "z");
		Assert.Equal("decide", GameRun.State("stage entry 0"));
		Host.Frames(15);
		// The fader starts 15 frames after the decide, and the play scene has replaced the title
		// 200 frames later.
		Assert.Equal("fadeout", GameRun.State("fader"));
		Host.Frames(200);
		Assert.Equal(TitleScenes.FirstStage, GameRun.God.nowstage);
		Assert.Equal(0, GameRun.God.now_score);
		Assert.Equal(0, GameRun.God.deathcount);
		Assert.Contains("eu_play", Host.LoadedScenes);
		Assert.DoesNotContain("eu_title", Host.LoadedScenes);
	}
}
