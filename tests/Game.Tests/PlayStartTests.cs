using System.Linq;
using UnityEngine;
using Xunit;

public class PlayStartTests
{
	[Fact]
	public void SelectMissionLoadsThePlaySceneTheHeroAndStage110()
	{
		GameRun.Start();
		GameRun.ToMainMenu();
		GameRun.Press("z");
		Host.Frames(20);
		GameRun.Press("z");
		Assert.True(PlayRun.Until(() => Host.LoadedScenes.Contains("stage110")));
		Assert.Equal(new[] { "eu_play", "heroes", "stage110" }, Host.LoadedScenes);
		Host.Frames(5);
		Assert.Same(PlayRun.Hero, PlayRun.Main.hr);
		Assert.Same(PlayRun.Main, PlayRun.Stage.mainc);
		// Stage 110 starts with the helicopter intro: the hero is hidden and the camera on the anchor.
		Assert.Equal(1, PlayRun.Hero.Camera_FollowState);
		Assert.Equal(-22f, PlayRun.Main.Trs_Camera_Parent.position.y);
		Assert.True(GameObject.Find("torso") == null);
		Assert.Equal("fadein", GameRun.State("fader"));
		// Woken while the hero scene is loaded, a caller puts a fresh copy in its place.
		eu_hero hr = PlayRun.Hero;
		new GameObject("herocaller").AddComponent<eu_herocaller>();
		Host.Frames(2);
		Assert.Contains("heroes", Host.LoadedScenes);
		Assert.NotSame(hr, PlayRun.Hero);
	}
}
