/*
 * Helpers meant as animation event targets: self-destruction, sound through the hero's or a linked
 * ud_basic's plsnd, and camera shake. The hero reference is found by object name "hero", and
 * Update retries the lookup until it succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class eu_animeevent : MonoBehaviour {


	public eu_hero hr;
	public ud_basic bas;
	// Use this for initialization
	void Start () {
		hr = GameObject.Find("hero")?.GetComponent<eu_hero>();
	}
	
	// Update is called once per frame
	void Update () {
		if(hr == null){hr = GameObject.Find("hero")?.GetComponent<eu_hero>();}
	}

	#region like animation event

	public void Destroy_Timeout()
	{
		GameObject.Destroy(this.gameObject);
	}


	public void playsound_global(int i=0)
	{
		hr.plsnd(i, transform);
	}
	public void playsound_local(int i=0)
	{
		bas.plsnd(i, transform);
	}


	public void shakecamera(float qkyori=0.5f)
	{
		hr.mainc.CameraQuake(60,qkyori);
	}

	#endregion
}
