/*
 * Scrolls the main and bump texture offsets of the SkinnedMeshRenderer's material by spd per
 * second, adding a sine wobble of up to 0.3 in x and 0.1 in y when wave is set.
 */
using UnityEngine;

public class ud_uvscroller : MonoBehaviour {
	public bool wave = false;
	public Vector2 spd = new Vector3(1,0,0);
	private SkinnedMeshRenderer msh;

	private Vector2 texoff = Vector2.zero;
	private Vector2 texoff_wave = Vector2.zero;

	// Update is called once per frame
	void Update() {
		if(msh == null){ msh = GetComponent<SkinnedMeshRenderer>(); }
		
		texoff += spd*Time.deltaTime;
		
		if(wave){
			texoff_wave.x = Mathf.Sin(Time.time) * 0.3f;
			texoff_wave.y = Mathf.Sin(Time.time*2) * 0.1f;
		}
		
		// Reading .material gives this renderer its own material instance, so other objects
		// sharing the material are not shifted.
		msh.material.SetTextureOffset ("_MainTex", texoff + texoff_wave);
		msh.material.SetTextureOffset ("_BumpMap", texoff + texoff_wave);
	}
}
