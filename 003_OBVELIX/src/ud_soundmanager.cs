/*
 * Queues plays by index: playsnd marks a slot and sets its x position, and Update plays each
 * marked sound once and clears it, so repeat requests in one frame collapse.
 */
using UnityEngine;

public class ud_soundmanager : MonoBehaviour {

	public ud_sound[] snd = new ud_sound[1];
	private bool[] sndok = new bool[200];

	public void playsnd(int k, float pos = 0f){
		if(k < 0){ return; }
		if(snd[k] == null){ return; }
		// sndok has 200 slots, independent of snd's length.
		if(sndok[k] == true){ return; }
		snd[k].transform.position = new Vector3(pos,0,0);
		sndok[k] = true;
	}
	public void stopsnd(int k){
		snd[k].sndstop();
	}
	public void fadesnd(int k){
		snd[k].fadeout = true;
	}

	// Update is called once per frame
	void Update () {
		for(int a=0;a<snd.Length;a++){
			if(sndok[a]==true){ snd[a].sndplay(); sndok[a]=false; }
		}
	}
}
