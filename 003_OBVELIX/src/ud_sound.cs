/*
 * Drives one AudioSource: every frame its volume is rebuilt from the inspector volume, the
 * matching slider in the ud_god config and an optional fade, and loop() wraps playback from
 * loopout back to loopin. sndplay ignores calls within freezekikan seconds of the last one. With
 * korebgm 2, Start keeps one persistent music object per name: it is renamed with "_playing" and
 * survives scene loads, and a later copy with the same kyokuid destroys itself, while a different
 * kyokuid replaces the old one.
 */
using UnityEngine;

public class ud_sound : MonoBehaviour {
	public int korebgm;
	public bool readyexist;
	public int kyokuid;
	private ud_god godde;

	public bool looping = false;
	public bool randompitch = false;
	public bool fadeout = false;
	public bool matagu = false;

	//loop properties
	public float loopin = 7.109f;
	public float loopout = 74.122f;
	public float looptest = 60;
	private AudioSource aud;

	private float initvol = 1.0f;
	private float initpitch = 1.0f;
	public float[] randomhaba = new float[2];
	public float fadeoutspd = 1;
	private float fadeoutgrd = 1;
	public float matagu_autodestroy = 3;
	private string namae_stored = string.Empty;
	private float nowvol = 0.2f;
	private float pastvol = 0.2f;

	private float freezekikan = 0.03f;

	private float freezekikan_grd;

	// Use this for initialization
	void Start () {
		aud = GetComponent<AudioSource>();
		// Needs an object named "god" carrying ud_god, since editvol reads its loaded_cfg
		// immediately below.
		godde = GameObject.Find("god").GetComponent<ud_god>();
		// Captured before editvol writes the volume, so the inspector value stays the base for
		// every later rescale.
		initvol = gameObject.GetComponent<AudioSource>().volume;
		initpitch = gameObject.GetComponent<AudioSource>().pitch;
		editvol();
		if(korebgm == 2){
			bool flg = false;
			GameObject job = GameObject.Find(gameObject.name+"_playing");
			if(job == null){ flg = false; }
			if(job != null){
				ud_sound msc = job.GetComponent<ud_sound>();
				if(msc.readyexist){
					if(msc.kyokuid == kyokuid){
						flg = true;
						// flg true skips the rename below, leaving the already playing copy in
						// charge.
						Destroy(gameObject);
					}
					if(msc.kyokuid != kyokuid){
						Destroy(msc.gameObject);
					}
				}
			}
			if(!flg){
				gameObject.name = gameObject.name + "_playing";
				readyexist = true;
				transform.parent = null;
				DontDestroyOnLoad(gameObject);
			}
		}
	}

	public void sndplay(){
		// Throttle: freezekikan_grd counts down in unscaled time in Update.
		if(freezekikan_grd > 0){ return; }
		if(randompitch){ aud.pitch = Random.Range(randomhaba[0],randomhaba[1]); }
		aud.Play();
		freezekikan_grd = freezekikan;
		// matagu sounds are detached and kept across scene loads, then destroyed after
		// matagu_autodestroy seconds.
		if(matagu){
			transform.parent = null;
			DontDestroyOnLoad(gameObject);
			Destroy(gameObject,matagu_autodestroy);
		}
	}

	public void sndstop(){
		aud.Stop();
	}

	void editvol(){
		// Slider times 0.05: the default 10 gives half of initvol and 20 gives all of it; types 2
		// and 3 share the music slider.
		if(korebgm == 0){ nowvol = initvol * (godde.loaded_cfg._dat.sound_snd_vol*0.05f); }
		if(korebgm == 1){ nowvol = initvol * (godde.loaded_cfg._dat.sound_vce_vol*0.05f); }
		if(korebgm == 2){ nowvol = initvol * (godde.loaded_cfg._dat.sound_msc_vol*0.05f); }
		if(korebgm == 3){ nowvol = initvol * (godde.loaded_cfg._dat.sound_msc_vol*0.05f); }

		//フェードアウト
		if(fadeout){
			// fadeoutgrd falls by fadeoutspd per second and is clamped at 0, and the shown code
			// never raises it again.
			fadeoutgrd -= (fadeoutspd * Time.deltaTime);
			fadeoutgrd = Mathf.Clamp01(fadeoutgrd);
		}
		nowvol *= fadeoutgrd;

		//現在の倍率を保存
		pastvol = nowvol;

		//音量適用
		gameObject.GetComponent<AudioSource>().volume = nowvol;
	}
	void loop(){
		if(Input.GetKeyDown(KeyCode.H)){
			// Pressing H jumps to two seconds before loopout.
			aud.time = loopout - 2;
		}
		if(gameObject.GetComponent<AudioSource>().time > loopout){
			gameObject.GetComponent<AudioSource>().time = loopin;
		}
	}

	
	// Update is called once per frame
	void Update () {
		if(freezekikan_grd>0){ freezekikan_grd -= Time.unscaledDeltaTime; }

		editvol();
		if(looping){ loop(); }
	}
}
