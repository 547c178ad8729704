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
}
