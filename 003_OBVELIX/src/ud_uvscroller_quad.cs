/*
 * Same scrolling as ud_uvscroller but for a MeshRenderer: offsets grow by spd each second, with an
 * optional sine wobble of up to 0.3 in x and 0.1 in y.
 */
using UnityEngine;

public class ud_uvscroller_quad : MonoBehaviour {
	public bool wave = false;
	public Vector2 spd = new Vector3(1,0,0);
	private MeshRenderer msh;

	private Vector2 texoff = Vector2.zero;
	private Vector2 texoff_wave = Vector2.zero;

	// Update is called once per frame
	void Update () {
		if(msh == null){ msh = GetComponent<MeshRenderer>(); }
		
		texoff += spd*Time.deltaTime;
		
		if(wave){
			texoff_wave.x = Mathf.Sin(Time.time) * 0.3f;
			texoff_wave.y = Mathf.Sin(Time.time*2) * 0.1f;
		}
		
		// Both texture slots get the same offset, so the normal map stays lined up with the main
		// texture.
		msh.material.SetTextureOffset ("_MainTex", texoff + texoff_wave);
		msh.material.SetTextureOffset ("_BumpMap", texoff + texoff_wave);
	}
}
