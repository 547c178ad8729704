/*
 * Runs the title screen as a section sequence on ud_basic: logo (0), a three-item main menu (10),
 * a seven-item stage list (100) and a fade into eu_play (1000). Menu cursors move on
 * godde.KeyUp_ALL and wrap around, and decide acts when key_decide is 1. After the section logic
 * each tick, two UI roots in pos_pos are eased toward positions set by the current section and the
 * stage cursor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class eu_titlegamen : ud_basic
{
	private const int pStart = 0;
	private const int pLogo = 1;
	private const int pEntrance = 10;
	private const int pSelectPlayng = 100;
	private const int pCustomize = 500;
	private const int pGotoStage01 = 1000;
	private const int pEnd = 999999;

	private int NowMenu_Title;
	private int NowMenu_Stage;
	private int NMAD = -1;

	float UI_all_pos;float UI_stage_pos;

	public ud_god godde;

	//setting menu

	public eu_settingmenu sttmenu;

	public Animator fader;
	public int NextStagenum;

	public eu_menues[] menu_ui;


	private void searchEssentials()
	{
		if(godde == null)
		{
			GameObject kore = GameObject.Find ("god");
			if (kore != null) {
				godde = kore.GetComponent<ud_god> ();
			}
		}
	}
	private void FixedUpdate()
	{
		searchEssentials();




		Run_Titlegamen();



		run ();
	}


	private void Run_Titlegamen()
	{
		//UI．ロゴモーション

		if (sct == 0) {
			if(grd==50){plsnd_ez(10);}
			// Decide is ignored until grd passes 90 on the logo.
			if (grd > 90) {
				if (godde.key_decide == 1) {
					movesct_inc (0);
				}
			}
		}
		if (sct == 1) {
			if (grd == 1) {anime_play (0, "darken");}
			if (grd == 1) {plsnd_ez (0);}
			movesct(pEntrance,5);
		}







		if (sct == pEntrance) {
			UI_all_pos = 50;
			if (grd == 1) {
				for (int opl = 0; opl < 3; opl++) {anime_play (10 + opl, "none");}
				for (int opl = 0; opl < 3; opl++) {anime_play (10 + opl, "close");}
			}
			if (grd == 15) {anime_play (10 + 0, "appear");}
			if (grd == 20) {anime_play (11, "appear");}
			if (grd == 25) {anime_play (12, "appear");}

			if(grd>24)
			{
				bool Moveselect = false;

				// KeyUp_ALL -1 moves to the next item and +1 to the previous one; the wrap keeps
				// the cursor in 0..2, so +1 at item 0 selects item 2.
				if (godde.KeyUp_ALL == -1) {NowMenu_Title +=1;Moveselect =true;}
				if (godde.KeyUp_ALL == +1) {NowMenu_Title -=1;Moveselect =true;}
				// Forces one highlight refresh at grd 25, right after the last item appears, so a
				// cursor shows without input.
				if(grd==25){Moveselect =true;}

				if (Moveselect) {
					plsnd_ez (2);
					if (NowMenu_Title < 0) {NowMenu_Title = 2;}
					if (NowMenu_Title > 2) {NowMenu_Title = 0;}
					for (int opl = 0; opl < 3; opl++) {
						if(opl == NowMenu_Title){anime_play (10 + opl, "hover");}
						if(opl != NowMenu_Title){anime_play (10 + opl, "close");}}
				}

				if(godde.key_decide == 1)
				{
					bool decided = false;
					if(NowMenu_Title == 0){decided =true;}//Select Mission
					// Only item 0 leaves the menu; Customize sets sttmenu.TriggerMenu and stays in
					// this section.
					if(NowMenu_Title == 1){sttmenu.TriggerMenu = true;}//Customize
					if(NowMenu_Title == 2){Application.Quit();}//Quit
					if(decided)
					{
						plsnd_ez(0);
						anime_play(NowMenu_Title+10,"decide");
						movesct_inc (0);
					}
				}
			}
		}
		if (sct == 11) {
			if(grd==1){plsnd_ez (0);}
			if (grd==10) {movesct (pSelectPlayng);}
		}


		if (sct == pSelectPlayng) {
			
			if (grd==1) {anime_play (19, "appear"); pos_pos [0].localPosition = new Vector3 (-90, 0, 0);UI_all_pos = 100;


				
			}
			if (grd == 1) {
				for (int opl = 0; opl <= 6; opl++) {
					anime_play (20 + opl, "close");
				}
				anime_play (20 + NowMenu_Stage, "closed");
			}

			if(grd>10)
			{
				bool Moveselect = false;

				if (godde.KeyUp_ALL == -1) {NowMenu_Stage +=1;Moveselect =true;}
				if (godde.KeyUp_ALL == +1) {NowMenu_Stage -=1;Moveselect =true;}
				if(grd==11){Moveselect =true;}

				if (Moveselect) {
					plsnd_ez (2);

					if (NowMenu_Stage < 0) {NowMenu_Stage = 6;}
					if (NowMenu_Stage > 6) {NowMenu_Stage = 0;}

					Activaettelp(NowMenu_Stage);


					// Scroll target for the stage list; the y target below is 5.5 per item, so
					// item 3 gives 16.5.
					UI_stage_pos = NowMenu_Stage * -5.5f;
					for (int opl = 0; opl <= 6; opl++) {
						if(opl == NowMenu_Stage){anime_play (opl + 20, "hover");}
						if(opl != NowMenu_Stage){anime_play (opl + 20, "close");}}
				}
				
				if(godde.key_decide == 1)
				{
					bool decided = false;
					// Only stage 0 can be entered; other items play sound 1 and stay put.
					if(NowMenu_Stage == 0){decided =true;}//Select Mission
					if(decided == false){plsnd_ez(1);}

					if(decided)
					{
						plsnd_ez(0);
						anime_play(NowMenu_Stage+20,"decide");
						movesct_inc (0);
					}
				}
				
				if (godde.key_cancel == 1) {
					plsnd_ez(1);
					// Activaettelp(-1) matches no index, so all stage panels are hidden before
					// returning to the main menu.
					Activaettelp(-1);
					movesct(pEntrance,0);
				}
				
			}
		}
		//２部
		if (sct == 101) {
			if(grd==10){movesct(pGotoStage01,0);}
		}
		if(sct==pGotoStage01)
		{
			if(grd==1){fader.Play("fadeout");}
			if(grd==60){wakegams(10);}
			if(grd==190){slpgams(9);}
			// Loads the scene 200 ticks into the fade section, after the stage number is stored
			// and hero values are reset on godde.
			if(grd==200)
			{
				godde.nowstage = NextStagenum;
				godde.ResetHeroValues();
				SceneManager.LoadScene ("eu_play");
			}

		}


		//UIアニメション


		Vector3 targy = new Vector3 (-UI_all_pos, 0, 0);
		Vector3 soa = targy - pos_pos [0].localPosition;
		// Closes 16% of the gap to the target each tick, an eased slide; td (0.016) stands in for
		// frame time.
		pos_pos [0].localPosition += soa * 10 * td;


		// The same easing moves pos_pos[5] vertically, driven by UI_stage_pos.
		targy = new Vector3 (0, -UI_stage_pos, 0);
		soa = targy - pos_pos [5].localPosition;
		pos_pos [5].localPosition += soa * 10 * td;
	}



	/// <summary>
	/// Wakes gams 20+o and sleeps the rest of gams 20..31; any o outside 0..11 sleeps all twelve.
	/// </summary>
	private void Activaettelp(int o)
	{
		for(int opl=0;opl<12;opl++)
		{
			if(opl==o){wakegams(20+opl);}
			if(opl!=o){slpgams(20+opl);}
		}
	}
}
