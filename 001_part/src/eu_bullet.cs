/*
 * Runs run_pre then run each physics tick; hitreact plays a sound, spawns a hit effect and may
 * self-destroy.
 */
using UnityEngine;
using System.Linq;		/* LINQ request*/
using UnityEngine.UI;	/* UI */
using UnityEngine.SceneManagement;  /*SceneManagement*/

public class eu_bullet : ud_bullet
{
	void FixedUpdate()
	{
		run_pre();
		run();
	}

	
	public void hitreact(int shurui=0){
		Searchherocmp();
		int tempsou=SoundNum;
		// Sound 20 becomes a random one of 20, 21 or 22.
		if(tempsou==20){tempsou=Random.Range(20,23);}
		hr.plsnd(tempsou,transform);
		
		EFF_Instati(eff_hit_every);
		
		if(!melee && !bomber){Destroy(this.gameObject);}
		
	}
/////////////////EN  OF DOC
}
