/*
 * Draws a long integer as a row of digit sprites, rebuilding the display only when allnum differs
 * from the last drawn value; [ExecuteInEditMode] makes this run in the editor too. Digits run
 * right to left from index 0, leading zeros beyond zerokeshi_keta are hidden, and colours change
 * every color_keta digits. In timermode the value is capped, a half-space gap follows each digit
 * pair and up to four separator sprites are shown.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ud_numbers : MonoBehaviour {

	public long allnum;
	private long lastnum;
	public bool timermode;
	public Transform leftarray;

	public int[] num = new int[14];
    public SpriteRenderer[] suujisp = new SpriteRenderer[14];
    public SpriteRenderer[] suujisp_timer = new SpriteRenderer[4];
	public Sprite[] suuji_texture = new Sprite[10];
	public float suujispace = 0.1f;
	public int color_keta = 3;
	public Color[] suujicol = new Color[4];

	private int foundzero = 1;
	public int zerokeshi_keta = 1;

	// Update is called once per frame
	void Update () {
		// Comparing against lastnum skips the sprite rebuild on frames where the value is
		// unchanged.
		if(lastnum != allnum){
			changehyouji();
			lastnum = allnum;
		}
	}

	void changehyouji(){
		// Negative values are written back to allnum as 0, so the stored value changes too.
		if(allnum < 0){ allnum = 0; }
		long remaining = allnum;
		if(timermode){
			if(remaining > 995999){ remaining = 995999; }
		}
		// num[a] ends up as the a-th decimal digit from the right, e.g. 407 gives num =
		// 7,0,4,0,... with higher slots 0.
		for(int a=0;a<num.Length;a++){
			if(a == 0){ num[a] = (int)(remaining % 10); }
			if(a > 0){
				remaining /= 10;
				num[a] = (int)(remaining % 10);
			}
		}
		foundzero = 0;
        // foundzero becomes the index of the highest nonzero digit, 0 if none; the clamp then
        // forces at least zerokeshi_keta digits visible, e.g. allnum 5 with zerokeshi_keta 1 shows
        // "05".
        for (int i = num.Length - 1; i > 0; i--) {
			if(num[i] != 0){ foundzero = i; break; }
		}
		foundzero = Mathf.Clamp(foundzero,zerokeshi_keta,20);
		if(timermode){
            suujisp_timer[0].gameObject.SetActive(false);
            suujisp_timer[1].gameObject.SetActive(false);
            suujisp_timer[2].gameObject.SetActive(false);
            suujisp_timer[3].gameObject.SetActive(false);
		}
		for(int a=0;a<suujisp.Length;a++){
			Vector3 v = Vector3.zero;
			// Digits go leftward at -suujispace each; in timermode the added half-spaces after
			// indices 1, 3, 5 and 7 open gaps between digit pairs.
			v.x = a * (-suujispace);
			if(timermode){
				if(a > 1){ v.x += (-suujispace * 0.5f); }
                if(a > 3){ v.x += (-suujispace * 0.5f); }
                if(a > 5){ v.x += (-suujispace * 0.5f); }
                if(a > 7){ v.x += (-suujispace * 0.5f); }
			}
			suujisp[a].transform.localPosition = v;
			// The digit value indexes suuji_texture directly, so it needs ten sprites ordered 0 to
			// 9, and suujisp must not be longer than num.
			suujisp[a].sprite = suuji_texture[num[a]];
			if(a <= foundzero){ suujisp[a].gameObject.SetActive(true); }
			if(a > foundzero){ suujisp[a].gameObject.SetActive(false); }
			// With color_keta 3: indices 0-2 get colour 0, 3-5 colour 1, 6 colour 2, and 7 and up
			// colour 3, since the last check overrides the one before it.
			if(a < color_keta){ suujisp[a].color = suujicol[0]; }
			if(a >= color_keta && a < color_keta*2){ suujisp[a].color = suujicol[1]; }
			if(a >= color_keta*2){ suujisp[a].color = suujicol[2]; }
			if(a >= color_keta*2+1){ suujisp[a].color = suujicol[3]; }
		}
		if(timermode){
            suujisp_timer[0].gameObject.SetActive(true);
            suujisp_timer[0].color = suujicol[0];
            suujisp_timer[0].transform.localPosition = new Vector3(-suujispace*1.75f,0,0);
			// Separator 0 always shows; separators 1-3 show only when digit 4, 6 or 8 to their
			// left is visible.
			if(suujisp[4].gameObject.activeSelf){
                suujisp_timer[1].gameObject.SetActive(true);
                suujisp_timer[1].color = suujicol[1];
                suujisp_timer[1].transform.localPosition = new Vector3(-suujispace*4.25f,0,0);
            }
			if(suujisp[6].gameObject.activeSelf){
                suujisp_timer[2].gameObject.SetActive(true);
                suujisp_timer[2].color = suujicol[1];
                suujisp_timer[2].transform.localPosition = new Vector3(-suujispace*6.75f,0,0);
            }
			if(suujisp[8].gameObject.activeSelf){
                suujisp_timer[3].gameObject.SetActive(true);
                suujisp_timer[3].color = suujicol[1];
                suujisp_timer[3].transform.localPosition = new Vector3(-suujispace*9.25f,0,0);
            }
		}
		// leftarray is offset by one spacing per visible digit index, plus in timermode half a
		// spacing and another half for each extra visible separator.
		if(leftarray != null){
			if(!timermode){ leftarray.localPosition = new Vector3(suujispace*foundzero,0,0); }
			if(timermode){
				Vector3 v = new Vector3(suujispace*foundzero,0,0);
				v.x += suujispace * 0.5f;
                if (suujisp_timer[1].gameObject.activeSelf) { v.x += suujispace * 0.5f; }
                if (suujisp_timer[2].gameObject.activeSelf) { v.x += suujispace * 0.5f; }
                if (suujisp_timer[3].gameObject.activeSelf) { v.x += suujispace * 0.5f; }
                leftarray.localPosition = v;
			}
		}
	}
}
