/*
 * Runs the player character as a state machine on sct, advanced once per physics step. Codes from
 * 0 up to pDied run live play: stick movement, jumping, shooting, claw strikes through the
 * Col_Ring contact, dodges and knockback. Higher codes run death handling, scripted intros and the
 * gem clear, while negative codes skip control. After the state step, run is called,
 * ichichousei_Hero clamps the character inside mainc's Hero_Limit box, and the detached pushhantei
 * body follows nowpos. Input comes from godde, and enemy bullets that enter the trigger cost life.
 */
using UnityEngine;

public class eu_hero : ud_basic
{
	public ud_god godde;

	public eu_maincontrol mainc;
	/// <summary>
	/// FixedUpdate and the trigger handler compare these codes as ranges. Their numeric order
	/// therefore decides which blocks run, for example every code above pDamaged counts as damaged
	/// or worse.
	/// </summary>
	const int pStart_ = -10000;
	const int pInvisible = -1000;
	const int pNormal_ = 0;
	const int pChakuti = 10;
	const int pAbility_ = 99;
	const int pAttack_Claw = 100;
	const int pAttack_Kick = 200;
	const int pAttack_Punch = 300;
	const int pAvoid = 1000;
	const int pShoot_Strong = 1300;
	const int pDamaged = 3000;
	const int pDamaged_side_weak = 3100;
	const int pDamaged_up = 3200;
	const int pDamaged_down= 3300;
	const int pDied = 5000;
	const int pDie_Actions = 5005;
	const int pDie_bounce = 5010;
	const int pDie_behead = 5100;
	const int pDie_crash = 5200;
	const int pDie_Actionend = 5999;
	const int pstageClear_start = 8000;
	const int pCutscene_DashJumpEscape = 9000;
	const int pCutscene = 100000;
	const int pCutscene_LeftJump = pCutscene + 50;
	const int pCutscene_Respawnbox = pCutscene + 100;
	const int pCutscene_heli = pCutscene + 200;
	const int pstageClear_gem = 200000;
	const int pEND = 99999999;

	int SteadyAim_Pushed = 0;
	public Rigidbody2D pushhantei;

	public eu_collidetest Col_Ring;
	int patban = 0;
	int Shoot_Start_Frames = 0;



	int Fire_Started = 0;

	bool Ring_Col_Sound = false;
	int Dash_Remains = 1;

	int DoubleClicked = 0;
	int Shot_PowerUpGrd = 0;
	int Shot_Triggering = 0;

	public int Camera_FollowState = 0;

	public bool nowdemoing = false;
	public bool nowdead = false;
	public bool nowmenueing = false;

	public void Force_set_Hero_Position(Transform trsssss){
		// Limits of ±99990 keep ichichousei_Hero from pulling the teleported character back into
		// the old box.
		mainc.Hero_Limit[0] = new Vector2(-99990,-99990);
		mainc.Hero_Limit[1] = new Vector2(99990,99990);
		mainc.Camera_Limit[0] = new Vector2(-99990,-99990);
		mainc.Camera_Limit[1] = new Vector2(99990,99990);
		Vector3 pos_tmp = trsssss.position;
		gams[0].transform.position = pos_tmp;
		gams[1].transform.position = pos_tmp;
	}

	public void set_Demo_Heli(){
		movesct(pCutscene_heli);
	}
	public void set_Demo_Respawn_Box(){
		movesct(pCutscene_Respawnbox);
	}
	public void set_Demo_LeftJump(){
		movesct(pCutscene_LeftJump);
	}
	public void set_Demo_DashandJumpEscape(){
		movesct(pCutscene_DashJumpEscape);
		// Raising the right limit to 999 lets the scripted run carry the character past the usual
		// bound.
		mainc.Hero_Limit[1].x = 999f;
	}
	public void set_Normal(){
		Demoing_Intro_none();
		movesct(pNormal_);
	}
	public void set_Invisible(){
		movesct(pInvisible);
	}
	public void set_Cutscene(){
		movesct(pCutscene);
	}

	public bool Hero_Checkdead(){
		// Returns true only while sct is between 0 and pDied-1. It returns false for negative
		// codes, death, clear and cutscene states.
		bool ret = false;
		if(sct>=0 && sct<pDied){
			ret = true;
		}
		return ret;
	}
	void debugment(){

	}

	void Start(){
		godde = mainc.godde;
		// Unparented so that MovePosition in Eff_phys places it in world space each step.
		pushhantei.transform.parent = null;
		life = godde.nowlife;
		firstlife = godde.deflife;
	}

	void Control_Normal(float kake=1){
		float tameiki = 68f;
		if(godde.LeverDir_ALL.x>0){
			// Lever angles are in degrees, and tameiki sets a 68° cone around each horizontal. For
			// example, 40° or 300° gives full right speed, while 80° (mostly up) falls outside the
			// cone and scales speed by 0.8 each step.
			if(godde.LeverDir_float_ALL<tameiki || godde.LeverDir_float_ALL > 360f-tameiki){
				selfmove.x = spd*kake;
			} else {
				selfmove.x *= 0.8f;
			}
		}
		if(godde.LeverDir_ALL.x<0){
			if(godde.LeverDir_float_ALL>180f-tameiki && godde.LeverDir_float_ALL < 180f+tameiki){
				selfmove.x = -spd*kake;
			} else {
				selfmove.x *= 0.8f;
			}
		}
		if(godde.LeverDir_ALL.x==0) selfmove.x = 0;
		if(SteadyAim_Pushed>0) selfmove.x= 0;
		if(godde.keyx==1 && IsOnGround>0) gravity_now = gravity_jump;
		// Releasing the jump key while airborne and still rising takes 2 off gravity_now per step,
		// which cuts the jump short.
		if(godde.keyx==0 && IsOnGround<0 && gravity_now>1f) gravity_now-=2f;
		Furimuki_Lever();
	}

	void Furimuki_Lever(){
		if(godde.keyRight_ALL>0) isleft=false;
		if(godde.keyRight_ALL<0) isleft=true;
	}
	void Animation_Normal(){
		if(Fire_Started>0)Fire_Started-=1;
		if(Fire_Started<=0)Fire_Started=0;
		Vector3 scli = new Vector3(1,1,1);
		bool fired = false;
		// The idle/aim branch covers speeds up to 10, and the walk branch covers speeds above 8.
		if(IsOnGround>5){
			if(Mathf.Abs(selfmove.x)<=10f){
				if(Fire_Started<=0){
					fired=false;
					anime[0].Play("stop");
				}
				if(Fire_Started>0){
					int spint = 0;
					// Aim poses follow the stick: up alone gives firea, up with a side gives
					// fireb, no vertical gives firec, down with a side gives fired, and down alone
					// gives firee.
					if(godde.KeyUp_ALL>0 && godde.keyRight_ALL==0) spint = 2;
					if(godde.KeyUp_ALL>0 && godde.keyRight_ALL!=0) spint = 1;
					if(godde.KeyUp_ALL==0) spint = 0;
					if(godde.KeyUp_ALL<0 && godde.keyRight_ALL!=0) spint = -1;
					if(godde.KeyUp_ALL<0 && godde.keyRight_ALL==0) spint = -2;
					switch(spint){
						case 2:anime[0].Play("firea");break;
						case 1:anime[0].Play("fireb");break;
						case 0:anime[0].Play("firec");break;
						case -1:anime[0].Play("fired");break;
						case -2:anime[0].Play("firee");break;
					}
				}
			}
			if(Mathf.Abs(selfmove.x)>8f){
				anime[0].Play("walk");
				if(Fire_Started<=0){
					fired=false;
				}
				if(Fire_Started>0){
					fired=true;
				}
			}
		}
		if(IsOnGround<=0){
			fired= false;
			if(Fire_Started<=0){
				if(gravity_now>0) anime[0].Play("jump");
				if(gravity_now<0) anime[0].Play("fall");
			}
			if(Fire_Started>0){anime[0].Play("rolling");}
		}
		// This comes after the airborne checks, so on a landing step chakuti is played last and
		// sprrenn[1] stays hidden.
		if(IsOnGround==1){
			fired=false;
			anime[0].Play("chakuti");
		}
		// sprrenn[1] is shown only while walking on the ground with Fire_Started still counting.
		sprrenn[1].enabled = fired;
	}

	void debug_bou(){
		Vector3 bng = godde.LeverDir_ALL;
		pos_parts[5].localPosition = bng * 3f;
	}

	void Atk_all(){
		bool fire = false;
		bool dodge = false;
		// fire and dodge are true only when the key value equals 1, while keyz above 0 counts as
		// held for Shot_Triggering.
		if(godde.keyz==1) fire = true;
		if(godde.keyc==1) dodge = true;
		if(godde.keyz>0){
			Shot_Triggering+=1;
		}
		if(Shot_Triggering>60000) Shot_Triggering=6000;
		if(godde.keyz<=0){
			Shot_Triggering=0;
		}
		if(Col_Ring.iscollided>0){
			anime[1].SetBool("detect",true);}
		if(Col_Ring.iscollided==0){
			Ring_Col_Sound = false;
			anime[1].SetBool("detect",false);}
		if(sct==pNormal_){
			if(IsOnGround>0) Dash_Remains = 1;
			if(Fire_Started==0) anime[1].Play("in");
			if(Fire_Started>0){
				Ring_Col_Sound = false;
				anime[1].Play("out");
			}
			if(Fire_Started==0){
				// The contact sound plays once per contact and rearms when the contact ends or a
				// shot starts.
				if(Col_Ring.iscollided>0 && !Ring_Col_Sound){
					Ring_Col_Sound = true;
					plsnd(3,transform);
				}
			}
			float lev = godde.LeverDir_float_ALL;
			// With the stick neutral, the aim falls back to the facing direction: 0° for right,
			// 180° for left.
			if(godde.keyRight_ALL==0 && godde.KeyUp_ALL==0){
				if(!isleft) lev = 0;
				if(isleft) lev = 180f;
			}
			pos_parts[1].rotation = Quaternion.Euler(0,0,lev);
			pos_parts[3].rotation = Quaternion.Euler(0,0,lev);
			// Mirrored for left facing, so 30° becomes 150° and 180° becomes 0°.
			if(isleft) lev = -lev + 180f;
			pos_parts[2].localRotation = Quaternion.Euler(0,0,lev);
			if(godde.keyz<=0) Shot_PowerUpGrd=0;
			if(fire && Col_Ring.iscollided>0){
				movesct(pAttack_Claw);
				return;
			}
			if(dodge &&Dash_Remains>  0) {
				movesct(pAvoid);
				return;
			}
			if(Shot_Triggering>Shoot_Start_Frames){
				if(SteadyAim_Pushed>0){
					// Shot_PowerUpGrd is raised before the volley check, so holding steady aim
					// powers up even the first volley.
					Shot_PowerUpGrd+=1;
				}
				if(SteadyAim_Pushed==0){
					Shot_PowerUpGrd=0;
				}
				// Fire_Started is refreshed to 6 each shooting step, and Animation_Normal counts
				// it down.
				if(Shot_Triggering>0) Fire_Started = 6;
				// jikitype 0 fires on trigger steps 1, 5, 9 and so on; jikitype 1 fires on steps
				// 5, 17, 29 and so on. Each volley moves the muzzle point pos_pos[1] to a random
				// offset within 0.4.
				if(godde.jikitype == 0 && Shot_Triggering%4==1){
					pos_pos[1].localPosition = randxy(0.4f);
					if(Shot_PowerUpGrd==0){
						emitblt(0,10);
						emitblt(1,10);
						plsnd_ez(15);
					}
					if(Shot_PowerUpGrd>0){
						emitblt(2,10);
						emitblt(3,10);
						plsnd_ez(16);
					}
				}
				if(godde.jikitype == 1 && Shot_Triggering%12==5){
					pos_pos[1].localPosition = randxy(0.4f);
					emitblt(4,9);
					emitblt(4,10);
					emitblt(5,10);
					plsnd_ez(14);
				}
			}

		}
		if(sct==pAttack_Claw){
			if(grd==1){
				plsnd_ez(10);
				// patban cycles slash1 through slash4, then wraps back to slash1.
				if(patban==0) anplay( 0,"slash1",true);
				if(patban==1) anplay( 0,"slash2",true);
				if(patban==2) anplay( 0,"slash3",true);
				if(patban==3) anplay( 0,"slash4",true);
				patban+=1;
				if(patban>3) patban=0;
			}
			if(grd<3){
				selfmove.x=0;
			}
			if(grd>=3){
				Control_Normal(0.3f);
			}
			// After step 6, a new claw press on contact or a dodge can cut the strike short.
			if(grd>6){
				if(fire && Col_Ring.iscollided>0)
					movesct(pAttack_Claw);
				if(dodge && Dash_Remains>0)
					movesct(pAvoid);
			}
			movesct(pNormal_,24);
		}
		if(sct==pAvoid){
			Furimuki_Lever();
			if(grd==1){
				plsnd_ez(9);
				// Dash_Remains is refilled only while grounded in the normal state, so only one
				// dodge is possible per airborne stretch.
				Dash_Remains-=1;
				anplay( 0,"dive",true);
			}
			if(grd<5){
				selfmove.x = Spd_Muki(120f);
			}
			if(grd>=5){
				selfmove.x = Spd_Muki(20f);
			}
			// Any fall is cancelled during the dodge, so the character holds height.
			if(gravity_now<0) gravity_now = 0;
			Shot_PowerUpGrd=0;
			movesct(pNormal_,15);
		}
		if(sct>pDamaged){
			anime[1].Play("out");
		}
	}

	void Damage_Anim(){
		if(sct==pDamaged_side_weak){
			if(grd==1){
				plsnd_ez(5);
				anplay(0,"damage1",true);
			}
			selfmove.x = Spd_Muki(-4f);
			// After 30 steps of knockback, 180 steps of muteki follow, and that blocks further
			// hits in OnTriggerEnter2D.
			if(grd==30){
				muteki = 180;
				movesct(pNormal_);
			}
		}
	}

	public void Defeatflash(bool soundon = false){
		if(soundon) plsnd_ez(70);
		anime[6].Play("flash",0,0f);
	}

	void Demoing_Clear_GemGet(){
		if(grd==1) anplay(0,"gem",true);
		// Every step the gem in mainc.gams[13] is held at pos_pos[6], and all motion is zeroed.
		mainc.gams[13].transform.position = pos_pos[6].position;
		selfmove = Vector3.zero;
		gravity_add = 0f;
		forcedmove = Vector3.zero;
		gravity_now = 0f;
	}

	void Demoing_Dead(){
		if(sct==pDied){
			plsnd_ez(5);
			anime[5].Play("flash",0,0);
			mainc.ShowSHI();
			movesct(pDie_crash);
		}
		// Only the states strictly between pDie_Actions and pDie_Actionend accept the restart key,
		// and only after 120 steps.
		if(sct > pDie_Actions && sct < pDie_Actionend){
			if(grd>120){
				if(godde.key_decide==1) mainc.Movelevel_RestartStage(false);
			}
		}
		if(sct == pDie_crash){
			if(grd==1){
				plsnd_ez(6);
				slpgams(5);
				slpgams(4);
				wakegams(9);
				mainc.EmitPar_Blood(pos_pos[0],120,1);
				selfmove.x = 0;
			}
		}
		if(sct==pDie_bounce){
			if(grd==1) {
				anplay(0,"death",true);
				selfmove.x = Spd_Muki(-Random.Range(8f,12f));
				gravity_now = 25f;
				// Checking the count of 1 before the count of 0 keeps a single landing step from
				// running both branches. The first landing bounces with a speed of 10, and the
				// second bounces with a speed of 5 and stops sideways motion.
				gravity_add *= 0.5f;
			}
			if(grd>5&& IsOnGround==1) {
				if(CountUp_sct_Special==1) {
					gravity_now = 5f;
					selfmove.x = 0f;
					CountUp_sct_Special++;
				}
				if(CountUp_sct_Special==0) {
					anplay(0,"death_land",true);
					gravity_now = 10f;
					CountUp_sct_Special++;
				}
			}
		}
	}

	public void Gem_Got(){
		movesct(pstageClear_gem);
	}

	void FixedUpdate(){
		if(sct==pCutscene_Respawnbox){
			Demoing_Intro_RespawnBox();
		}
		if(sct==pCutscene_heli){
			Demoing_Intro_Heli();
		}
		if(sct==pCutscene_LeftJump){
			Demoing_Intro_JumpInto_Left();
		}
		if(sct==pCutscene_DashJumpEscape){
			Demoing_Clear_DashJumpEscape();
		}

		// Input, damage and attacks run only for codes from 0 up to pDied-1.
		if(sct>=0&&sct<pDied){
			if(godde.keyb>0 || godde.key_RT>0) {
				SteadyAim_Pushed+= 1;
			}
			if(godde.keyb==0 && godde.key_RT == 0) {
				SteadyAim_Pushed = 0;
			}
			// deadtimer comes from ud_basic; any positive value moves the character into pDied on
			// this step.
			if(deadtimer>0) movesct(pDied);
			if(grd==1){
				pushhantei.simulated = true;
			}
			if(sct==pNormal_){
				Control_Normal();
				Animation_Normal();
			}
			Atk_all();
			Damage_Anim();
		}
		if(sct>=pDied && sct<pstageClear_start){
			Demoing_Dead();
		}
		if(sct==pstageClear_gem){
			Demoing_Clear_GemGet();
		}

		// Other cutscene states leave Camera_FollowState as it was.
		if(sct>=0 && sct<pCutscene) Camera_FollowState = 0;
		if(sct==pCutscene_heli) Camera_FollowState = 1;

		run();
		ichichousei_Hero();
		Eff_phys();

		debug_bou();
	}

	void Eff_phys(){
		pushhantei.MovePosition(nowpos);
	}

	void ichichousei_Hero(){
		Vector3 pos_tmp = gams[0].transform.position;
		float toheru = 2f;
		// x keeps a margin of toheru inside the box while y uses the bare limits. For example, x
		// limits of 0 and 50 confine x to between 2 and 48.
		pos_tmp.x = Mathf.Clamp(pos_tmp.x,mainc.Hero_Limit[0].x+toheru,mainc.Hero_Limit[1].x-toheru);
		pos_tmp.y = Mathf.Clamp(pos_tmp.y,mainc.Hero_Limit[0].y,mainc.Hero_Limit[1].y);
		gams[0].transform.position = pos_tmp;
	}

	void Demoing_Intro_none(){
		wakegams(4);
		wakegams(5);
	}

	void Demoing_Intro_JumpInto_Left(){
		wakegams(4);
		wakegams(5);
		if(grd==0){
			anime_play(0,"yokokara");
			gravity_now = gravity_jump;
		}
		if(IsOnGround==1) {
			movesct(pNormal_);
		}
	}

	void Demoing_Clear_DashJumpEscape(){
		selfmove.x = spd;
		isleft = false;
		// The character runs right at full speed and jumps once, at step 100.
		if(grd==100) gravity_now = gravity_jump;
		Animation_Normal();
	}

	void Demoing_Intro_Heli(){
		if(grd==0){
			slpgams(4);
			slpgams(5);
		}
		// At step 400 the character is placed at (0,-32,0). gams[8] is spawned and parts 4 and 5
		// become visible, and 30 steps later control returns.
		if(grd==400){
			chrcon.transform.position = new Vector3(0,-32,0);
			Instantiate(gams[8],nowpos,Quaternion.identity);
			plsnd_ez(36);
			slpgams(2);
			wakegams(4);
			wakegams(5);
			gravity_now = 2f;
			anime_play(0,"jump");
		}

		if(grd==430){
			movesct(pNormal_);
		}
	}

	void Demoing_Intro_RespawnBox(){
		if(grd==1){
			wakegams(2);
			slpgams(4);
			slpgams(5);
		}
		// The goton animation and sound repeat on every step where IsOnGround is 1.
		if(IsOnGround==1){
			anime_play(3,"goton");
			plsnd_ez(35);
		}
		if(grd==10){
			anime_play(3,"bakuha");
		}
		if(grd==40){
			Instantiate(gams[8],nowpos,Quaternion.identity);
			plsnd_ez(36);
			slpgams(2);
			wakegams(4);
			wakegams(5);
			gravity_now = gravity_jump * 0.8f;
			anime_play(0,"jump");
		}

		if(grd==70){
			movesct(pNormal_);
		}
	}


	void OnTriggerEnter2D(Collider2D aite){
		// Hits are ignored during damage frames, during muteki, in any code above pDamaged, and in
		// negative codes.
		if(damaged>0)return;
		if(muteki>0) return;
		if(sct>pDamaged) return;
		if(sct<0) return;
		if(aite.gameObject.tag == "bullet_enemy"){
			damaged = 6;
			eu_bullet bu = aite.GetComponent<eu_bullet>();
			// The bullet is given the character's position before calcforce, and the force it
			// returns becomes the knockback.
			bu.aitepos = transform.position;
			forcedmove = bu.calcforce();
			life-= bu.atk;
			bu.hitreact(0);
			movesct(pDamaged_side_weak);
		}
	}
}
