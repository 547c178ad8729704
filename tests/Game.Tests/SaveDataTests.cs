/*
 * Changes the effect volume in the customize menu and quits. It then reads the saved config XML,
 * starts again from the same folder and checks the menu's values.
 */
using System.IO;
using UnityEngine.UI;
using Xunit;

public class SaveDataTests
{
	[Fact]
	public void ChangedSettingIsSavedOnQuitAndComesBackAtTheNextStart()
	{
		string dir = GameRun.Start();
		GameRun.ToMainMenu();
		GameRun.Press("down", "z", "right", "right", "x", "down", "z");
		Assert.True(UnityEngine.Host.Quitted);
		string xml = File.ReadAllText(Path.Combine(dir, TitleScenes.ConfigFile));
		Assert.Contains("<sound_snd_vol>12</sound_snd_vol>", xml);

		GameRun.Start(dir);
		GameRun.ToMainMenu();
		GameRun.Press("down", "z");
		Assert.StartsWith("60\n", GameRun.Find<Text>("values").text);
	}
}
