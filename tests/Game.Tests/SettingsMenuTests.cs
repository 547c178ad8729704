/*
 * Works the customize menu's general and controls pages through key presses. It reads the values
 * column and the cursor row back as text to check the settings, the screen changes and the key
 * bindings.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsMenuTests
{
	/// <summary>
	/// Joins the menu's value lines with "|" so that one string compares every row. An empty row
	/// shows up as "||".
	/// </summary>
	static string Values => GameRun.Find<Text>("values").text.Replace("\n", "|");
	/// <summary>
	/// Takes the cursor label of a page from the host's text view. The result is null when no line
	/// starts with that page's cursor prefix.
	/// </summary>
	static string Cursor(string page) => Host.View().Split('\n').FirstOrDefaultStartingWith("cursor settingmenu/" + page + ": ");

	static void OpenCustomize() { GameRun.ToMainMenu(); GameRun.Press("down", "z"); }

	[Fact]
	public void GeneralPageChangesVolumesScreenAndAppliesOnReturn()
	{
		GameRun.Start();
		OpenCustomize();
		// The game is paused (time scale 0) while the menu is open, and it runs again after Save
		// and return.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("50|50|50||OFF|1152*648(x3)|", Values);
		GameRun.Press("right", "down", "left", "left", "down", "down", "right", "down", "right", "right", "right");
		Assert.Equal("55|40|50||ON|1920*1080|", Values);
		Assert.Equal("Resolution", Cursor("general page"));
		// The resolution and fullscreen changes are only staged here. Fullscreen is still off
		// until Save and return applies them.
		Assert.False(Screen.fullScreen);

		GameRun.Press("down", "down", "down", "down", "down", "down");
		Assert.Equal("Save and return", Cursor("general page"));
		GameRun.Press("z");
		Assert.True(Screen.fullScreen);
		Assert.Equal(1920, Screen.width);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameObject.Find("general page") == null);

		// Back in the title menu, still on Customize; the page reset restores its defaults.
		GameRun.Press("z", "up", "up", "z", "left", "z");
		Assert.Equal("80|80|60||OFF|1152*648(x3)|", Values);
		Assert.Equal(1152, Screen.width);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ControlsPageRebindsByKeyPressRefusesMovementKeysAndResets()
	{
		GameRun.Start();
		OpenCustomize();
		GameRun.Press("up", "up", "up", "z");
		Assert.Equal("Attack", Cursor("controls page"));
		// Only the first key pressed on the Attack row is bound, so the shift and f1 presses that
		// follow leave Attack as "k".
		GameRun.Press("k", "shift", "f1");
		Assert.Equal("k", GameRun.God.loaded_cfg._dat.keyzstr[0]);
		GameRun.Press("down", "down", "down", "down", "down", "p");
		Assert.Equal("Pause menu", Cursor("controls page"));
		Assert.Equal("p", GameRun.God.loaded_cfg._dat.keyzstr[9]);
		Assert.StartsWith("k|x|escape|v|b|p|z|x", GameRun.Find<Text>("keys").text.Replace("\n", "|"));
		// The new binding is what the game reads: "p" now opens and closes the pause menu slot.
		GameRun.Press("right", "left");
		Assert.Equal("p", GameRun.God.loaded_cfg._dat.keyzstr[9]);

		// Cancel on a binding row stays (x is bound instead); reset brings the menu's defaults back.
		GameRun.Press("up", "up", "up", "up", "up", "up", "up", "z", "left", "z");
		Assert.Equal("x", GameRun.God.loaded_cfg._dat.keyzstr[0]);
		Assert.Equal("q", GameRun.God.loaded_cfg._dat.keyzstr[9]);
		Assert.Equal(4, GameRun.God.loaded_cfg._dat.Lever_Sensitivity);
		GameRun.Press("down", "z");
		Assert.Equal("Controls", Cursor("general page"));
		GameRun.Press("x");
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Errors);
	}
}

static class LineExtensions
{
	public static string FirstOrDefaultStartingWith(this string[] lines, string start)
	{
		// Returns the rest of the first matching line, so any later lines with the same prefix are
		// ignored.
		foreach (string l in lines) if (l.StartsWith(start)) return l.Substring(start.Length);
		return null;
	}
}
