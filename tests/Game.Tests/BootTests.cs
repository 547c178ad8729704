using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void GodLoadsSavedDataCountsLaunchAndPlayTimeAndStaysOne()
	{
		string dir = GameRun.Start();
		GameRun.God.loaded_cfg._dat.sound_msc_vol = 7;
		GameRun.Quit();

		GameRun.Start(dir);
		Host.Frames(120);
		ud_god god = GameRun.God;
		Assert.Equal(7, god.loaded_cfg._dat.sound_msc_vol);
		Assert.Equal(2, god.loaded_ach._dat.kidounum);
		Assert.InRange(god.loaded_ach._dat.k_second, 1.9f, 2.1f);
		Assert.Contains("<kidounum>2</kidounum>", File.ReadAllText(Path.Combine(dir, TitleScenes.ProgressFile)));
		// The 10-slot key arrays: input polling runs without errors.
		Assert.Empty(Host.Errors);

		// A later scene brings its own "god": the first one survives, the copy destroys itself.
		SceneManager_LoadTitleAgain();
		Assert.Single(GameObject.FindGameObjectsWithTag("god"));
		Assert.Same(god, GameRun.God);
	}

	static void SceneManager_LoadTitleAgain()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("eu_title");
		Host.Frames(2);
	}
}
