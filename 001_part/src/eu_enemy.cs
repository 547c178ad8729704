/*
 * Runs every enemy kind in a stage as a frame-by-frame state machine on top of ud_basic. Each
 * FixedUpdate finds the stage controller and hero, measures the offset to the hero and re-rolls a
 * random mood value. It sends an enemy whose death timer has started into the killed state, then
 * dispatches on enemytype to one behaviour method that reads sct and grd and calls movesct to
 * change state. Off-section cleanup, the base step, on-screen polling and horizontal clamping
 * follow. Hero bullets lower life through the trigger callback, and bosses share an explosion
 * sequence that ends by showing the results.
 */
using UnityEngine;

public class eu_enemy : ud_basic {
	/// <summary>
	/// Hero reference; if not assigned beforehand, seearchessentials fills it from the stage
	/// controller.
	/// </summary>
	public eu_hero hr;
	eu_stage_seigyo sg;
	int kosei;
	/// <summary>
	/// Used as a fixed step for the hand-made movement below. For example, a missile power of 20
	/// moves 20 * 0.016 = 0.32 units per FixedUpdate.
	/// </summary>
	const float _td    = 0.016f;        // = 1.0f/60.0f
	/// <summary>
	/// Child enemies whose deadtimer EN_Boss_KAITEN checks; that method reads indices 0 to 3, so it
	/// needs at least four entries.
	/// </summary>
	public eu_enemy[] kodomo;
	/// <summary>
	/// The root object that DestroyOya removes and ichichousei clamps, so the enemy can sit below a
	/// parent that carries its whole hierarchy.
	/// </summary>
	public GameObject ObjToDestroy;

	//--------------------------------
	// my status
	public string enemytype =string.Empty;
	int wagamama; // 人によって0だったり0~100だったりするかも
	/// <summary>
	/// Countdown until wagamama is rolled again; it starts at 0, so the first Wagamama_Kime call
	/// already rolls.
	/// </summary>
	int wagamama_grd;
	bool IsGamenNaiNow;
	/// <summary>
	/// Stage section at spawn, -1 until Start copies sg.sct; Destroyold compares it with the
	/// current section.
	/// </summary>
	int bornsct = -1;
	/// <summary>
	/// Horizontal distance bands, in world units, passed to IsHeroClose2Me_X. The test is strictly
	/// "less than", so a hero exactly 6 units away is not inside the touch band.
	/// </summary>
	float KyoritoAttack_0Touch = 6f;
	float KyoritoAttack_1Near = 12f;
	float KyoritoAttack_2Middle = 18f;
	float KyoritoAttack_3Far = 23f;
	float KyoritoAttack_4Outside = 27f;
	// the fallowing looks repetitive, but honestly this is simple and easy!  10/16/2021
	void EN_ALL_FuriWake(){
		switch (enemytype) {
		case "ball":
			EN_Cani_Ball ();
			break;
		case "army":
			EN_Cani_Soldier ();
			break;
		case "fly":
			EN_FLy ();
			break;
		case "drone":
			EN_FLy();
			break;
		case "spider":
			EN_Kumo ();
			break;
		case "scissor":
			EN_Scissorhead ();
			break;
		case "missile":
			EN_missile ();
			break;
		case "awa":
			EN_awa ();
			break;
		case "drill":
			EN_driller ();
			break;
		case "tutorial":
			EN_Boss_Tutorial ();
			break;
		case "tutorial_mansion":
			EN_Boss_Tutorial_mansion ();
			break;
		case "bigcani":
			EN_ChuBoss_Big ();
			break;
		case "road":
			EN_Boss_ConcreteRoad ();
			break;
		case "sylvia1":
			EN_Boss_SYLVIA ();
			break;
		case "quartz":
			EN_Boss_Quartz ();
			break;
		case "kaiten":
			EN_Boss_KAITEN ();
			break;
		case "kaiten_eye":
			EN_Parts_LongExp_2Dankai (140, true);
			break;
		case "parts":
			EN_Parts_LongExp_2Dankai (1, false);
			break;
		case "parts2":
			EN_Parts_LongExp_2Dankai (1, true);
			break;
		case "parts3":
			EN_Parts_LongExp_2Dankai (60, false);
			break;
		case "parts4":
			EN_Parts_LongExp_2Dankai (180, false);
			break;

		}
	}

	//--------------------------------
	// start
	void Start () {
		// Must run before the lines below, which read sg.sct and sg's data.
		seearchessentials ();
		// Per-enemy personality from 0 to 99, fixed for life; it staggers timings, for example
		// FliptoHero(45 + kosei/10) gives a turn period of 45 to 54 frames.
		kosei = Random.Range (0, 100);
		bornsct = sg.sct;
		// Keeps the starting life before any damage arrives.
		firstlife = life;
		// An enemy placed in the spawn state runs its behaviour once here, so its first spawn step
		// does not wait for FixedUpdate.
		if (sct == pSpawn) {
			EN_ALL_FuriWake ();
		}
	}
	/// <summary>
	/// Resolves sg by finding the "localcontrol" object, then hr from sg. Because of the else-if, a
	/// call that has to find sg does not fill hr; hr is set on a later call once sg exists, unless
	/// it was already assigned.
	/// </summary>
	void seearchessentials(){
		if (sg == null){
			GameObject obj = GameObject.Find ("localcontrol");
			sg = obj.GetComponent<eu_stage_seigyo> ();
		} else if (hr == null) {
			hr = sg.mainc.hr;
		}
	}

	//--------------------------------
	// common
	void setburuburu(){		// zako buruburu
		float px = 0.5f;
		for (int i=0; i<buruburu.Length;i++){
			Vector3 v = buruburu [i].transform.localPosition;
			v.x += Random.Range (-px, px);
			v.y += Random.Range (-px, px);
			buruburu [i].transform.localPosition = v;
		}
	}
	/// <summary>
	/// Removes ObjToDestroy rather than this component's own object; with bak true, death effect 0
	/// is spawned at effect position 0 first.
	/// </summary>
	void DestroyOya(bool bak=false){
		if (bak) {
			emit_Deatheff (0, 0, false);
		}
		Destroy (ObjToDestroy);
	}
	void Boss_AttachtoLocalControl(){
		// Registers this enemy as the stage's current boss.
		sg.NowBoss = this;
	}

	public Transform[] buruburu = new Transform[1];
	Vector3[] Loaclpos_buru = new Vector3[1];
	public GameObject[] hahens = new GameObject[1];
	public GameObject[] DeathEffect = new GameObject[1];
	public Transform[] DeathEffect_pos = new Transform[1];
	public int soten =100;
	/// <summary>
	/// Emits blood at DeathEffect_pos[0] and spawns fragment prefab hahens[ko] at the enemy, which
	/// is removed after one second.
	/// </summary>
	void emithahen(int ko, bool furimuki = false){
		sg.mainc.EmitPar_Blood (DeathEffect_pos [0], 60, 0);
		GameObject obj = Instantiate(hahens [ko], transform.position, Quaternion.identity);
		Destroy (obj, 1.0f);
	}
	/// <summary>
	/// Spawns DeathEffect[effnum] at DeathEffect_pos[efposnum], and simply returns if either index
	/// is past its array or either slot is empty. For example, EN_Boss_Death asks for effects 2 to
	/// 9, which are skipped unless DeathEffect has at least that many entries.
	/// </summary>
	void emit_Deatheff(int effnum=0,int efposnum=0,bool setoya=false){
		if( effnum>=DeathEffect.Length ){ return;}
		if( efposnum>=DeathEffect_pos.Length ){ return;}
		if (DeathEffect [effnum] == null) {
			return;
		}
		if (DeathEffect_pos [efposnum] == null) {
			return;
		}
		emitpref_trans (DeathEffect [effnum], DeathEffect_pos [efposnum], setoya);
	}

	//--------------------------------
	// Detal Code
	Vector3 sa_HerotoMe = Vector3.zero;
	public bool limitpos = true;
	/// <summary>
	/// Rolls a new wagamama in 0..99 whenever the countdown drops below zero, then resets the
	/// countdown to 30..59. A value is therefore kept for 31 to 60 calls before the next roll.
	/// </summary>
	void Wagamama_Kime(){
		wagamama_grd--;
		if (wagamama_grd < 0) {
			wagamama = Random.Range (0, 100);
			wagamama_grd = 30 + Random.Range (0, 30);
		}
	}
	void Jumpit(float gvv = 3.0f){
		// The upward speed taken by the base movement; behaviours pass values such as 11 to 14,
		// 19, 21 or 25.
		gravity_now = gvv;
		if (chrcon != null) {
			chrcon.move (Vector3.up * 0.1f);		// これで地面から離れる
		}
	}
	bool IsHeroClose2Me_X(float kyorir=3.0f){
		bool f= false;
		if (Mathf.Abs (sa_HerotoMe.x) < kyorir) {
			f = true;
		}
		return f;
	}
	bool IsHeroFar2Me_Y(float kyorir=3.0f){
		bool f= false;
		if (Mathf.Abs (sa_HerotoMe.y) >= kyorir) {
			f = true;
		}
		return f;
	}
	/// <summary>
	/// Turns toward the hero, but with a positive fliprag only on frames where cnt % fliprag == 1.
	/// For example, with fliprag 48 it turns at cnt 1, 49, 97 and so on; with 0 or less it turns
	/// every call. A hero at exactly the same x counts as to the right, so isleft becomes false.
	/// </summary>
	void FliptoHero(int fliprag = 0){
		bool ff = false;
		if (fliprag > 0 && (cnt % fliprag) == 1) {
			ff = true;
		}
		if (fliprag <= 0) {
			ff = true;
		}
		if (ff) {
			if (sa_HerotoMe.x >= 0) {
				isleft = false;
			}
			if (sa_HerotoMe.x < 0) {
				isleft = true;
			}
		}
	}
	/// <summary>
	/// Sets only the x of selfmove, signed by facing. Behaviours call it several times in a row,
	/// and the last call wins; a negative speed moves away from the facing side.
	/// </summary>
	void MoveXtoFlip(float speeeeed =3.0f){
		if (isleft==false) {
			selfmove.x = speeeeed;
		}
		if (isleft) {
			selfmove.x = -speeeeed;
		}
	}

	/// <summary>
	/// Polls the screen test every 30 frames only, on cnt 1, 31, 61 and so on, so IsGamenNaiNow can
	/// be up to 29 frames stale. Note that it holds the result of IsPosOnScreen as returned.
	/// </summary>
	void CheckGamenNai(){
		if (cnt % 30 == 1) {
			IsGamenNaiNow = hr.mainc.IsPosOnScreen (nowpos);
		}
	}

	void plsnd_global(int i){
		hr.plsnd (i, transform);
	}

	//--------------------------------
	bool kabehit;


	//--------------------------------
	// basics
	private void FixedUpdate () {

		// Flag that gates the behaviour step below; it is set to true unconditionally after the
		// lookup.
		bool wakemiyo = false;

		seearchessentials ();
		wakemiyo = true;


		sa_HerotoMe = hr.nowpos - nowpos;
		// Updated only every 30 frames; isleft_Now becomes true when the hero's x is greater than
		// this enemy's, and it is left unchanged when the two are equal.
		if (cnt % 30 == 1) {
			if(sa_HerotoMe.x>0){ isleft_Now = true ;}
			if(sa_HerotoMe.x<0){ isleft_Now = false;}
		}


		// Every death state (5010 to 5100) is numbered above pKilled, so this only pulls a living
		// enemy into pKilled once, and it never drags an enemy that is already in a death
		// animation back to pKilled.
		if (deadtimer > 0 && sct<pKilled) {
			SlpAllCOllider ();
			movesct (pKilled);
		}
		//移動!
		if (wakemiyo) {
			Wagamama_Kime ();
			// The behaviour runs before base.run, so the selfmove and gravity values it sets are
			// the ones the base step uses this frame.
			EN_ALL_FuriWake ();
			DeadandEarnScore ();
		}
		Destroyold ();
		base.run ();
		CheckGamenNai ();
		ichichousei ();
	}
	/// <summary>
	/// Pays the score once, on the frame when deadtimer equals 1.
	/// </summary>
	void DeadandEarnScore(){
		if (deadtimer == 1) {
			int soten = this.soten;
			// Overkill bonus: a soten of 100 becomes 600 when the last hits took life more than 100
			// below zero.
			if (life < -100) {
				soten += 500;
			}
			sg.mainc.AddScore (soten);
		}
	}
	bool _Didincamera = false;
	/// <summary>
	/// After the enemy has once been inside the hero's limits, its root is clamped every frame to
	/// the limits' x range. For example, with limits at x = -20 and 20, a root at x = 23 is pulled
	/// back to 20. Before that first entry, it may stay outside freely.
	/// </summary>
	void ichichousei(){
		if (limitpos == false) {
			return;
		}
		Vector3 nai = ObjToDestroy.transform.position;
		if (_Didincamera == false && sg.mainc.IsPosOnHeroLimit (nowpos)) {
			_Didincamera = true;
		}
		if (_Didincamera) {
			nai.x = Mathf.Clamp (nai.x, sg.mainc.Hero_Limit [0].x, sg.mainc.Hero_Limit [1].x);
		}
		// set
		ObjToDestroy.transform.position = nai;
	}

	bool ImOnSctNow = false;
	public bool Destroy_Old_Gamengai = true;		// 本体は非表示にはしないが、はみ出したらDestroyするか否か。位置リセットがそもそも要らない設計のものは、trueのままでよい
	/// <summary>
	/// Tracks whether the stage is still in the section where this enemy was born. Once the section
	/// has changed, the enemy is removed without an effect as soon as the hero is more than 60
	/// units away horizontally, for example at an offset of -61.
	/// </summary>
	void Destroyold(){
		if(bornsct==sg.sct){ ImOnSctNow = true ;}
		if(bornsct!=sg.sct){ ImOnSctNow = false;}
		if (Destroy_Old_Gamengai == false) {
			return;
		}
		if (ImOnSctNow == false) {
			if (sa_HerotoMe.x < -60 || sa_HerotoMe.x > 60) {
				DestroyOya (false);
			}
		}
	}
	void Update () {
	}
	void OnCollisionEnter2D(Collision2D aite){
		// Layer 13 contacts set kabehit, which the missile and driller behaviours turn into death.
		if (aite.gameObject.layer == 13) {
			kabehit = true;
		}
	}
	void OnTriggerEnter2D(Collider2D aite){
		// A hero bullet sets damaged to 6, gives its force to forcedmove and subtracts its atk
		// from life; aitepos is written first, so calcforce is called after the bullet already has
		// this enemy's position.
		if (aite.gameObject.tag == "bullet_hero") {
			damaged = 6;
			eu_bullet s = aite.GetComponent<eu_bullet> ();
			s.aitepos = transform.position;
			forcedmove =s.calcforce();
			life -= s.atk;
			s.hitreact ();
		}
	}

	// dev
	void Debugment(){
		if (Input.GetKeyDown (KeyCode.T)) {
			life = 0;
		}
	}









	//--------------------------------
	// ボス
	void EN_Boss_Death(float ExpPosHaba = 3.0f,int result_skip=0){
		if (sct == pKilled) {
			if (grd == 1) {
				hr.Defeatflash (true);
				SlpAllCOllider ();
			}
			if (grd % 6 == 1 && grd<360) {
				int ko = Random.Range (2, 10);
				DeathEffect_pos [1].localPosition = new Vector3 (Random.Range (-ExpPosHaba, ExpPosHaba), Random.Range (-ExpPosHaba, ExpPosHaba), 0);
				emit_Deatheff (ko, 1, false);
			}
			if (grd == 360) {
				emit_Deatheff(1,0);
			}
			if (grd == 390) {
				emit_Deatheff(0,0, false);
				DestroyOya (true);
				sg.mainc.CameraQuake (120, 1.5f);
				if (result_skip == 0) {
					hr.mainc.ShowResult ();
				}
			}
		}
	}




	/// <summary>
	/// Picks the ground animation. While IsGamenNaiNow is true, walk or stop needs IsOnGround above
	/// 12 and a landing clip plays when IsOnGround is 1; otherwise IsOnGround above 1 is enough.
	/// With IsOnGround at -2 or less, the clip follows the sign of gravity_now, and at exactly 0 no
	/// air clip is chosen.
	/// </summary>
	void EN_ALL_ground_Kihon_Anim(){
		if (IsGamenNaiNow) {
			if (IsOnGround > 12) {
				if (Mathf.Abs (selfmove.x) > 0.1f) { base.anime_play (0, "walk"); }
				if (Mathf.Abs (selfmove.x) <= 0.1f) { base.anime_play (0, "stop"); }
			}
			if (IsOnGround <= -2) {
				if (gravity_now > 0) { base.anime_play (0, "walk"); }
				if (gravity_now < 0) { base.anime_play (0, "fall"); }
			}
			if (IsOnGround == 1) {
				base.anime_play (0, "chakuti");
			}
		}else{
			if (IsOnGround > 1) {
				if (Mathf.Abs (selfmove.x) > 0.1f) { base.anime_play (0, "walk"); }
				if (Mathf.Abs (selfmove.x) <= 0.1f) { base.anime_play (0, "stop"); }
			}
			if (IsOnGround <= -2) {
				if (gravity_now > 0) { base.anime_play (0, "walk"); }
				if (gravity_now < 0) { base.anime_play (0, "fall"); }
			}
		}
	}
	void EN_Parts_Destroy(){
		if (sct == pKilled) {
			if (grd == 1) {
				SlpAllCOllider ();
			}
			DestroyOya (true);
		}
	}
	void EN_Parts_NoDestroy(){
		if (sct == pKilled) {
			if (grd == 1) {
				SlpAllCOllider ();
			}
		}
	}
	/// <summary>
	/// Two-step death for parts. At grd 1 colliders stop and effect 1 is attached as a child; when
	/// grd reaches dura, effect 0 fires and the root is destroyed unless leftonlive is true. With
	/// dura 1, both steps happen on the same frame.
	/// </summary>
	void EN_Parts_LongExp_2Dankai(int dura=180, bool leftonlive = false){
		if (sct == pKilled) {
			if (grd == 1) {
				SlpAllCOllider ();
				emit_Deatheff(1,0,true);
			}
			if (grd == dura) {
				emit_Deatheff (0, 0, false);
				if (leftonlive == false) {
					DestroyOya (true);
				}
			}
		}
	}



	/// <summary>
	/// State numbers kept in sct. Attack states are grouped by hundreds with suffixed sub-steps,
	/// and the death states sit just above pKilled, which FixedUpdate relies on.
	/// </summary>
	const int pDamaged	= 3000;
	const int pKilled		= 5000;

	const int pDeath_Bounce = 5010;
	const int pDeath_Bounce_a = 5011;
	const int pDeath_Half_Updown = 5020;
	const int pDeath_Half_Updown_a = 5021;
	const int pDeath_Half_Side = 5030;
	const int pDeath_Half_Side_a = 5031;
	const int pDeath_Crash = 5100;

	const int pLAST = 100000;
	const int pStart = -10000;
	const int pSpawn	= -1;
	const int pNormal = 0;
	const int pNormal_a = 1;
	const int pJump = 5;
	const int pChakuti = 10;
	const int pAttack_1 = 100;
	const int pAttack_1_a = 101;
	const int pAttack_1_b = 102;
	const int pAttack_1_c = 103;
	const int pAttack_1_end = 110;
	const int pAttack_2 = 200;
	const int pAttack_2_a = 201;
	const int pAttack_2_b = 202;
	const int pAttack_3 = 300;
	const int pAttack_3_a = 301;
	const int pAttack_3_b = 302;
	const int pAttack_4 = 400;
	const int pAttack_4_a = 401;
	const int pAttack_4_b = 402;



	/// <summary>
	/// Foot soldier. In pNormal it walks by mood and picks an attack by hero distance, then runs a
	/// shot, a wrench swing or a jumping wrench, and dies with a bounce.
	/// </summary>
	void EN_Cani_Soldier(){
		if (sct == pNormal) {
			//しゃかみこみ移動
			FliptoHero (45 + kosei/10);
			if (wagamama <= 20) {
				MoveXtoFlip (0);
			}	// mattoshiteru
			if (wagamama > 20) {
				MoveXtoFlip (spd);
			}		// heiteki
			if (wagamama > 80) {
				MoveXtoFlip (spd2);
			}	// yowai
			// sentou
			if (wagamama > 90) {
				// The checks run in order and each can call movesct. For example, with wagamama 95
				// and the hero 5 units away, the calls go pAttack_1, pAttack_1, pAttack_2_a,
				// pAttack_2, pAttack_2_a, pAttack_2.
				movesct (pAttack_1);
			}
			EN_ALL_ground_Kihon_Anim ();
			//
			if (IsHeroClose2Me_X (KyoritoAttack_3Far)) {
				if (wagamama > 30) {
					movesct (pAttack_1);
				}
				if (wagamama > 60) {
					movesct (pAttack_2_a);
				}
			}
			if (IsHeroClose2Me_X (KyoritoAttack_1Near)) {
				if (wagamama > 30) {
					movesct (pAttack_2);
				}
				if (wagamama > 60) {
					movesct (pAttack_2_a);
				}
			}
			if (IsHeroClose2Me_X (KyoritoAttack_0Touch) && wagamama > 70) {
				movesct (pAttack_2);
			}
		}
		if (sct == pAttack_1) {
			if (grd == 1) { anime[0].Play ("attack_pre"); }
			selfmove = Vector3.zero;
			if (grd < 50) {
				FliptoHero (15);
			}
			if (grd == 20) {
				// Aims the muzzle at pos_pos[5] toward the hero at grd 20, before the shot state
				// wakes object 5.
				look2pos (pos_pos [5], hr.nowpos);
			}
			movesct (pAttack_1_a, 35);
		}
		if (sct == pAttack_1_a) {
			if (grd == 1) { 
				wakegams (5);
				anime[0].Play ("attack_sht");
			}
			slpgams (5, 5);
			selfmove = Vector3.zero;
			movesct (pNormal, 45);
		}
		if (sct == pAttack_2) {
			if (grd == 1) { 
				anime[0].Play ("wrench");
			}
			if (grd < 10) {
				FliptoHero (15);
			}
			// A short lunge during grd 40 to 44 only; in every other frame the forward speed is 0.
			if (grd >= 40 && grd < 45) {
				MoveXtoFlip (3);
			}
			else { MoveXtoFlip (0); }
			movesct (pNormal, 90);
		}
		if (sct == pAttack_2_a) {
			if (grd == 1) { 
				anime[0].Play ("wrench_o");
			}
			MoveXtoFlip (0);
			if (grd >= 40 && grd<90) {
				FliptoHero (15);
				if (IsOnGround > 0) {
					// Jumps only while grounded, with an upward speed from 11 to 14.
					Jumpit (11 + Random.Range (0, 3.0f));
				}
				MoveXtoFlip (spd);
			}
			movesct (pNormal, 180);
		}

		if (sct == pKilled && grd == 1) {
			plsnd_global (31);
			SlpAllCOllider ();
			movesct (pDeath_Bounce);
		}
		if (sct == pDeath_Bounce) {
			if (grd == 1) {
				anime[0].Play ("death");
				// Knocked back at 8 to 12 and launched at 20 to 30 with gravity halved. Once grd
				// passes 5, the first landing or a 360-frame timeout ends the bounce.
				selfmove.x = Spd_Muki (-Random.Range (8f, 12f));
				gravity_now = Random.Range (20f, 30f);
				gravity_add *= 0.5f;
			}
			if (grd > 5 && IsOnGround == 1 && CountUp_sct_Special == 0) {
				movesct (pDeath_Bounce_a);
			}
			movesct (pDeath_Bounce_a, 360);
		}
		if (sct == pDeath_Bounce_a) {
			emithahen (0);
			DestroyOya (true);
		}

	}
	/// <summary>
	/// Ball enemy: like the soldier's walk, but its only attack is the aimed shot, reached by mood,
	/// by being alerted, or after 400 + kosei frames in pNormal.
	/// </summary>
	void EN_Cani_Ball(){
		if (sct == pNormal) {
			//しゃかみこみ移動
			FliptoHero (45 + kosei/10);
			if (wagamama <= 20) {
				MoveXtoFlip (0);
			}	// mattoshiteru
			if (wagamama > 20) {
				MoveXtoFlip (spd);
			}		// heiteki
			if (wagamama > 80) {
				MoveXtoFlip (spd2);
			}	// yowai
			// sentou
			if (wagamama > 90) {
				movesct (pAttack_1);
			}
			if (wagamama > 40 && Alerted > 0) {
				movesct (pAttack_1);
			}

			EN_ALL_ground_Kihon_Anim ();

			movesct (pAttack_1, 400 + kosei);
		}
		if (sct == pAttack_1) {
			if (grd == 1) { anime[0].Play ("attack_pre"); }
			selfmove = Vector3.zero;
			if (grd < 50) {
				FliptoHero ();
			}
			if (grd == 20) {
				look2pos (pos_pos [5], hr.nowpos);
			}
			movesct (pAttack_1_a, 35);
		}
		if (sct == pAttack_1_a) {
			if (grd == 1) { 
				wakegams (5);
				anime[0].Play ("attack_sht");
			}
			slpgams (5, 5);
			selfmove = Vector3.zero;
			movesct (pNormal, 45);
		}

		if (sct == pKilled && grd == 1) {
			plsnd_global (31);
			SlpAllCOllider ();
			movesct (pDeath_Bounce);
		}
		if (sct == pDeath_Bounce) {
			if (grd == 1) {
				anime[0].Play ("death");
				selfmove.x = Spd_Muki (-Random.Range (8f, 12f));
				gravity_now = Random.Range (20f, 30f);
				gravity_add *= 0.5f;
			}
			if (grd > 5 && IsOnGround == 1 && CountUp_sct_Special == 0) {
				movesct (pDeath_Bounce_a);
			}
			movesct (pDeath_Bounce_a, 360);
		}
		if (sct == pDeath_Bounce_a) {
			emithahen (0);
			DestroyOya (true);
		}

	}


	/// <summary>
	/// Homing missile: turns pos_parts[0] toward the hero and flies along its local x. The speed is
	/// 20 times pos_pos[5]'s local x and the turn value is 5 times its local y, so moving that
	/// marker tunes the missile. It dies on wall contact; after 100 frames, leaving the screen
	/// destroys it without an effect.
	/// </summary>
	void EN_missile(){
		float power = 20 * pos_pos [5].localPosition.x;
		float hei = 5 * pos_pos [5].localPosition.y;
		turn2pos (pos_parts [0], hr.nowpos, hei);
		transform.Translate (new Vector3 (power * _td, 0, 0));
		if (kabehit) {
			life = -1;
		}
		if (sct == pKilled) {
			DestroyOya (true);
		}
		if (grd > 100) {
			if (sg.mainc.IsPosOnScreen (nowpos) == false) {
				DestroyOya (false);
			}
		}

	}


	/// <summary>
	/// Same as the missile, but uses spd as its speed and a turn value of 0.
	/// </summary>
	void EN_driller(){
		float power = spd;
		float hei = 0.0f;
		turn2pos (pos_parts [0], hr.nowpos, hei);
		transform.Translate (new Vector3 (power * _td, 0, 0));
		if (kabehit) {
			life = -1;
		}
		if (sct == pKilled) {
			DestroyOya (true);
		}
		if (grd > 100) {
			if (sg.mainc.IsPosOnScreen (nowpos) == false) {
				DestroyOya (false);
			}
		}
	}

	/// <summary>
	/// Rising bubble. On its first frame spd is scaled by 0.9 to 1.2 and gravity_add by 0.9 to 1.1.
	/// Each frame, gravity_now accumulates gravity_add * 0.016 and is capped at 0.2, then it is
	/// applied in world space, so the vertical step never exceeds 0.2 upward.
	/// </summary>
	void EN_awa(){
		if (grd == 1) {
			spd *= Random.Range (0.9f, 1.2f);
			gravity_add *= Random.Range (0.9f, 1.1f);
		}
		float power = spd;
		transform.Translate (new Vector3 (power * _td, 0, 0));
		// gravity off
		gravity_now += gravity_add * _td;
		gravity_now = Mathf.Min (gravity_now, 0.2f);
		transform.Translate (new Vector3 (0, gravity_now, 0), Space.World);
		// The rotation of pos_parts[1] is reset every frame, so that part stays upright whatever
		// this object's rotation is.
		pos_parts[1].rotation = Quaternion.Euler (0, 0, 0);

		if (sct == pKilled) {
			DestroyOya (true);
		}
		if (grd > 100) {
			if (sg.mainc.IsPosOnScreen (nowpos) == false) {
				DestroyOya (false);
			}
		}

	}

	/// <summary>
	/// Like the ball, but it collects every attack reason into nexatk and calls movesct once, and
	/// it runs its own walk or stop animation without the screen check.
	/// </summary>
	void EN_Scissorhead(){
		if (sct == pNormal) {
			//しゃかみこみ移動
			bool nexatk = false;
			FliptoHero (45 + kosei/10);
			if (wagamama <= 20) {
				MoveXtoFlip (0);
			}	// mattoshiteru
			if (wagamama > 20) {
				MoveXtoFlip (spd);
			}		// heiteki
			if (wagamama > 80) {
				MoveXtoFlip (spd2);
			}	// yowai
			// sentou
			if (wagamama > 90) {
				nexatk = true;
			}
			if (wagamama > 40 && Alerted > 0) {
				nexatk = true;
			}
			// ground anime
			if (IsOnGround > 0) {
				if (Mathf.Abs (selfmove.x) > 0.1f) { anime[0].Play ("walk"); }
				if (Mathf.Abs (selfmove.x) <= 0.1f) { anime[0].Play ("stop"); }
			}
			// 長い間移動していると、攻撃モードへ。
			if (grd >= 400 + kosei) {
				nexatk = true;
			}
			if (nexatk) {
				movesct (pAttack_1);
			}

		}
		if (sct == pAttack_1) {
			if (grd == 1) { anime[0].Play ("attack_pre"); }
			selfmove = Vector3.zero;
			if (grd < 50) {
				FliptoHero ();
			}
			if (grd == 20) {
				look2pos (pos_pos [5], hr.nowpos);
			}
			movesct (pAttack_1_a, 35);
		}
		if (sct == pAttack_1_a) {
			if (grd == 1) { 
				wakegams (5);
				anime[0].Play ("attack_sht");
			}
			slpgams (5, 5);
			selfmove = Vector3.zero;
			movesct (pNormal, 45);
		}

		if (sct == pKilled && grd == 1) {
			plsnd_global (31);
			SlpAllCOllider ();
			movesct (pDeath_Bounce);
		}
		if (sct == pDeath_Bounce) {
			if (grd == 1) {
				anime[0].Play ("death");
				selfmove.x = Spd_Muki (-Random.Range (8f, 12f));
				gravity_now = Random.Range (20f, 30f);
				gravity_add *= 0.5f;
			}
			if (grd > 5 && IsOnGround == 1 && CountUp_sct_Special == 0) {
				movesct (pDeath_Bounce_a);
			}
			movesct (pDeath_Bounce_a, 360);
		}
		if (sct == pDeath_Bounce_a) {
			DestroyOya (true);
		}
	}
	int patternInc;
	/// <summary>
	/// Boss: after a 170-frame intro it walks, then runs a fixed chain: a dash strike, a missile
	/// pose after 100 frames, two volleys 60 frames later, and back to pNormal after 90 frames.
	/// </summary>
	void EN_Boss_SYLVIA(){
		if (sct == pSpawn) {			// 出現前
			if (grd == 1) {
				// Starts the boss bonus count with 10800; at 60 frames per second that is three
				// minutes of frames.
				sg.StartCountBossBonus (this, 10800);
				anime[0].Play ("yukuzo");
			}
			movesct (pNormal, 170);
		}
		if (sct == pNormal) {
			FliptoHero (30);
			if (wagamama <= 30) {
				MoveXtoFlip (0);
			}	// mattoshiteru
			if (wagamama > 30) {
				MoveXtoFlip (spd);
			}		// heiteki
			// sentou
			if (wagamama > 40 && Alerted > 0) {
				movesct (pAttack_1);
			}
			// ground anime
			if (IsOnGround > 0) {
				if (Mathf.Abs (selfmove.x) > 0.1f) { anime[0].Play ("walk"); }
				if (Mathf.Abs (selfmove.x) <= 0.1f) { anime[0].Play ("stop"); }
			}
			movesct (pAttack_1, 400 + kosei);
		}
		if (sct == pAttack_3) {
			if (grd == 1) {
				anime[0].Play ("dash");
			}
			if (grd < 5) {
				FliptoHero (0);
			}
			selfmove.x = 0;
			if (grd >= 20 && grd <= 50) {
				MoveXtoFlip (spd * 3);
			}
			movesct (pNormal, 80);
		}
		if (sct == pAttack_1) {
			if (grd == 1) {
				anime[0].Play ("attack");
			}
			selfmove = Vector3.zero;
			if (grd < 5) {
				FliptoHero (0);
			}
			if (grd == 5) {
				plsnd_ez (7);
			}
			if (grd == 45) {
				plsnd_ez (8);
			}
			if (grd >= 45 && grd<=50) {
				selfmove.x = 0;
				MoveXtoFlip (spd * 3);
			}
			movesct (pAttack_2,100);
		}
		if (sct == pAttack_2) {
			if (grd == 1) {
				anime[0].Play ("missile");
				plsnd_ez (3);
				FliptoHero (0);
			}
			selfmove.x = 0;
			movesct (pAttack_2_a, 60);
		}
		if (sct == pAttack_2_a) {
			if (grd == 1) {
				anime[0].Play ("missile_shoot", 0, 0);
				// Each volley fires emitblt_precision(5, n) for n from 10 to 15, one bullet per
				// muzzle; a second volley follows at grd 15.
				for (int i = 0; i < 6; i++) {
					emitblt_precision (5, 10 + i);
				}
				plsnd_ez (4);
			}
			if (grd == 15) {
				anime[0].Play ("missile_shoot", 0, 0);
				for (int i = 0; i < 6; i++) {
					emitblt_precision (5, 10 + i);
				}
				plsnd_ez (4);
			}
			selfmove.x = 0;
			movesct (pNormal, 90);
		}

		if (sct == pKilled && grd == 1) {
			plsnd_global (31);
			SlpAllCOllider ();
			movesct (pDeath_Bounce);
		}
		if (sct == pDeath_Bounce) {
			// Keeps firing a random bullet type from 10 to 14 every 6 frames while bouncing.
			if (cnt % 6 == 1) {
				emitblt (Random.Range (10, 15), 0);
			}
			if (grd == 1) {
				anime[0].Play ("dead");
				selfmove.x = Spd_Muki (-Random.Range (8f, 12f));
				gravity_add *= 0.5f;
				Jumpit (25);
			}
			// Each landing turns the horizontal speed toward x = 0. The first landing jumps at 21,
			// the second at 19, and the third moves to pDeath_Bounce_a; the >= 2 test comes before
			// the jumps, so that landing does not jump. A 180-frame timeout also ends the bounce.
			if (grd > 5 && IsOnGround == 1) {
				float dist = Mathf.Abs (selfmove.x);
				if (nowpos.x > 0) {
					selfmove.x = -dist;
				}
				if (nowpos.x < 0) {
					selfmove.x = dist;
				}
				if (CountUp_sct_Special >= 2) {
					movesct (pDeath_Bounce_a);
				}
				if( CountUp_sct_Special == 1 ) { Jumpit (19); }
				if (CountUp_sct_Special == 0) { Jumpit (21); }
				CountUp_sct_Special++;
			}
			movesct (pDeath_Bounce_a, 180);
		}
		if (sct == pDeath_Bounce_a) {
			wakegams (6);
			Releasegams (6);

			plsnd_ez (13);
			hr.mainc.ShowResult ();
			DestroyOya (true);
		}

	}


	/// <summary>
	/// Flyer. Its direction is picked from wagamama at grd 1 of pNormal, with later checks
	/// overriding earlier ones. For example, 60 gives -7, 40 gives -7 then 10, and 20 ends at 0; 76
	/// to 90 leave selfmove.x unchanged. A value above 90 also moves to the shot state after 20
	/// frames.
	/// </summary>
	void EN_FLy(){
		if (sct == pNormal) {
			FliptoHero (30);
			if (grd == 1) {
				anime[1].speed = Random.Range (0.9f, 1.2f);
				if (wagamama < 76) {
					MoveXtoFlip (-7);
				}	// yoin
				if (wagamama < 50) {
					MoveXtoFlip (10);
				}	// yoin
				if (wagamama < 30) {
					MoveXtoFlip (0);
				}	// yoin
				if (wagamama > 90) {
					movesct (pAttack_1, 20);
				}
				// While IsGamenNaiNow is false, speed 10 overrides the mood choice.
				if( IsGamenNaiNow==false){ MoveXtoFlip (10); }
			}
			movesct (pNormal, 120 + kosei);
		}
		if (sct == pAttack_1) {
			selfmove = Vector3.zero;
			FliptoHero ();
			anime [1].speed =0;
			if (grd == 20) {
				look2pos (pos_pos [5], hr.nowpos);
			}
			movesct (pAttack_1_a, 35);
		}
		if (sct == pAttack_1_a) {
			if (grd == 1) { 
				wakegams (5);
			}
			slpgams (5, 5);
			selfmove = Vector3.zero;
			anime [1].speed =0;
			movesct (pNormal, 20);
		}


		if (sct == pKilled) {
			anime [1].speed =0;
			if (grd == 1) {
				plsnd_global (31);
				SlpAllCOllider ();
				movesct (pDeath_Bounce);
			}
		}
		if (sct == pDeath_Bounce) {
			anime [1].speed =0;
			if (grd == 1) {
				anime[0].Play ("death");
				selfmove.x = Spd_Muki (-Random.Range (8f, 12f));
				// Gravity is switched on so the corpse can fall and land; the first landing after
				// grd 5 destroys it right away.
				gravity_enabled  = true;
				gravity_now = Random.Range (10f, 15f);
				gravity_add *= 0.5f;
			}
			if (grd > 5 && IsOnGround == 1 && CountUp_sct_Special == 0) {
				gravity_now = 10;
				CountUp_sct_Special++;
				DestroyOya (true);
			}
		}

	}
	/// <summary>
	/// Spider: wanders through states 0 to 3, chosen at random every 20 to 53 frames (20 +
	/// kosei/3). It moves straight in 0, turns its heading 4 degrees per frame left in 1 or right
	/// in 2, and stands still in 3. State 0 is also pNormal.
	/// </summary>
	void EN_Kumo(){
		float nobi = 4;		// nobehaba
		float sp = spd;
		if (sct == pSpawn) {			// new
			pos_parts [2].rotation = Quaternion.Euler (0, 0, Random.Range (0.0f, 360.0f));
			movesct (0, 0);
		}
		if (sct == 1) {

			pos_parts [2].Rotate(0,0,nobi);
		}
		if (sct == 2) {
			pos_parts [2].Rotate(0,0,-nobi);
		}
		if (sct == 3) {
			sp = 0;
		}
		if (sct >= 0 && sct <4) {
			// Moves along the local right axis of pos_parts[2], so the rotation above steers the
			// walk.
			selfmove = pos_parts [2].TransformDirection (Vector3.right) * sp;
			movesct (Random.Range (0,4), 20+kosei/3);
		}
			
		if (sct == pAttack_1) {
			selfmove = Vector3.zero;
			FliptoHero ();
			anime [1].speed =0;
			if (grd == 20) {
				look2pos (pos_pos [5], hr.nowpos);
			}
			movesct (pAttack_1_a, 35);
		}
		if (sct == pAttack_1_a) {
			if (grd == 1) { 
				wakegams (5);
			}
			slpgams (5, 5);
			selfmove = Vector3.zero;
			anime [1].speed =0;
			movesct (pNormal, 20);
		}

		if (sct == pKilled && grd == 1) {
			plsnd_global (31);
			SlpAllCOllider ();
			movesct (pDeath_Bounce);
		}
		if (sct == pDeath_Bounce) {
			if (grd == 1) {
				anime[0].Play ("death");
				selfmove.x = Spd_Muki (-Random.Range (8f, 12f));
				gravity_enabled = true;
				gravity_now = Random.Range (10f, 15f);
				gravity_add *= 0.5f;
			}
			if (grd > 5 && IsOnGround == 1 && CountUp_sct_Special == 0) {		// 1:1 on ground
				movesct (pDeath_Bounce_a);
			}
			movesct (pDeath_Bounce_a,180);
		}
		if (sct == pDeath_Bounce_a) {
			DestroyOya (true);
		}
	}

	// tutorial boss 
	void EN_Boss_Tutorial(){
		EN_Boss_Death (4.0f,1);
	}


	// tutorial mansion 
	void EN_Boss_Tutorial_mansion(){
		// Waits for child object gams[1] to disappear, then enters state 1000 for a looping
		// explosion show.
		if (sct == pNormal) {
			if (gams [1] == null) {
				movesct (1000);
			}
		}
		if (sct == 1000) {			// shinde
			// Nothing happens in the first 119 frames of state 1000; afterwards, every third frame
			// places a random burst within ±16 with a small quake.
			if (grd < 120) {
				return;
			}
			if (grd % 3 == 1) {
				float px = 16f;
				int ko = Random.Range (2, 10);
				DeathEffect_pos [1].localPosition = new Vector3 (Random.Range (-px, px), Random.Range (-px, px), 0);
				emit_Deatheff (ko, 1);
				sg.mainc.CameraQuake (15, 0.2f);
			}
		}
	}


	// chuboss

	void EN_ChuBoss_Big(){
		if (sct == pSpawn) {
			// Called on every spawn frame, not just the first.
			sg.StartCountBossBonus (this, 10800);
			if (grd == 1) { 
				gravity_now = gravity_jump;
			}
			if (grd == 1) { base.anime_play (0, "jump"); }
			if (grd > 45 && gravity_now <0) { base.anime_play (0, "fall"); }
			if (IsOnGround > 0) {
				movesct (pChakuti);
			}
		}
		if (sct == pChakuti) {
			if (grd == 1) {
				sg.mainc.CameraQuake (60, 1.0f);
				base.anime_play (0, "chakuti"); 
				plsnd_global (62);
			}
			selfmove.x = 0;
			movesct (pNormal, 33);
		}
		if (sct == pNormal) {
			if (IsOnGround > 0) {
				if (grd == 1) {	anime [0].Play ("stop"); }
				if (Mathf.Abs (selfmove.x) > 0.1f) { anime [0].SetInteger ("stat", 1); }
				if (Mathf.Abs (selfmove.x) <= 0.1f) { anime [0].SetInteger ("stat", 0); }
			}

			FliptoHero (45 + kosei/10);
			if (IsHeroClose2Me_X (1000)) {
				MoveXtoFlip (spd);
			}
			if (IsHeroClose2Me_X (20)) {		// 遠く
				if (wagamama <= 20) { MoveXtoFlip (0); } // mattoshiteru
				if (wagamama > 20) { MoveXtoFlip (spd2); } // heiteki
				if (wagamama > 40) { MoveXtoFlip (spd); } // yowai
				if (wagamama > 60) { movesct (pAttack_2); }	// yari
				if (wagamama > 80) { movesct (pAttack_4); }	// laser
			}
			if (IsHeroClose2Me_X (10)) {		// snekkiiii
				if (wagamama > 0) { MoveXtoFlip (spd2); } // heiteki
				if (wagamama > 10) { MoveXtoFlip (spd); } // yowai
				if (wagamama > 20) { movesct (pAttack_1); }	// slam
				if (wagamama > 50) { movesct (pAttack_1_a); }	// punch
				if (wagamama > 90) { movesct (pAttack_2); }	// yari
				if (wagamama > 95) { movesct (pAttack_4); }	// laser
			}
			if (IsHeroClose2Me_X (5)) {		// ccoooooppppppph
				if (wagamama > 0) { movesct (pAttack_1); } // heiteki
				if (wagamama > 50) { movesct (pAttack_1_a); } // heiteki
			}

		}
		if (sct == pAttack_1) {
			if (grd == 1) { 
				FliptoHero (0); selfmove.x = 0;
				base.anime_play (0, "slam"); 
			}
			if (grd == 72) {  plsnd_global (62); }		// まいどー
			if (grd == 72) {  sg.mainc.CameraQuake (30, 0.3f); }		
			// punch
			if (grd > 115) {
				movesct (pNormal);
				if (wagamama > 50) { movesct (pAttack_1_a); } // heiteki
				if (wagamama > 80) { movesct (pAttack_2_a); } // heiteki
			}
		}
		if (sct == pAttack_1_a) {
			if (grd == 1) { 
				FliptoHero (0); selfmove.x = 0;
				base.anime_play (0, "punch"); 
			}
			if (grd == 30) { plsnd_global (64); }		
			// punch
			if (grd > 70) {
				movesct (pNormal);
				if (wagamama > 80) { movesct (pAttack_2_a); } // heiteki
			}
		}
		// Shared jump attack. pAttack_2 leaps forward at full height and speed; pAttack_2_a jumps
		// at 0.6 height and backs away at 0.6 speed. Both go to pChakuti on landing, which repeats
		// the landing quake and sound.
		if (sct == pAttack_2 || sct == pAttack_2_a) {
			if (grd == 1) {
				FliptoHero (0); selfmove.x = 0;
				base.anime_play (0, "jump_pre"); 
			}
			if (grd == 30) { 
				FliptoHero(0);
				plsnd_global (61); 
				if (sct == pAttack_2) {
					gravity_now = gravity_jump;
					selfmove.x = Spd_Muki (spd);
				}
				if (sct == pAttack_2_a) {
					gravity_now = gravity_jump*0.6f;	// low jump
					selfmove.x = Spd_Muki (-spd*0.6f);
				}
			}	
			// punch
			if (grd > 45) {	
				if (gravity_now < 0) { base.anime_play (0, "fall"); }
				if (IsOnGround > 0) {
					movesct (pChakuti);
				}
			}
		}
		if (sct == pAttack_3) {
			if (grd == 1) {
				FliptoHero (0); selfmove.x = 0;
				base.anime_play (0, "slam"); 
			}
			if (grd == 72) {  sg.mainc.CameraQuake (30, 0.3f); }		
			// punch
			if (grd > 115) {
				movesct (pNormal);
				if (wagamama > 50) { movesct (pAttack_1_a); } // heiteki
				if (wagamama > 80) { movesct (pAttack_2_a); } // heiteki
			}
		}
		if (sct == pAttack_4) {
			if (grd == 1) {
				FliptoHero (0); selfmove.x = 0;
				base.anime_play (0, "awa"); 
			}
			if (grd == 1) { plsnd_global (63); }		
			// Sprays for grd 45 to 89, aiming pos_pos[6] at 210 or 330 degrees by facing. Type 14
			// fires on 46, 49, … 88 (15 shots) and type 15 on 49, 55, … 85 (7 shots).
			if( grd >= 45 && grd < 90){
				if (isleft) { pos_pos [6].rotation = Quaternion.Euler (0, 0, 210); }
				if (!isleft) { pos_pos [6].rotation = Quaternion.Euler (0, 0, 360 - 30); }
				if (grd % 3 == 1) { emitblt_bure (14, 6, 15); }
				if (grd % 6 == 1) { emitblt_bure (15, 6, 15); }
			}
			if (grd > 130) {	movesct (pNormal);  }
		}
		if (sct == pKilled && grd == 1) {
			selfmove = Vector3.zero;
			anime [0].speed = 0;
		}
		EN_Boss_Death (8, 0);
	}

	/// <summary>
	/// Chooses between states 10 and 11 from the hero's x offset, using a 10-unit split with a
	/// margin of 5. An offset below -5 calls 10 and one above -15 calls 11, so between -15 and -5
	/// both are called, 11 last; at -20 only 10 is called, and at 0 only 11. A wagamama below 30
	/// then calls pNormal.
	/// </summary>
	void EN_Boss_Quartz_forward_or_sagaru(){
		float dawari = 10f;
		// ugoki kime
		if (sa_HerotoMe.x < -dawari+5) {
			movesct (10);			// left forward
		}
		if (sa_HerotoMe.x > -dawari-5) {
			movesct (11);		// right forward
		}
		if (wagamama < 30) {
			movesct (pNormal);		// juukou with 0
		}
	}
	void EN_Boss_Quartz(){
		if (sct == pNormal) {
			MoveXtoFlip (0);
			if (grd > 120) {
				EN_Boss_Quartz_forward_or_sagaru ();
			}
		}
		// Advances at spd but pauses during grd 60 to 120 and 180 to 240, and re-decides after
		// 240.
		if (sct == 10) {
			if (grd == 1) { base.anime_play_1st (0, "walk",1); }		// forwa
			MoveXtoFlip (spd);
			if ((grd >= 60 && grd <= 120) || (grd >= 180 && grd <= 240)){
				MoveXtoFlip (0);
			}
			if (grd > 240) {
				EN_Boss_Quartz_forward_or_sagaru ();
			}
		}
		// Stands still, except during grd 60 to 120 and 180 to 240, when it backs off at -spd.
		if (sct == 11) {
			if (grd == 1) { base.anime_play_1st (0, "walk_rev",1); }		// sagaru
			MoveXtoFlip (0);
			if ((grd >= 60 && grd <= 120) || (grd >= 180 && grd <= 240)){
				MoveXtoFlip (-spd);
			}
			if (grd > 240) {
				EN_Boss_Quartz_forward_or_sagaru ();
			}
		}
		// Attacks when the hero is within 10 units, at any time in pNormal but only after grd 240
		// in states 10 and 11.
		if (sct == pNormal || sct == 11 || sct == 10) {
			bool att = false;
			if (sct == pNormal) {
				att = true;
			}
			if (sct == 11 || sct == 10) {
				if (grd > 240) {
					att = true;
				}
			}
			if (att) {
				if (IsHeroClose2Me_X (10)) {
					movesct (pAttack_1);
				}
			}
		}

		if (sct == pKilled && grd == 1) {
			selfmove = Vector3.zero;
			anime [0].speed = 0;
		}
		EN_Boss_Death (8, 0);
	}

	/// <summary>
	/// Boss: sits idle for 300 frames, switching objects 4 and 5 off and 6 on at grd 10, then
	/// alternates two attacks picked by patternInc.
	/// </summary>
	void EN_Boss_ConcreteRoad(){
		// 4,5のコンクリもだめ、colもだめ
		// 6 のレーザーもアリ
		if (sct == pNormal) {			// じっとする
			sg.StartCountBossBonus (this, 10800);
			if (grd == 10) {
				slpgams (4);
				slpgams (5);
				wakegams (6);
				sg.mainc.CameraQuake (120, 0.5f);
			}
			movesct (1, 300);
		}




		if (sct == 1) {		// 移動したり攻撃したり
			turn2pos (pos_parts [4], hr.nowpos, 1);
			// patternInc starts at 0, which gives a first attack after 70 frames. Each attack adds
			// 1 on entry, and values above 5 wrap to 1, so after the opening the order repeats as
			// attack 2, 1, 1, 2, 1.
			if (patternInc > 5) {
				patternInc = 1;
			}
			if (patternInc == 0) {
				movesct (pAttack_1, 70);
			}
			if (patternInc == 1) {
				movesct (pAttack_2, 30);
			}
			if (patternInc == 2) {
				movesct (pAttack_1, 30);
			}
			if (patternInc == 3) {
				movesct (pAttack_1, 30);
			}
			if (patternInc == 4) {
				movesct (pAttack_2, 30);
			}
			if (patternInc == 5) {
				movesct (pAttack_1, 30);
			}
		}
		if (sct == pAttack_1) {
			if (grd == 1) {
				patternInc++;
				anime[0].SetTrigger ("gokuruma");
				// Creates the child from template gams[15] under pos_pos[7] only if slot 12 is
				// empty, then recentres it every time this attack starts.
				if (gams [12] == null) {
					gams [12] = 	Instantiate (gams [15], pos_pos [7]);
				}
				gams [12].transform.localPosition = Vector3.zero;
			}
			if (grd == 118) {
				plsnd_ez (9);
				sg.mainc.CameraQuake (30, 0.2f);
			}
			movesct (1, 400);
		}
		if (sct == pAttack_2) {
			if (grd == 1) {
				patternInc++;
				anime [0].SetTrigger ("godengeki");
			}
			if (grd == 1) {plsnd_ez (10); }
			if (grd == 60) {plsnd_ez (11); }
			// The lightning object 17 is live from grd 75 to 300; the state returns to 1 after
			// 350.
			if (grd == 75) { wakegams (17); }	// lightning
			if (grd == 300) { plsnd_ez (12);slpgams (17); }	// lightning
			movesct (1, 350);
		}

		// false quartz setintral delete
		if (gams [10] == null) {
			wakegams (11);		// counter explode
		}
		if (gams [11] == null) {
			life = -50;		// counter explode
		}
		if (sct == pKilled && grd == 1) {
			slpgams (17);
			if (gams [12] != null) {
				// The child enemy in slot 12 is killed with the boss by setting its life to -40.
				gams [12].GetComponent<eu_enemy> ().life = -40;
			}
		}
		EN_Boss_Death (8);
	}
	void EN_Boss_KAITEN(){
		// Dies once all four children have a running death timer.
		if (kodomo [0].deadtimer>0 && kodomo [1].deadtimer>0 && kodomo [2].deadtimer>0 && kodomo [3].deadtimer>0) {
			life = -50;		// counter explode
		}
		EN_Boss_Death (8);
	}


	/// <summary>
	/// Stops both the main and the added colliders, so a dying enemy no longer takes hits.
	/// </summary>
	void SlpAllCOllider(){
		SleepCol ();
		SleepCol_Addtive ();
	}
}
