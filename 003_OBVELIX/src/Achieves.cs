/*
 * Serializable data tree with a single AchieveData_moto under _dat, holding stage and character
 * unlock flags, play-time counters, three ranking tables and per-character plus general
 * statistics.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Achieves {
	public AchieveData_moto _dat;

	[System.Serializable]
	public class AchieveData_moto {
		public int stageavailable;
		public float credit_increase_time = 3f;
		public int creditnum = 1;
		public int kidounum;
		public int deathtime;
		/// <summary>
		/// 32 entries, with only index 0 unlocked by default; stage_unlocked_confirmed starts with
		/// the same pattern and is kept beside it index for index.
		/// </summary>
		public bool[] stage_unlocked = new bool[]{
			true,false,false,false,false,false,false,false,false,false,false,
			false,false,false,false,false,false,false,false,false,false,false,
			false,false,false,false,false,false,false,false,false,false
		};
		public bool[] stage_unlocked_confirmed = new bool[]{
			true,false,false,false,false,false,false,false,false,false,false,
			false,false,false,false,false,false,false,false,false,false,false,
			false,false,false,false,false,false,false,false,false,false
		};
		/// <summary>
		/// Default to all false, 22 entries each.
		/// </summary>
		public bool[] chr_unlocked = new bool[22];
		public bool[] chr_unlocked_confirmed = new bool[22];
		public bool[] hidden_items = new bool[12];
		/// <summary>
		/// k_second through k_day hold a running total split into seconds, minutes, hours and days.
		/// </summary>
		public float k_second;
		public int k_minute;
		public int k_hour;
		public int k_day;
		/// <summary>
		/// These arrays start as ten null slots, so any reader must create or load the rankingdata
		/// entries before touching their fields.
		/// </summary>
		public rankingdata[] rank_simple = new rankingdata[10];
		public rankingdata[] rank_hard = new rankingdata[10];
		public rankingdata[] rank_death = new rankingdata[10];

		public stat_gene stats_general;
		/// <summary>
		/// 20 slots, each null until assigned.
		/// </summary>
		public stat_character[] stats = new stat_character[20];
	}

	[System.Serializable]
	public class rankingdata {
		/// <summary>
		/// New entries start with this name and an empty nichiji string.
		/// </summary>
		public string namae = "MOF";
		public string nichiji = string.Empty;
		public long score;
		public int phase;
		public int type;
		public int stage;
	}

	[System.Serializable]
	public class stat_character {
		public long allscore;
		public int selected;
		public int cleared;
		public int kills;
		public int dies;
		public int atesushi;
		public float usetime;
	}
	[System.Serializable]
	public class stat_gene {
		public int booted;
		public int secretfind;
		public long allscore;
		public int selected;
		public int cleared;
		public int kills;
		public int dies;
		public int atesushi;
		public float usetime;
	}
}
