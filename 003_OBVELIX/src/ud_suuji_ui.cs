/*
 * Splits allnum into three groups of three digits shown in three Text fields, lowest group first,
 * and shifts rct right by spacing per digit unless IsLeftAlign is set.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ud_suuji_ui : MonoBehaviour {

	public int allnum;
    public RectTransform rct;
    public bool IsLeftAlign;

    public Text[] txtmsh = new Text[3];
	public int spacing = 8;

    public ud_suuji_ui () {

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		int remaining = allnum;
        int zu = (remaining.ToString().Length * spacing);
        if (IsLeftAlign) {zu = 0;}
        rct.anchoredPosition = new Vector2(zu,0);

		for(int a=0;a<3;a++){
			int b = remaining % 1000;
			string c = b.ToString();
			if(remaining >= 1000){
				// Example 1005: group 0 shows "005", group 1 shows "1", and group 2 is blank
				// because nothing is left.
				if(b < 10){ c = "00" + b.ToString(); }
				else if(b < 100){ c = "0" + b.ToString(); }
			}
			if(remaining < 1000){ if(b == 0){ if(a > 0){ c = string.Empty; } } }
			txtmsh[a].text = c;
			remaining /= 1000;
		}
	}
}
