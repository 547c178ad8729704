// Stand-in for the Unity scenes of a run: eu_play (it calls in heroes), heroes (main control,
// camera, HUD, results, pause menu, and the hero with its parts, which main control holds), the
// stages 110, 120 and 130, the story scene 125 and the ending. Scenes and art are not recreated:
// these are only the objects the scripts look up by name or need wired, and for each enemy,
// spawner, bullet spawner, checkpoint, camera zone and gem that a stage script wakes or moves, one
// plain object of that kind with blank art; a floor box stands under each stage. Prefabs are kept under an inactive "prefabs" object, as Unity keeps assets.
using System;
using System.Linq;
using UnityEngine;
using static TitleScenes;

public static class PlayScenes
{
	/// <summary>The stage that follows each stage or story scene (eu_stage_seigyo.Nextstage_Num, eu_story.NextStagenum).</summary>
	public const int AfterStage120 = 125, AfterStory125 = 130, AfterStage130 = 10000;

	static GameObject At(string name, Transform parent, float x, float y, bool active = true, params Type[] types)
	{
		GameObject g = Obj(name, parent, active, types);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}
	static Collider2D Box(GameObject g, float w, float h, bool trigger = true)
	{
		Collider2D c = g.AddComponent<Collider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
		return c;
	}
	static Animator Anim(string name, Transform parent, bool active = true) => Obj(name, parent, active, typeof(Animator)).GetComponent<Animator>();
	static Transform PrefabHolder() => Obj("prefabs", null, false).transform;

	/// <summary>A short-lived effect (explosion, hit spark, landing dust).</summary>
	static GameObject Effect(string name, Transform holder, int life = 20)
	{
		GameObject g = Obj(name, holder, true, typeof(SpriteRenderer));
		g.AddComponent<eu_eff>().lifetime = life;
		return g;
	}

	/// <summary>A bullet (eu_bullet) tagged bullet_hero or bullet_enemy, flying along its +X.</summary>
	static GameObject Bullet(string name, Transform holder, string tag, float spd, int atk, int life, GameObject hit)
	{
		GameObject g = Obj(name, holder, true, typeof(SpriteRenderer), typeof(Rigidbody2D));
		g.tag = tag;
		Box(g, 0.6f, 0.6f);
		eu_bullet b = g.AddComponent<eu_bullet>();
		b.spd = spd; b.atk = atk; b.lifetime = life; b.SoundNum = 20; b.eff_hit_every = hit;
		return g;
	}

	static ud_soundmanager PlaySounds() => SoundManager(Enumerable.Range(0, 85).ToArray());

	/// <summary>
	/// A ud_numbers display with its 14 digit sprites and, for the timer, 4 separators; the digits
	/// start as the scene shows 0 (ud_numbers redraws only on a change).
	/// </summary>
	static ud_numbers Numbers(string name, Transform parent, bool timer = false)
	{
		GameObject g = Obj(name, parent);
		ud_numbers n = g.AddComponent<ud_numbers>();
		n.timermode = timer;
		for (int i = 0; i < 10; i++) n.suuji_texture[i] = new Sprite { name = i.ToString() };
		for (int i = 0; i < 14; i++)
		{
			n.suujisp[i] = Obj("digit " + i, g.transform, i <= n.zerokeshi_keta, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			n.suujisp[i].sprite = n.suuji_texture[0];
			n.suujisp[i].transform.localPosition = new Vector3(-n.suujispace * i, 0, 0);
		}
		for (int i = 0; i < 4; i++) n.suujisp_timer[i] = Obj("separator " + i, g.transform, true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		for (int i = 0; i < 4; i++) n.suujicol[i] = Color.white;
		return n;
	}

	/// <summary>eu_play only calls in the heroes scene, which holds the main control and the hero together.</summary>
	[SceneBuilder("eu_play")]
	static void Play()
	{
		if (GameObject.Find("god") == null) God();
		Obj("herocaller").AddComponent<eu_herocaller>();
	}

	/// <summary>The common play scene: main control, camera, HUD, results, pause menu and the hero.</summary>
	[SceneBuilder("heroes")]
	static void Heroes()
	{
		eu_maincontrol mc = MainControl();
		Hero(mc);
	}

	static eu_maincontrol MainControl()
	{
		ud_soundmanager sm = PlaySounds();
		GameObject m = Obj("maincontrol");
		eu_maincontrol mc = m.AddComponent<eu_maincontrol>();
		mc.SoundManage = sm;
		mc.Hero_Limit = new[] { new Vector2(-99990, -99990), new Vector2(99990, 99990) };
		mc.Camera_Limit = new[] { new Vector2(-99990, -99990), new Vector2(99990, 99990) };
		mc.anime = new Animator[9];
		mc.gams = new GameObject[14];
		mc.pos_pos = new Transform[14];
		mc.pos_parts = new Transform[11];
		// The camera: follow point, shake offset, then the camera itself.
		GameObject cam = Obj("camera parent");
		mc.Trs_Camera_Parent = mc.pos_pos[1] = cam.transform;
		mc.Trs_Camera_Quake = Obj("camera quake", cam.transform).transform;
		GameObject main = Obj("Main Camera", mc.Trs_Camera_Quake, true, typeof(Camera));
		main.tag = "MainCamera";
		mc.Blood_Green = Obj("blood green", m.transform, true, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		mc.Blood_Red = Obj("blood red", m.transform, true, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		mc.anime[1] = Anim("fader", m.transform);
		// HUD: score, time and life gauge.
		GameObject hud = Obj("hud", m.transform, false);
		mc.gams[3] = hud;
		mc.nums_score = Numbers("score", hud.transform);
		mc.nums_time = Numbers("time", hud.transform, true);
		mc.pos_parts[10] = Obj("life gauge", hud.transform, true, typeof(SpriteRenderer)).transform;
		mc.gams[9] = Obj("SHI", m.transform, false, typeof(SpriteRenderer));
		GameObject mini = Obj("mini result", m.transform, false, typeof(Animator));
		mc.gams[11] = mini;
		mc.anime[8] = mini.GetComponent<Animator>();
		mc.nums_result_score_sml = Numbers("boss bonus", mini.transform);
		GameObject big = Obj("big result", m.transform, false);
		mc.gams[10] = big;
		mc.nums_result_big_score = Numbers("result score", big.transform);
		mc.nums_result_big_time = Numbers("result time", big.transform, true);
		mc.nums_result_big_deaths = Numbers("result deaths", big.transform);
		// The result's button list (eu_menues), live while the result shows.
		eu_menues menu = Obj("result buttons", big.transform).AddComponent<eu_menues>();
		menu.IsActive = true;
		menu.btns = new[] { new eu_buttons { gams = Obj("next", menu.transform, true, typeof(Animator)) } };
		GameObject gem = Obj("clear gem", null, false, typeof(SpriteRenderer));
		gem.AddComponent<eu_gem>();
		mc.gams[13] = gem;
		mc.pos_pos[13] = gem.transform;
		eu_settingmenu pause = SettingMenu(0, sm);
		pause.mainc = mc;
		mc.sttmenu = pause;
		return mc;
	}

	static void Hero(eu_maincontrol mc)
	{
		Transform holder = PrefabHolder();
		GameObject h = Obj("hero");
		Box(h, 1, 2);
		eu_hero hr = h.AddComponent<eu_hero>();
		hr.chrcon = h.AddComponent<Prime31.CharacterController2D>();
		hr.mainc = mc;
		mc.pos_pos[0] = h.transform;
		hr.SoundManage = mc.SoundManage;
		hr.gravity_enabled = true;
		hr.spd = 16; hr.gravity_add = 2.4f; hr.gravity_jump = 40;
		hr.anime = new Animator[7];
		hr.pos_parts = new Transform[6];
		hr.pos_pos = new Transform[11];
		hr.gams = new GameObject[16];
		hr.gams_blts = new GameObject[6];
		hr.sprrenn = new SpriteRenderer[2];
		hr.gams[0] = h;
		hr.flipper = Obj("flipper", h.transform).transform;
		GameObject body = Obj("body", hr.flipper, true, typeof(Animator), typeof(SpriteRenderer));
		hr.anime[0] = body.GetComponent<Animator>();
		hr.sprrenn[0] = body.GetComponent<SpriteRenderer>();
		hr.gams[4] = Obj("legs", hr.flipper, true, typeof(SpriteRenderer));
		hr.gams[5] = Obj("torso", hr.flipper, true, typeof(SpriteRenderer));
		hr.pos_parts[2] = Obj("arm", hr.flipper).transform;
		// Aim: the muzzles turn with pos_parts[1]; pos_pos[1] is jittered before each shot.
		hr.pos_parts[1] = At("aim", h.transform, 0, 0.3f).transform;
		hr.pos_pos[1] = Obj("muzzle jitter", hr.pos_parts[1]).transform;
		hr.pos_pos[10] = At("muzzle", hr.pos_pos[1], 1.5f, 0).transform;
		hr.pos_pos[9] = At("muzzle 2", hr.pos_pos[1], 1.5f, 0.4f).transform;
		hr.pos_parts[3] = At("sight", h.transform, 0, 0.3f).transform;
		hr.sprrenn[1] = Obj("muzzle flash", hr.pos_parts[1], true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		hr.pos_parts[5] = Obj("stick", h.transform).transform;
		hr.pos_pos[0] = Obj("blood point", h.transform).transform;
		hr.pos_pos[6] = At("gem hold", h.transform, 0, 2).transform;
		GameObject ring = Obj("ring", h.transform, true, typeof(Animator));
		Box(ring, 6, 5);
		hr.Col_Ring = ring.AddComponent<eu_collidetest>();
		hr.Col_Ring.hr = hr;
		hr.anime[1] = ring.GetComponent<Animator>();
		GameObject box = Obj("respawn box", h.transform, false, typeof(Animator));
		hr.gams[2] = box;
		hr.anime[3] = box.GetComponent<Animator>();
		hr.anime[5] = Anim("death flash", h.transform);
		hr.anime[6] = Anim("defeat flash", h.transform);
		hr.gams[9] = Obj("dead body", h.transform, false, typeof(SpriteRenderer));
		GameObject push = Obj("pushhantei", h.transform, true, typeof(Rigidbody2D));
		hr.pushhantei = push.GetComponent<Rigidbody2D>();
		hr.gams[1] = push;
		body.AddComponent<eu_g_flash>().bas = hr;
		// Prefabs: landing dust and the shots (0-1 normal pair, 2-3 charged pair, 4-5 second type).
		hr.gams[8] = Effect("landing dust", holder);
		GameObject hit = Effect("hit spark", holder, 8);
		hr.gams_blts[0] = hr.gams_blts[1] = Bullet("hero shot", holder, "bullet_hero", 60, 100, 60, hit);
		hr.gams_blts[2] = hr.gams_blts[3] = Bullet("hero charged shot", holder, "bullet_hero", 70, 200, 60, hit);
		hr.gams_blts[4] = hr.gams_blts[5] = Bullet("hero shot 2", holder, "bullet_hero", 50, 150, 60, hit);
	}

	/// <summary>What every stage scene shares: the floor, "localcontrol" and the prefabs of its enemies.</summary>
	sealed class Stage
	{
		public eu_stage_seigyo sg;
		public ud_soundmanager sm;
		public Transform holder;
		public GameObject shot, explosion, burst, debris;
	}

	static Stage NewStage(float floorY, int next)
	{
		var s = new Stage();
		s.sm = GameObject.Find("maincontrol").GetComponent<eu_maincontrol>().SoundManage;
		GameObject floor = At("floor", null, 0, floorY - 1);
		floor.layer = 13;
		Box(floor, 4000, 2, false);
		GameObject lc = Obj("localcontrol");
		s.sg = lc.AddComponent<eu_stage_seigyo>();
		s.sg.SoundManage = s.sm;
		s.sg.Nextstage_Num = next;
		s.holder = PrefabHolder();
		s.explosion = Effect("explosion", s.holder, 30);
		// The last blast of a death: a burst that lets out explosions for half a second.
		s.burst = Obj("explosion burst", s.holder);
		eu_exp_emitter ex = s.burst.AddComponent<eu_exp_emitter>();
		ex.exp_main = s.explosion;
		ex.emit_pos = s.burst.transform;
		s.debris = Obj("debris", s.holder, true, typeof(SpriteRenderer));
		Box(s.debris, 0.5f, 0.5f);
		s.debris.AddComponent<eu_phys_fake>();
		s.shot = Bullet("enemy shot", s.holder, "bullet_enemy", 20, 100, 300, Effect("enemy hit spark", s.holder, 8));
		return s;
	}

	/// <summary>
	/// An enemy of the given enemytype: the root is what it destroys (ObjToDestroy), gams[5] is its
	/// bullet spawner (woken for each attack), pos_pos[10-15] its missile muzzles.
	/// </summary>
	static eu_enemy Enemy(Stage s, string type, Transform parent, float x, float y, int life, bool active, bool walks = true)
	{
		GameObject g = At("enemy " + type, parent, x, y, active);
		g.tag = "enemy";
		Box(g, 2, 2);
		eu_enemy e = g.AddComponent<eu_enemy>();
		if (walks) e.chrcon = g.AddComponent<Prime31.CharacterController2D>();
		e.enemytype = type;
		e.life = life;
		e.soten = life >= 1000 ? 1000 : 100;
		e.spd = 6; e.spd2 = 10; e.gravity_add = 1.2f; e.gravity_jump = 30;
		e.gravity_enabled = walks && type != "fly" && type != "drone" && type != "spider";
		e.ObjToDestroy = g;
		e.SoundManage = s.sm;
		e.anime = new[] { Anim("body", g.transform), Anim("wings", g.transform) };
		e.flipper = e.anime[0].transform;
		e.pos_parts = new Transform[6];
		for (int i = 0; i < 6; i++) e.pos_parts[i] = Obj("part " + i, g.transform).transform;
		e.pos_pos = new Transform[16];
		e.pos_pos[0] = g.transform;
		e.pos_pos[5] = At("gun", g.transform, 0, 0.5f).transform;
		e.pos_pos[6] = At("mouth", g.transform, 0, 1).transform;
		e.pos_pos[7] = At("hand", g.transform, 1, 0).transform;
		for (int i = 10; i < 16; i++)
		{
			e.pos_pos[i] = At("missile muzzle " + (i - 10), g.transform, 0, 1).transform;
			e.pos_pos[i].localRotation = Quaternion.Euler(0, 0, 30 * (i - 10));
		}
		e.gams = new GameObject[18];
		GameObject gun = Obj("bullet spawner", e.pos_pos[5], false);
		eu_bulletspawner bs = gun.AddComponent<eu_bulletspawner>();
		bs.bullettype[0] = s.shot;
		bs.waynum = 3; bs.wayspread = 30; bs.speeed = 20; bs.singleshot = true; bs.soundnum = 40;
		e.gams[5] = gun;
		e.gams[6] = Obj("core", g.transform, false, typeof(SpriteRenderer));
		e.gams_blts = Enumerable.Repeat(s.shot, 16).ToArray();
		e.DeathEffect = Enumerable.Repeat(s.explosion, 10).ToArray();
		e.DeathEffect[0] = s.burst;
		e.DeathEffect_pos = new[] { Obj("death point", g.transform).transform, Obj("explosion point", g.transform).transform };
		e.hahens = new[] { s.debris };
		if (type == "sylvia1" || type == "bigcani" || type == "spider") e.sct = -1;
		return e;
	}

	static eu_spawner Spawner(Stage s, string name, float x, float y, float z, GameObject pref)
	{
		GameObject g = Obj(name, null, false);
		g.transform.position = new Vector3(x, y, z);
		eu_spawner sp = g.AddComponent<eu_spawner>();
		sp.sg = s.sg;
		sp.pref = pref;
		return sp;
	}

	static eu_cameralimitter Zone(string name, float x, float width)
	{
		GameObject g = At(name, null, x, 0);
		g.transform.localScale = new Vector3(width, 40, 1);
		return g.AddComponent<eu_cameralimitter>();
	}

	static Transform[] Checkpoints(params float[] xs)
	{
		var t = new Transform[xs.Length];
		for (int i = 0; i < xs.Length; i++) t[i] = At("checkpoint " + i, null, xs[i], 0).transform;
		return t;
	}

	[SceneBuilder("stage110")]
	static void Stage110()
	{
		Stage s = NewStage(-34, 120);
		Music(110);
		eu_stage_seigyo sg = s.sg;
		sg.gams = new GameObject[3];
		sg.pos_pos = new Transform[3];
		sg.pos_parts = new Transform[1];
		sg.gams_blts = new[] { s.shot, s.shot };
		// The three volleys come down from the sky.
		for (int i = 0; i < 3; i++)
		{
			sg.pos_pos[i] = At("volley " + i, sg.transform, -10 + 10 * i, -18).transform;
			sg.pos_pos[i].rotation = Quaternion.Euler(0, 0, 270);
		}
		sg.pos_parts[0] = sg.transform;
		// Where the camera looks during the helicopter intro (eu_maincontrol finds it by name).
		At("scenematic_campos", null, 0, -22);
		// The tutorial boss: gams[1] is what must be destroyed, gams[2] the boss woken in section 10.
		GameObject boss = At("tutorial boss", null, 14, -33);
		sg.gams[1] = boss;
		eu_enemy e = Enemy(s, "tutorial", boss.transform, 0, 0, 1500, false, false);
		e.ObjToDestroy = boss;
		sg.gams[2] = e.gameObject;
		// The intro slides and the pilot's speech bubbles.
		GameObject cs = Obj("briefing");
		eu_cutscenes cut = cs.AddComponent<eu_cutscenes>();
		cut.fadeanim = Anim("mask", cs.transform);
		cut.cutss_list = new cutscene_property[2];
		for (int i = 0; i < 2; i++)
			cut.cutss_list[i] = new cutscene_property { gams = Obj("slide " + (i + 1), cs.transform, false), nextsct = i + 1, toend = i == 1 };
		GameObject talk = Obj("pilot talk");
		eu_serifu_seigyo se = talk.AddComponent<eu_serifu_seigyo>();
		se.Serifu_objs = new serifues[2];
		for (int i = 0; i < 2; i++)
			se.Serifu_objs[i] = new serifues { ser = Anim("bubble " + (i + 1), talk.transform, false), duration = 150 };
	}

	[SceneBuilder("stage120")]
	static void Stage120()
	{
		Stage s = NewStage(-1, AfterStage120);
		Music(120);
		eu_stage_seigyo sg = s.sg;
		sg.anime = new[] { Anim("go sign", sg.transform) };
		sg.gams = new GameObject[21];
		sg.pos_parts = new Transform[2];
		sg.pos_parts[0] = sg.pos_parts[1] = sg.transform;
		// Camera zones overlap so the hero can pass from one into the next.
		sg.Suitties = new eu_cameralimitter[6];
		sg.Suitties[0] = Zone("camera zone 0", 20, 80);
		for (int k = 1; k < 6; k++) sg.Suitties[k] = Zone("camera zone " + k, 50 * k + 25, 70);
		sg.Checkpointtt = Checkpoints(0, 60, 110, 160, 210, 260, 270, 280, 290);
		sg.gams[0] = Enemy(s, "army", null, 30, 0, 300, false).gameObject;
		sg.gams[20] = Enemy(s, "fly", null, 40, 4, 200, false).gameObject;
		GameObject ball = Enemy(s, "ball", s.holder, 0, 0, 300, true).gameObject;
		sg.gams[1] = Spawner(s, "spawner", 85, 0, 1, ball).gameObject;
		sg.gams[2] = Enemy(s, "scissor", null, 150, 0, 300, false).gameObject;
		sg.gams[3] = Enemy(s, "army", null, 195, 0, 300, false).gameObject;
		eu_enemy boss = Enemy(s, "bigcani", null, 185, 8, 3000, false);
		sg.gams[15] = boss.gameObject;
		sg.pos_parts[1] = boss.transform;
		sg.gams[16] = Spawner(s, "spawner 2", 200, 0, 2, ball).gameObject;
		sg.gams[4] = Enemy(s, "spider", null, 230, 0, 200, false).gameObject;
	}

	[SceneBuilder("stage130")]
	static void Stage130()
	{
		Stage s = NewStage(-1, AfterStage130);
		Music(130);
		eu_stage_seigyo sg = s.sg;
		sg.gams = new GameObject[22];
		sg.pos_pos = new Transform[2];
		sg.pos_parts = new Transform[6];
		sg.pos_pos[1] = sg.transform;
		sg.Suitties = new[] { Zone("camera zone 0", 0, 100) };
		sg.Checkpointtt = Checkpoints(0, 0, 0, 0);
		eu_enemy sylvia = Enemy(s, "sylvia1", null, 20, 0, 3000, false);
		sg.gams[5] = sylvia.gameObject;
		sg.pos_parts[5] = sylvia.transform;
		GameObject fly = Enemy(s, "fly", s.holder, 0, 0, 200, true).gameObject;
		sg.gams[21] = Spawner(s, "spawner", -20, 5, 2, fly).gameObject;
		eu_enemy big = Enemy(s, "bigcani", null, 20, 10, 3000, false);
		sg.gams[6] = sg.gams[10] = big.gameObject;
		sg.gams[11] = Enemy(s, "drone", null, -30, 6, 200, false).gameObject;
		sg.gams[12] = Enemy(s, "drone", null, 30, 6, 200, false).gameObject;
		eu_spawner gem = Spawner(s, "clear gem spawner", 0, 0, 2, null);
		gem.EmitGem = true;
		sg.ClearGem_Spawner = gem.gameObject;
	}

	/// <summary>eu_story with its fader and the captions and pictures it wakes by number.</summary>
	static eu_story Story(int next, params int[] shown)
	{
		GameObject g = Obj("story");
		eu_story st = g.AddComponent<eu_story>();
		st.NextStagenum = next;
		st.SoundManage = SoundManager(0, 1, 2, 3, 4);
		st.fader = Anim("fader", g.transform);
		st.gams = new GameObject[44];
		foreach (int i in shown) st.gams[i] = Obj((i % 10 == 0 ? "picture " : "caption ") + i, g.transform, false, typeof(SpriteRenderer));
		return st;
	}

	[SceneBuilder("stage125_story")]
	static void Story125()
	{
		eu_story st = Story(AfterStory125, 0, 1, 10, 11, 12, 13, 14, 20, 21, 22, 30, 31, 32, 33, 40, 41, 42, 43);
		st.anime = new Animator[5];
		st.anime[3] = Anim("rise 1", st.transform);
		st.anime[4] = Anim("rise 2", st.transform);
		st.sprrenn = new[] { st.gams[14].GetComponent<SpriteRenderer>() };
		st.spr_flame = new[] { new Sprite { name = "flame" } };
	}

	[SceneBuilder("ending")]
	static void Ending()
	{
		eu_story st = Story(0, 1);
		st.stafrrr = (RectTransform)Obj("staff roll", st.transform, true, typeof(RectTransform)).transform;
		st.stafrrr.localPosition = new Vector3(0, -300, 0);
	}
}
