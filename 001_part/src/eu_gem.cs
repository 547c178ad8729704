/*
 * Plays a sound when spawned. After 100 physics steps it checks each step whether the hero is
 * within √6 (about 2.45) units. Once that happens, it reports the pickup to the main control and
 * stores itself in slot 15 of the hero's gams array.
 */
using UnityEngine;

public class eu_gem : MonoBehaviour
{
	public eu_hero hr;
	int didgotyet = 0;
	int grd = 0;
	// Use this for initialization
	void Start()
	{
		seearchessentials();
		hr.plsnd(13,transform);
	}

	void seearchessentials(){
		if(hr==null){
			hr = GameObject.Find("hero").GetComponent<eu_hero>();
		}
	}

	void FixedUpdate()
	{
		seearchessentials();
		grd++;
		if(grd<100) return;
		if(didgotyet==0){
			float sqrdist = (hr.nowpos - transform.position).sqrMagnitude;
			if(sqrdist<6f){
				hr.mainc.GotGem();
				hr.gams[15] = gameObject;
				didgotyet = 1;
			}
		}
		if(didgotyet==1){
		}
	}
}
