using UnityEngine;
using Xunit;

public class SoundTests
{
	[Fact]
	public void SoundManagerPlaysOncePerFrameAtTheConfiguredVolume()
	{
		GameRun.Start();
		Host.Frames(2);
		ud_soundmanager sm = GameRun.Find<ud_soundmanager>("soundmanager");
		GameRun.God.loaded_cfg._dat.sound_snd_vol = 20;
		Host.Frame();
		AudioSource.Played.Clear();
		sm.playsnd(2);
		sm.playsnd(2);
		Host.Frame();
		Assert.Equal(new[] { "se02 hover (volume 1.00)" }, AudioSource.Played);
		// Within 0.03 s the same sound does not play again.
		sm.playsnd(2);
		Host.Frame();
		Assert.Single(AudioSource.Played);
		sm.playsnd(2);
		Host.Frame();
		Assert.Equal(2, AudioSource.Played.Count);
	}

	[Fact]
	public void SceneMusicPlaysAtTheMusicVolumeAndOnceAcrossScenes()
	{
		GameRun.Start();
		GameRun.God.loaded_cfg._dat.sound_msc_vol = 4;
		Host.Frames(2);
		Assert.Equal(new[] { "music_background_playing (volume 0.20)" }, AudioSource.Played);
		GameRun.God.loaded_cfg._dat.sound_msc_vol = 20;
		Host.Frame();
		Assert.Equal(1f, GameRun.Find<AudioSource>("music_background_playing").volume);
		// The title again: its copy of the same music removes itself and the playing one goes on.
		Host.LoadNow("eu_title");
		Host.Frames(2);
		Assert.Single(AudioSource.Played);
		Assert.Single(Host.AllObjects(), o => o.name.StartsWith("music_background"));
	}
}
