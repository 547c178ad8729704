/*
 * Tints a mesh or sprite material with a blinking orange glow while the linked ud_basic's damaged
 * value is positive, writing _Emission for 3D or _Tenmetsu for 2D. The wow flag clears the tint
 * once when damage ends, and the tint is held at black while no ud_basic is linked.
 */
using UnityEngine;
public class eu_g_flash : MonoBehaviour {
	
	public ud_basic bas;
	MeshRenderer msh;
	SpriteRenderer msh_2d;
	public float akarusa = 1f;
	public bool thisis3d;
	// Use this for initialization
	void Start () {
		if (thisis3d) {msh = GetComponent<MeshRenderer> ();}
		if (thisis3d == false) {msh_2d = GetComponent<SpriteRenderer> ();}
	}
	
	bool wow=false;
	void FixedUpdate()
	{
		if (msh == null && msh_2d == null) {return;}

		if (bas == null) {
			if (thisis3d == false) {msh_2d.material.SetColor("_Tenmetsu",new Color(0,0,0,0f));}
			if (thisis3d) {msh.material.SetColor("_Emission",Color.black);}
			return;
		}


		if (bas.damaged > 0) {
			
			
			wow = true;
			Color akt = new Color (0.4f, 0.2f, 0.02f) * akarusa;
			// cnt values 0 and 1 modulo 4 get half brightness, which makes the glow blink.
			if (bas.cnt % 4<2) {akt *= 0.5f;}
			if (thisis3d == false) {akt.a = 0;msh_2d.material.SetColor("_Tenmetsu",akt);}
				if (thisis3d) {msh.material.SetColor("_Emission",akt);}
		}

		if (bas.damaged <= 0) {
			if (wow) {
				wow = false;
				if (thisis3d == false) {msh_2d.material.SetColor("_Tenmetsu",new Color(0,0,0,0f));}
				if (thisis3d) {msh.material.SetColor("_Emission",Color.black);}
			}
		}
	}
}
