/*
 * Drives the story scenes frame by frame through the test host: a cutscene whose slides are
 * skipped with the decide key, the typewriter caption component, the stage 125 story scene and the
 * ending roll. A test either starts at a stage through PlayRun or, through Load, starts the play
 * scene first and then loads a story scene. Presses are fed between counted frames, so the frame
 * counts set the timing that the assertions depend on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayStoryTests
{
	[Fact]
	public void CutsceneSlidesSkipByKeyAndSpeechBubblesTakeTurns()
	{
		PlayRun.StartAt(110);
		eu_maincontrol mc = PlayRun.Main;
		Assert.Equal(5000, mc.sct);
		Assert.True(GameObject.Find("slide 1") != null);
		Assert.Equal("in", GameRun.State("bubble 1"));
		Host.Frames(10);
		GameRun.Press("z");
		Assert.True(GameObject.Find("slide 1") == null && GameObject.Find("slide 2") != null);
		Host.Frames(10);
		GameRun.Press("z");
		Assert.Equal(0, mc.sct);
		Assert.True(PlayRun.Until(() => GameObject.Find("briefing") == null, 70));
		Assert.True(PlayRun.Until(() => GameObject.Find("bubble 2") != null, 150));
		Assert.Equal("out", GameRun.State("bubble 1"));
		Assert.Equal("in", GameRun.State("bubble 2"));
	}

	[Fact]
	public void TypewriterTextKeepsItsTextWhenDisabledMidReveal()
	{
		GameRun.Start();
		var g = new GameObject("caption", typeof(UnityEngine.UI.Text));
		var t = g.GetComponent<UnityEngine.UI.Text>();
		t.text = "abcd\nef";
		g.AddComponent<eu_textfader>();
		Host.Frames(4);
		// After four frames only part of "abcd\nef" shows, and the line break is kept in the
		// partial text.
		Assert.Equal("ab\n", t.text);
		// Turning the object off and on during the reveal must not leave the partial text behind.
		// Twenty frames later the full text is back.
		g.SetActive(false);
		g.SetActive(true);
		Host.Frames(20);
		Assert.Equal("abcd\nef", t.text);
	}

	static void Load(string scene, int stage)
	{
		// The play scene is started first so that the shared game object holding nowstage exists
		// before the story scene is loaded.
		GameRun.Start(scene: "eu_play");
		Host.Frames(1);
		GameRun.God.nowstage = stage;
		SceneManager.LoadScene(scene);
		Host.Frames(2);
	}

	[Fact]
	public void Story125AdvancesByDecideThenStage130Loads()
	{
		Load("stage125_story", 125);
		Assert.True(GameObject.Find("picture 0") != null);
		Host.Frames(290);
		Assert.True(GameObject.Find("caption 1") != null);
		int presses = 0;
		while (!Host.LoadedScenes.Contains("eu_play") && presses++ < 40) { GameRun.Press("z"); Host.Frames(25); }
		// Thirteen captions, each taken by one press.
		Assert.InRange(presses, 13, 14);
		Host.Frames(40);
		Assert.Equal(130, GameRun.God.nowstage);
		Assert.Contains("stage130", Host.LoadedScenes);
	}

	[Fact]
	public void EndingRollsFasterWhileDecideIsHeldThenTheTitle()
	{
		Load("ending", 10000);
		Host.Frames(810);
		Transform roll = GameObject.Find("staff roll").transform;
		float y = roll.localPosition.y;
		Host.Frames(10);
		// At normal speed the roll moves 6 units in 10 frames. The 40 held frames that follow
		// bring it exactly to 0.
		Assert.Equal(y + 6, roll.localPosition.y, 1);
		GameRun.Press("z*40");
		Assert.Equal(0f, roll.localPosition.y);
		Host.Frames(50);
		GameRun.Press("z");
		Assert.True(PlayRun.Until(() => Host.LoadedScenes.Contains("eu_title"), 40));
		// Leaving the ending for the title resets the stage number to 0.
		Assert.Equal(0, GameRun.God.nowstage);
	}
}
