/*
 * Spawns bursts of effect prefabs at emit_pos for a set number of physics steps, then destroys
 * itself. Start picks a mode from seedtype. In "nyoro" mode the object gets a random spin, and
 * each emission steps emit_pos forward at a shrinking speed. In "grav" mode emit_pos gets a small
 * sideways drift plus an upward speed that drops every step. Each emitting step spawns exp_main,
 * and exp_sub if it is set, with jittered position and rotation, and can play a sound through the
 * hero.
 */
using UnityEngine;

public class eu_exp_emitter : MonoBehaviour
{
	eu_hero hr;
	public int rate=5;
	public int autodeath = 30;
	public GameObject exp_main;

	public GameObject exp_sub;
	/// <summary>
	/// Emission stops once grd passes this value, even while the object still lives.
	/// </summary>
	public int emit_enable = 30;

	public Transform emit_pos;
	public int sndnumber = -1;
	public bool snd_repeat = false;
	public float randompos = 0.1f;
	public float randomrol = 30f;
	public string seedtype = string.Empty;
	public float Nyoro_Spd = 0.2f;
	public float Grav_bai = 1f;

	public bool rol_zero_fixed = false;
	public float rol_zero = 0f;

	private float grav_now = 12f;
	private float _td = 0.016f;

	int grd = 0;
	int soundgrd = 0;
	Vector3 vecc = Vector3.zero;
	// Use this for initialization
	void Start()
	{
		hr = GameObject.Find("hero").GetComponent<eu_hero>();
		if(seedtype == "nyoro"){
			transform.rotation = Quaternion.Euler(0f,0f,Random.Range(0,360));
		}
		if(seedtype == "grav"){
			vecc.x = Random.Range(-1f,1f);
			vecc = vecc.normalized * Nyoro_Spd * _td;
			grav_now = Random.Range(10f,20f);
		}
	}

	void plsnd(int i = 0){
		hr.plsnd(i,transform);
	}

	void FixedUpdate()
	{
		grd++;
		autodeath--;
		// With autodeath at 30 the count reaches 1 on step 29. With rate 5, emissions therefore
		// fall on steps 1, 6, 11, 16, 21 and 26.
		if(autodeath==1){
			Destroy(gameObject);
		}
		if(seedtype == "grav"){
			Vector3 p = emit_pos.position;
			Vector3 v = vecc;
			// grav_now drops by 0.8 each step, and the point rises by grav_now times 0.016.
			// Starting at 15, the first rise is 14.2 × 0.016 ≈ 0.23, and the point turns downward
			// after about 19 steps.
			grav_now -= 50*_td;
			v.y += grav_now *_td;
			p += v;
			emit_pos.position = p;
		}
		// This check comes after the grav movement, so emit_pos still moves when no prefab is set.
		if(exp_main==null) return;
		// grd starts at 1, so the first emission comes on the first step. A rate of 0 or 1 emits
		// on every step.
		if(rate <= 1 || grd%rate==1){
			if(grd<=emit_enable){
				if(sndnumber>=0){
					plsnd(sndnumber);
					// Unless snd_repeat is set, the sound plays only on the first emission.
					if(!snd_repeat){
						sndnumber = -1;
					}
				}
			var v = emit_pos.position;
				var vr = emit_pos.rotation.eulerAngles;
				vr.z += Random.Range(-randomrol,randomrol);
				if(rol_zero_fixed){
					vr.z = rol_zero;
				}
			if(seedtype == "nyoro"){
				vecc = (emit_pos.TransformDirection(new Vector3(1f,Random.Range(-0.5f,0.5f),0)).normalized*Nyoro_Spd);
				v += vecc;
				emit_pos.position = v;
				// Speed shrinks by 5% per emission: 0.2, then 0.19, then 0.1805.
				Nyoro_Spd *= 0.95f;
			}
				v += new Vector3(Random.Range(-randompos,randompos),Random.Range(-randompos,randompos),0);
			Instantiate(exp_main,v,Quaternion.Euler(vr));
				if(exp_sub==null) return;
				v += new Vector3(Random.Range(-randompos,randompos),Random.Range(-randompos,randompos),0);
				Instantiate(exp_sub,v,Quaternion.Euler(vr));
			}
		}
	}
}
