/*
 * Runs per-stage scripted sequences on the ud_basic section value (sct) and tick value (grd). Each
 * FixedUpdate binds to the "maincontrol" object and calls the stage script chosen by the stage
 * number read at binding. It then updates the boss time bonus, writes Nextstage_Num into
 * godde.nextstage and calls run(). Inited becomes true only after the first script call, so each
 * stage method takes its setup branch exactly once, before any section logic. Checkpoints written
 * through SetCheckpoint are read back by those setup branches to pick the starting section and
 * spawn point.
 */
using UnityEngine;
using UnityEngine.UI;

public class eu_stage_seigyo : ud_basic
{
	private const int pStart = 0;
	private const int pMid = 1000;
	private const int pEnd = 100000;
	private bool Inited = false;

	private int nowstage_tmp = -1000;

	public eu_maincontrol mainc;
	public int Nextstage_Num = 100;
	public eu_cameralimitter[] Suitties = new eu_cameralimitter[1];
	public Transform[] Checkpointtt = new Transform[6];

	public eu_hero hr;

	//condition boss bonus
	int bosstime = 0;
	int modelbostime = 10800;
	float bossbaiten = 0f;
	int ActualBossScore;
	bool bossisalive;
	public eu_enemy NowBoss;
	public GameObject ClearGem_Spawner;
	public Color KeyColor_Stage = Color.black;

	void FixedUpdate()
	{
		searchEssentials();
		if (mainc == null) {return;}
		if (mainc.godde == null) {return;}

		if (mainc.hr == null) {return;}



		switch(nowstage_tmp)
		{
		case 110:stage110();break;
		case 120:stage120();break;
		case 130:stage130();break;
		}

		CountBossBonus();
		mainc.godde.nextstage = Nextstage_Num;
		Inited = true;
		run();
	}

	public void SetNowBoss(eu_enemy kore){NowBoss = kore;}



	#region stages
	private void stage110()
	{
		if(Inited == false){hr.set_Demo_Heli();}

		if (Inited) {

			if (sct == 0) {
				if (grd==90){emitblt (0, 0);emitblt (1, 0);mainc.CameraQuake (45, 1);plsnd (0, pos_parts[0]);}
				if (grd == 140) {emitblt (0, 1); emitblt (1, 1);mainc.CameraQuake (45, 1);plsnd (0, pos_parts[0]);}
				if (grd == 210) {emitblt (0, 2); emitblt (1, 2);mainc.CameraQuake (75, 1);plsnd (0, pos_parts[0]);}
				// Runs every tick in section 0; moves_heroalive does nothing while the hero's
				// deadtimer is positive or its life is negative.
				moves_heroalive (10,300);
			}
			if (sct == 10) {
				if (grd == 120) {
					wakegams (2, 0);
				}

				// Advances once gams[1] has been destroyed, since Unity's null check is true for
				// destroyed objects.
				if (gams [1] == null) {moves_heroalive (11);}
			}

			if (sct == 11) {
				if (grd == 270){mainc.hr.set_Demo_DashandJumpEscape ();}
				if (grd > 400) {moves_heroalive (pMid);}
			}




			#region movelevel

			if (sct == pMid)
			{
				mainc.godde.nextstage = 120;
				mainc.Movelevel_Next();
			}

			#endregion
		}
	}



	private void stage120()
	{
		if (Inited == false) {
			//DepartedBefore
			int ac = mainc.godde.didCheckpointPassed;
			// Maps the stored checkpoint to a starting section and spawn transform: 0 and 1 both
			// start at section 0, 2 at 20, 3 at 30, and so on up to 20 at section 200. Any other
			// value leaves section and position unchanged.
			switch (ac) {
			case 0:
				movesct (0, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[0], false);
				break;
			case 1:
				movesct (0, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[0], false);
				break;
			case 2:
				movesct (20, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[2], false);
				break;
			case 3:
				movesct (30, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[3], false);
				break;
			case 4:
				movesct (40, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[4], false);
				break;
			case 5:
				movesct (50, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[5], false);
				break;
			case 6:
				movesct (60, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[6], false);
				break;
			case 10:
				movesct (100, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[7], false);
				break;
			case 20:
				movesct (200, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[8], false);
				break;
			}

			//Hero avatar
			if(ac==0){hr.set_Demo_LeftJump();}
			// Checkpoint 0 got set_Demo_LeftJump above; any positive checkpoint uses
			// set_Demo_Respawn_Box, and a negative value calls neither.
			if(ac>0){hr.set_Demo_Respawn_Box();}
		}

		if (Inited) {


			#region first area

			if (sct == 0) {
				wakegams (0, 0);
				if (grd == 1) { plsnd_ez (5); }
				if (grd == 60) { mainc.CameraQuake (75, 0.1f);}
				if (grd == 90) { mainc.CameraQuake (75, 0.1f);}
				if (grd == 130) { mainc.CameraQuake (75, 0.1f);}
				if (grd == 160) { mainc.CameraQuake (75, 0.1f);}
				if (grd == 190) { mainc.CameraQuake (75, 0.1f);}
				if (grd == 220) { mainc.CameraQuake (75, 0.1f);}
				if (grd == 240) { mainc.CameraQuake (75, 0.1f);}

				if (grd == 180) {wakegams (20, 0);}
				if (grd == 360) {mainc.CameraQuake (120, 1);plsnd_ez (6);}

				// Leaves the opening once Suitties[1] reports activation; the quakes above fire at
				// their listed grd values only while still in section 0.
				if (Suitties [1].IsOnActivated > 0) {moves_heroalive (9);}
			}
			// A short gate: after grd 30 it continues as soon as mainc counts no enemies.
			if (sct == 9) {if (grd > 30) {if (mainc.Number_of_Enemy == 0) {moves_heroalive (10);}}}

			if (sct == 10) {
				wakegams (1, 0);
				if (grd > 90) {if (mainc.Number_of_Enemy == 0) {if (mainc.Number_of_Spawners == 0){ moves_heroalive (20);}}}
			}
			if (sct == 20) {
				// Recording checkpoint 2 here matches setup case 2, which restarts at section 20
				// from Checkpointtt[2].
				if (grd==1) {wakegams (2, 0);SetCheckpoint(2);}

				if (Suitties [3].IsOnActivated > 0) {moves_heroalive (30);}
			}
			if (sct == 30) {
				if (grd==1) {SetCheckpoint(3);}
				if (grd == 1) { anime_play (0,"go");wakegams (3, 0); }
				if (grd==75){plsnd(1,pos_parts[1]);mainc.CameraQuake (30, 0.2f);}
				if (grd==125){plsnd(1,pos_parts[1]);mainc.CameraQuake (30, 0.2f);}
				if (grd==150){plsnd(1,pos_parts[1]);mainc.CameraQuake (30, 0.2f);}
				if (grd==250){mainc.CameraQuake (120, 1);plsnd(2,pos_parts[1]);wakegams (15+0, 0);wakegams (16+0, 0);}
				// pos_parts[1] is also the sound source above; the section ends once that object
				// is destroyed.
				if (grd > 250) {if (pos_parts[1] == null) {moves_heroalive (31);}}

			}
			if (sct == 31) {
				moves_heroalive (40,180);
			}




			if (sct == 40) {
				if (grd==1) {SetCheckpoint(4);wakegams (4, 0);}

				if (Suitties [5].IsOnActivated > 0) {moves_heroalive (pMid);}
			}
			#endregion

			#region movelevel

			if (sct == pMid)
			{
				if (grd==1){
					mainc.music_fadeout();
					mainc.Movelevel_Next();
				}
			}

			#endregion
		}
	}


	private void stage130()
	{
		if (Inited == false) {
			//DepartedBefore
			int ac = mainc.godde.didCheckpointPassed;
			// Every stage 130 restart spawns at Checkpointtt[0] and only the section differs;
			// checkpoint 3 jumps straight to the clear sequence at 10000.
			switch (ac) {
			case 0:
				movesct (10, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[0], true);
				break;
			case 1:
				movesct (10, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[0], true);
				break;
			case 2:
				movesct (20, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[0], true);
				break;
			case 3:
				movesct (10000, 0);
				mainc.Force_set_Hero_Position(Checkpointtt[0], true);
				break;
			}

			//Hero avatar
			if(ac==0){hr.set_Normal();}
			if(ac>0){hr.set_Demo_Respawn_Box();}
		}

		if (Inited) {
			if (sct == 10) {
				if (grd==1) {SetCheckpoint(1);wakegams (5, 0);}

				// Music fades only on the tick the boss's deadtimer equals 1.
				if(grd>90){if(NowBoss.deadtimer==1){mainc.music_fadeout();}}
                if (grd > 90) { if (pos_parts[5] == null) { moves_heroalive(11); } }
			}
			if (sct == 11) {
				if (grd==300){wakegams (20+1, 0);}
				
				moves_heroalive (20,600);
			}
            if(sct==20)
            {
                if (grd == 1){ SetCheckpoint(2); }
				if (grd == 1){ plsnd(0,pos_pos[1]); }
				if (grd==30){wakegams (6, 0);}
				if (grd==45){wakegams (12, 0);}
				if (grd==45){wakegams (11, 0);}


				if(grd>90){if(NowBoss.deadtimer==1){mainc.music_fadeout();}}
	                // Destroying gams[10] leads to the clear sequence, which records checkpoint 3
	                // so that a restart goes straight there.
	                if (grd > 90){if (gams [10] == null) {moves_heroalive (10000);}}
            }


				#region movelevel

				if (sct == 10000)
				{
					if (grd==1){SetCheckpoint(3);}

					if (grd==1){}
					if (grd == 300) {wakeClearGem();}
				}
				#endregion

		}
	}



	private void SetCheckpoint(int kore){mainc.godde.didCheckpointPassed = kore;}
	#endregion




	/// <summary>
	/// Only a call made while NowBoss is null starts the count; later calls are ignored until
	/// NowBoss is null again. bosstime starts at the full window and counts down.
	/// </summary>
	public void StartCountBossBonus(eu_enemy enmm,int modeltime=10800)
	{
		if(NowBoss==null)
		{
			NowBoss = enmm;
			bossisalive = true;
			modelbostime = modeltime;
			bosstime = modeltime;
		}
	}
	/// <summary>
	/// Recomputes mainc.finalbossscore each tick while the boss is alive. With the default 10800,
	/// bosstime 5400 gives 0.5*300 = 150, so a score of 15000. During roughly the first 900 ticks
	/// the value is fixed at 500, giving 50000. Once the boss is dead or gone, the last score
	/// stays.
	/// </summary>
	private void CountBossBonus()
	{
		if(NowBoss == null)
		{
			bossisalive = false;
		}
		else
		{
			if(NowBoss.deadtimer>0)
			{
				bossisalive = false;
			}
		}


		if(bossisalive)
		{
			//count boss score
			if(bosstime>0)
			{
				bosstime --;
			}
			bossbaiten = Mathf.Clamp01((float)bosstime/(float)modelbostime)*300;

			if(bosstime>modelbostime-900){bossbaiten= 500;}


			ActualBossScore = (int)bossbaiten;
			ActualBossScore*=100;


			mainc.finalbossscore = ActualBossScore;
		}
	}
	void Start()
	{
		searchEssentials();
	}
	private void searchEssentials()
	{
		// Binds once; later calls return at once after mainc is found.
		if (mainc != null) {return;}
		GameObject kore = GameObject.Find ("maincontrol");
		if ((kore != null)) {
			mainc = kore.GetComponent<eu_maincontrol> ();
			// Registers this controller with mainc and copies the hero and stage number. The stage
			// number is not re-read later, so the dispatched script stays fixed for this object.
			mainc.stgctr = this;
			hr = mainc.hr;
			nowstage_tmp = mainc.godde.nowstage;
		}
	}

	private void moves_heroalive(int sction,int grde = 0)
	{
		// Blocks section changes while the hero is dead or its life is below zero; the callers run
		// every tick, so the move is attempted again on the next tick.
		if(hr.deadtimer>0){return;}
		if(hr.life<0){return;}
		movesct (sction,grde);
	}









	private void wakeClearGem()
	{
		ClearGem_Spawner.SetActive(true);

	}


}
