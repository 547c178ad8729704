/*
 * Plays a sequence of steps from cutss_list, counting physics ticks in grd. Each step can swap the
 * active object, then moves to nextsct after grd_auto ticks or, past grd_clicked ticks, when keyz
 * equals 1. A step marked toend sets sct to 5000 and exits cutscene mode. It then plays the
 * mask_out fade and destroys this object 59 ticks later.
 */
using UnityEngine;
using System.Linq;		/* LINQ request*/
using UnityEngine.UI;	/* UI */
using UnityEngine.SceneManagement;  /*SceneManagement*/

[System.Serializable]
public class cutscene_property
{
	public string descr=string.Empty;
	public GameObject gams;
	public Animator anms;
	public int textnum=-1;
	public int textgrd=5;
	public int textcol=0;
	public int grd_auto=180;
	public int grd_clicked=10;
	public int nextsct=1;
	public bool toend;
}
/////////////////////////////////////
// eu_cutscenes ///////////////////////////////

public class eu_cutscenes : MonoBehaviour {
/////////////////////////////////////
	eu_maincontrol mainc;
	public cutscene_property[] cutss_list=new cutscene_property[1];
	public Animator fadeanim;
	GameObject nowactive;
	int grd;
	int sct;
/////////////////////////////////////	
	private void seearchessentials()
	{
		if(mainc==null){
			mainc=GameObject.Find("maincontrol").GetComponent<eu_maincontrol>();
			// Cutscene mode is entered on the first tick the main control is found.
			mainc.EnterCutscene();
		}		
	}
	
	private void FixedUpdate(){
	seearchessentials();

	if(sct<5000){
		int scts=sct;

		int grd_auto=cutss_list[scts].grd_auto;
		int textgrd=cutss_list[scts].textgrd;
		int textnum=cutss_list[scts].textnum;
		int textcol=cutss_list[scts].textcol;

		
		int grd_clicked=cutss_list[scts].grd_clicked;
		int nextsct=cutss_list[scts].nextsct;
		bool nextorder=false;
		
		// grd is 1 on the first tick of a step, since it is reset to 0 and then incremented.
		if(grd==1){
			if(cutss_list[scts].gams!=null){
				if(nowactive!=null){
				nowactive.SetActive(false);
				}
				nowactive=cutss_list[scts].gams;
				nowactive.SetActive(true);
			}
		}

		if(grd>grd_auto){
			nextorder=true;
		}
		if(grd>grd_clicked && mainc.godde.keyz==1){
			nextorder=true;
		}
	
		if(nextorder){
			sct=nextsct;
			if(cutss_list[scts].toend){
				sct=5000;
				mainc.ExitCutscene();
			}
			grd=0;
			scts=sct;


		}		
	}

	if(sct==5000){
		if(grd==1){
		fadeanim.Play("mask_out",0,0);
		}
		if(grd==60){
		Destroy(this.gameObject);
		}
	}
	
	grd++;

/////////////////////////////////////	
	}
}
