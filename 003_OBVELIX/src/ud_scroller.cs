/*
 * Moves the object by spd times a fixed 0.016 each physics step; with looper set, y wraps between
 * loopin.y and loopout.y in the direction of motion.
 */
using UnityEngine;

public class ud_scroller : MonoBehaviour {
	private const float td = 0.016f;
	public bool looper = false;
	public Vector3 spd = new Vector3(0,0,3);
	public Vector3 loopin = new Vector3(0,-1,0);
	public Vector3 loopout = new Vector3(0, 1,0);
	
	void FixedUpdate () {
		Vector3 v = transform.localPosition;
		v += spd * td;
		if(looper){
			// Overshoot is carried over: loopout.y 1, v.y 1.05 gives -1 + 0.05 = -0.95.
			if(v.y > loopout.y && spd.y > 0){ v.y = loopin.y + (v.y - loopout.y); }
			if(v.y < loopin.y && spd.y < 0){ v.y = loopout.y + (v.y - loopin.y); }
		}
		transform.localPosition = v;
	}

}
