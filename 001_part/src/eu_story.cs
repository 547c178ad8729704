/*
 * Drives scripted story scenes on the ud_basic section and tick values, choosing the scene by
 * godde.nowstage each FixedUpdate, then running the shared exit check and run(). Scenes leave
 * through section 10000. There the fader plays at grd 1, and at grd 30 the next stage is stored,
 * the checkpoint is reset, and eu_play is loaded, or eu_title for stage 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class eu_story : ud_basic {


	ud_god godde;
	public Animator fader;
	public RectTransform stafrrr;

	public int NextStagenum;


	void Start()
	{




	}


	void SearchEssentials()
	{
		if(godde == null){godde = GameObject.Find("god").GetComponent<ud_god>();}
	}
	private void FixedUpdate()
	{
		SearchEssentials();

		switch(godde.nowstage)
		{
		case 0:ev_Opening();break;
		case 125:ev_Stage125();break;
		case 10000:ev_Ending();break;
		}

		Go2NextLevel();



		run();


	}


	private void Go2NextLevel()
	{

		if (sct == 10000) {
			if(grd==1){fader.Play("fadeout");}
			if (grd == 30) {
				godde.nowstage = NextStagenum;
				godde.didCheckpointPassed = 0;
				string loadStScene = "eu_play";
				if(NextStagenum==0){loadStScene = "eu_title";}
				SceneManager.LoadScene (loadStScene);
			}
		}
	}




	#region event

	private void Event_TextOnly(int daihonnum,int nextsct)
	{





	}




	/// <summary>
	/// Holding decide runs the game at eight times speed; a key_Menu value of 1 skips to the exit
	/// section.
	/// </summary>
	private void story_Fasten_and_Skip()
	{
		if(godde.key_decide>0){Time.timeScale = 8f;}if (godde.key_decide <= 0) {Time.timeScale = 1f;}
		if(godde.key_Menu==1){movesct (10000);}
	}




	void ev_Opening()
	{


	}


	#endregion




	void ev_Stage125()
	{

		if (sct == 0)
		{
			plsnd_ez(0);
			wakegams(0,0);
			movesct(1);
		}
		NormalTelopSct(1,280,10);

		if (sct == 10)
		{
			slpgams (0);
			wakegams (10);
			movesct (11);
		}
		NormalTelopSct(11,15,-1);
		NormalTelopSct(12,15,-1);
		NormalTelopSct(13,15,-1);
		if(sct==14){if(grd==1){sprrenn[0].sprite = spr_flame[0];}}
		
		NormalTelopSct(14,15,20);


		if (sct == 20)
		{
			plsnd_ez(1);
			plsnd_ez(4);
			slpgams (10);
			wakegams (20);
			movesct (21);
		}
		NormalTelopSct(21,15,-1);
		NormalTelopSct(22,15,30);
		
		if (sct == 30)
		{
			slpgams (20);
			wakegams (30);
			movesct (31);
		}
		NormalTelopSct(31,15,-1);
		NormalTelopSct(32,15,-1);
		if(sct==33){if(grd==1){ anime_play(3,"up");}}
		NormalTelopSct(33,15,40);

		if(sct==40)
		{
			slpgams(30);
			wakegams(40);
			if(grd==10){plsnd_ez(2);movesct(41);}
		}
		NormalTelopSct(41, 15, -1);
		NormalTelopSct(42, 15, -1);
		if(sct==43){if(grd==1){plsnd_ez(3);anime_play(4,"up");}}
		NormalTelopSct(43, 15, 10000);








	}


	/// <summary>
	/// Shows text object numbr at grd delaytext. A decide press while in the section hides it and
	/// moves to nextsc when positive, otherwise to numbr+1, passing delaytext+10 as the grd
	/// argument. For example, NormalTelopSct(14,15,20) shows gams 14 at grd 15, and a press calls
	/// movesct(20,25).
	/// </summary>
	private void NormalTelopSct(int numbr, int delaytext, int nextsc = -1)
	{
		if(sct==numbr){
			if (grd == delaytext) {wakegams (numbr);}
			

			int op = numbr+1;if(nextsc>0){op=nextsc;}
			if (DecidebuttonDeNext (op,delaytext+10)) {slpgams (numbr);}
		}
	}
	private void Showtelop(int suuji=0, int grade = 0)
	{
		if (grd == grade) {wakegams (suuji);}
	}
	private void Slptelop(int suuji=0, int grade = 0)
	{
		if (grd == grade) {slpgams (suuji);}
	}

	private bool DecidebuttonDeNext(int suuji,int grade = 0)
	{
		bool decided= false;
		if (godde.key_decide ==1) {
			movesct (suuji,grade);
			decided = true;
		}
		return decided;
	}




	void ev_Ending()
	{

		if (sct == 0)
		{
			if(grd == 570){ plsnd_ez(0);}
			movesct(10, 800);
		}
		if (sct == 10)
		{
			if(grd == 1){ wakegams(1); }
			// The staff roll rises 0.6 units per tick, or 8 while decide is held, and stops at y
			// 0. From y -600 that takes 1000 ticks, or 75 with the key held.
			float rat = 0.6f; if (godde.key_decide > 0) { rat = 8; }
            Vector3 pos = stafrrr.localPosition; pos.y += rat;
            if (pos.y > 0f) { pos.y = 0f; movesct(100); }
            stafrrr.localPosition = pos;
		} 
		if(sct == 100)
		{
			if(grd>45)
			{
				if(godde.key_decide>0){movesct(10000);}
			}
		}
	}










}
