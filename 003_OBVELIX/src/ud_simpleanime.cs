/*
 * Cycles the SpriteRenderer through animframe, moving on one frame every framenagasa physics
 * steps; looping wraps to 0, clamping holds the last frame, and otherwise the object is destroyed
 * past the end. x_nobi grows x scale from 0 by 0.1 per step up to 1.
 */
using UnityEngine;

public class ud_simpleanime : MonoBehaviour {
	public Sprite[] animframe = new Sprite[3];
	public int framenagasa = 3;
	public bool looping = true;
	public bool clamping = false;
	public bool randomstart = false;
	public bool x_nobi = false;

	private float x_nobi_bai = 0.1f;

	private SpriteRenderer sprren;
	private int frame = 0;
	private int grd = 0;

	void Start () {
		sprren = GetComponent<SpriteRenderer>();
		if(randomstart){ frame = Random.Range(0,animframe.Length); }
		if(x_nobi){ sprren.transform.localScale = new Vector3(0,1,1); }
	}

	void FixedUpdate () {
		grd++;
		if(grd >= framenagasa){ frame++; grd=0; }
		if(looping){ if(frame >= animframe.Length){ frame = 0; } }
		if(x_nobi){
			sprren.transform.localScale = new Vector3(x_nobi_bai,1,1);
			x_nobi_bai += 0.1f;
			if(x_nobi_bai > 1){ x_nobi_bai = 1; }
		}
		if(!looping){
			if(clamping){ frame = Mathf.Clamp(frame,0,animframe.Length-1); }
			if(!clamping){
				if(frame >= animframe.Length){
					// Index is pulled back so the sprite assignment below stays in range, because
					// Destroy only takes effect later.
					frame = animframe.Length - 1;
					sprren.enabled = false;
					Destroy(gameObject);
				}
			}
		}
		sprren.sprite = animframe[frame];
	}

}
