using System;
using System.Linq;
using UnityEngine;

/// <summary>A run started at a stage as eu_maincontrol does it (ud_god's stage, then eu_play), and its objects.</summary>
static class PlayRun
{
	public static void StartAt(int stage, int checkpoint = 0)
	{
		GameRun.Start(scene: "eu_play");
		GameRun.God.nowstage = stage;
		GameRun.God.didCheckpointPassed = checkpoint;
		Until(() => GameObject.Find("localcontrol") != null, 60);
		Host.Frames(2);
	}
	public static eu_hero Hero => GameRun.Find<eu_hero>("hero");
	public static eu_maincontrol Main => GameRun.Find<eu_maincontrol>("maincontrol");
	public static eu_stage_seigyo Stage => GameRun.Find<eu_stage_seigyo>("localcontrol");
	/// <summary>Runs frames until the condition holds (false if it never did).</summary>
	public static bool Until(Func<bool> c, int max = 3000)
	{
		for (int i = 0; i < max; i++) { if (c()) return true; Host.Frame(); }
		return c();
	}
	public static T[] All<T>() where T : Component => (T[])UnityEngine.Object.FindObjectsOfType(typeof(T));
	public static eu_bullet[] Shots(string tag) => All<eu_bullet>().Where(b => b.gameObject.tag == tag).ToArray();
	/// <summary>Fires an enemy shot of the stage at the hero from 3 units to its right.</summary>
	public static void ShootHero(eu_enemy from)
	{
		Vector3 p = Hero.nowpos + new Vector3(3, 0.3f, 0);
		UnityEngine.Object.Instantiate(from.gams_blts[0], p, Quaternion.Euler(0, 0, 180));
	}
}
