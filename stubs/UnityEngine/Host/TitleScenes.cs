// Stand-in for the Unity scene eu_title, and for the parts every scene holds (the "god" manager,
// the main camera, a sound manager, the settings/pause menu). Scenes and art are not recreated:
// these are only the objects the scripts look up by name or tag or need wired, with blank art,
// named after what they are, and the serialized values the scene would have held.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class TitleScenes
{
	/// <summary>The scene's values of ud_god._FileName / _FileName_ach (files under Application.dataPath).</summary>
	public const string ConfigFile = "configs.xml", ProgressFile = "achieves.xml";
	/// <summary>The stage id that title entry 0 starts (eu_maincontrol: 110 is "stage110").</summary>
	public const int FirstStage = 110;

	public static GameObject Obj(string name, Transform parent = null, bool active = true, params Type[] types)
	{
		var g = new GameObject(name, types);
		// A scene holds a child at its local place: at the parent's origin until the builder moves it.
		if (parent != null) { g.transform.parent = parent; g.transform.localPosition = Vector3.zero; g.transform.localRotation = Quaternion.identity; }
		g.SetActive(active);
		return g;
	}
	static RectTransform Ui(string name, Transform parent) => (RectTransform)Obj(name, parent, true, typeof(RectTransform)).transform;
	static Text Label(string name, Transform parent, string text = "") { Text t = Ui(name, parent).gameObject.AddComponent<Text>(); t.text = text; return t; }

	/// <summary>The manager kept across scenes, tagged and named "god", with its settings and progress objects.</summary>
	public static ud_god God()
	{
		GameObject g = Obj("god");
		g.tag = "god";
		ud_god god = g.AddComponent<ud_god>();
		god._FileName = ConfigFile;
		god._FileName_ach = ProgressFile;
		god.loaded_cfg = new Configs { _dat = new Configs.ConfigData_moto() };
		god.loaded_ach = new Achieves { _dat = new Achieves.AchieveData_moto() };
		return god;
	}

	public static Camera MainCamera()
	{
		GameObject g = Obj("Main Camera", null, true, typeof(Camera));
		g.tag = "MainCamera";
		return g.GetComponent<Camera>();
	}

	/// <summary>A ud_soundmanager whose snd[i] are sound-effect ud_sound objects for the indices given.</summary>
	public static ud_soundmanager SoundManager(params int[] used)
	{
		GameObject g = Obj("soundmanager");
		ud_soundmanager sm = g.AddComponent<ud_soundmanager>();
		int n = 0;
		foreach (int i in used) n = Math.Max(n, i + 1);
		sm.snd = new ud_sound[n];
		string[] names = { "accept", "cancel", "hover", "question" };
		foreach (int i in used)
		{
			GameObject s = Obj("se" + i.ToString("00") + (i < names.Length ? " " + names[i] : ""), g.transform, true, typeof(AudioSource));
			sm.snd[i] = s.AddComponent<ud_sound>();
		}
		return sm;
	}

	/// <summary>The scene's music: "music_background", kept across scenes by ud_sound (korebgm 2) and started on awake (blank clip).</summary>
	public static void Music(int kyokuid)
	{
		GameObject g = Obj("music_background", null, true, typeof(AudioSource));
		g.GetComponent<AudioSource>().playOnAwake = true;
		ud_sound m = g.AddComponent<ud_sound>();
		m.korebgm = 2;
		m.kyokuid = kyokuid;
	}

	/// <summary>
	/// eu_settingmenu (Menutype 1: settings opened from the title; 0: the pause menu). gams: 0 frame,
	/// 1 pause page, 2 general page, 3 controls page, 5 confirm; the rows are the cursor targets
	/// Recttt (0-4 pause, 20-35 general, 40-51 controls, 90-91 confirm).
	/// </summary>
	public static eu_settingmenu SettingMenu(int menutype, ud_soundmanager sm)
	{
		GameObject root = Obj("settingmenu");
		eu_settingmenu m = root.AddComponent<eu_settingmenu>();
		m.Menutype = menutype;
		m.sndmg = sm;
		m.gams = new GameObject[6];
		m.anime = new Animator[1];
		m.texxx = new Text[6];
		m.RCurs = new RectTransform[5];
		m.Recttt = new RectTransform[92];
		Transform frame = Ui("menu frame", root.transform);
		m.gams[0] = frame.gameObject;
		m.anime[0] = frame.gameObject.AddComponent<Animator>();
		m.texxx[0] = Label("help", frame);
		Transform Page(int gi, string name, int cursor, int first, params string[] rows)
		{
			Transform p = Ui(name, root.transform);
			m.gams[gi] = p.gameObject;
			m.RCurs[cursor] = Ui("cursor", p);
			for (int r = 0; r < rows.Length; r++)
				if (rows[r] != null) { m.Recttt[first + r] = Ui(rows[r], p); m.Recttt[first + r].localPosition = new Vector3(0, -10 * (r + 1), 0); }
			return p;
		}
		Page(1, "pause page", 0, 0, "Resume", "Restart from checkpoint", "Restart chapter", "Settings", "Quit to title");
		Transform general = Page(2, "general page", 1, 20, "SE volume", "Voice volume", "Music volume", "Fullscreen", "Resolution",
			null, null, null, null, null, "Tutorial", "Cutscenes", "Voices in battle", "Controls", "Reset", "Save and return");
		m.texxx[1] = Label("values", general);
		Transform controls = Page(3, "controls page", 2, 40, "Attack", "Jump", "Dash", "Weapon switch", "Steady aim", "Pause menu",
			"Decide", "Cancel", "Pad type", "Stick threshold", "Reset", "Save and return");
		m.texxx[3] = Label("pad buttons", controls);
		m.texxx[4] = Label("keys", controls);
		m.texxx[5] = Label("pad type and threshold", controls);
		Page(5, "confirm", 4, 90, "Yes", "No");
		foreach (GameObject g in m.gams) g?.SetActive(false);
		return m;
	}

	[SceneBuilder("eu_title")]
	static void Title()
	{
		God();
		MainCamera();
		ud_soundmanager sm = SoundManager(0, 1, 2, 3, 10);
		Music(1);
		GameObject t = Obj("title");
		eu_titlegamen title = t.AddComponent<eu_titlegamen>();
		title.SoundManage = sm;
		title.sttmenu = SettingMenu(1, sm);
		title.NextStagenum = FirstStage;
		title.anime = new Animator[27];
		title.pos_pos = new Transform[6];
		title.gams = new GameObject[27];
		GameObject logo = Obj("logo", t.transform, true, typeof(Animator));
		title.anime[0] = logo.GetComponent<Animator>();
		Label("press decide", logo.transform, "press decide");
		GameObject ui = Obj("ui", t.transform);
		title.pos_pos[0] = ui.transform;
		title.gams[9] = ui;
		string[] items = { "Select Mission", "Customize", "Quit" };
		for (int i = 0; i < 3; i++) title.anime[10 + i] = Obj(items[i], ui.transform, true, typeof(Animator)).GetComponent<Animator>();
		GameObject select = Obj("stage select", ui.transform, true, typeof(Animator));
		title.anime[19] = select.GetComponent<Animator>();
		GameObject list = Obj("stage list", select.transform);
		title.pos_pos[5] = list.transform;
		for (int i = 0; i <= 6; i++)
		{
			title.anime[20 + i] = Obj("stage entry " + i, list.transform, true, typeof(Animator)).GetComponent<Animator>();
			title.gams[20 + i] = Obj("stage info " + i, select.transform, false);
		}
		title.fader = Obj("fader", t.transform, true, typeof(Animator)).GetComponent<Animator>();
		title.gams[10] = Obj("loading", t.transform, false);
	}
}
