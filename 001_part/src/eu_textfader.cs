using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Reveals a Text one character every two ticks after an optional delay, keeping a line break in
/// place so the layout does not jump.
/// </summary>
public class eu_textfader : MonoBehaviour {

	public Text txtren;
	private RectTransform rct;

	public string txt_moto = string.Empty;
	string pasttext = string.Empty;

	int serchr =0;
	int grd = 0;
	int ban = 0;






	private bool inited = false;
	public int delayed = 0;



	void OnEnable()
	{
		InitText();
	}

	private void InitText()
	{
		txtren = GetComponent<Text> ();

		grd = 0;ban = 0;twocolumn = -1;

		// Takes the text typed into the component as the source and clears the display; a reveal
		// cut short by a disable keeps its source unless the text was changed meanwhile.
		if (!drawok || txtren.text != pasttext) { txt_moto = txtren.text; }

		//改行文字で分かれたテクストを作る
		char[] delimiterChars = {'\n'}; 
		string[] texts = txt_moto.Split(delimiterChars);  
		// Only the first line break is tracked; the length of the first line sets where a
		// temporary "\n" is added.
		if (texts.Length > 1) {
			//2重に改行できないけど、置いておく
			twocolumn = texts[0].Length;
		}



		inited = true;
		drawok = true;
		txtren.text = string.Empty;
	}

	int twocolumn = -1;




	private bool drawok = false;
	void FixedUpdate()
	{
		if(inited == false)
		{
			InitText();
		}

		if (drawok) {
			grd = grd + 1;
			if (grd >= delayed) {
				// Once grd reaches delayed, one character is added on each odd tick, so 20
				// characters take about 40 ticks.
				if (grd % 2 == 1) {ban = ban + 1;}
			}
			if (ban > txt_moto.Length) {ban = txt_moto.Length;}

			string tmp = txt_moto.Substring(0, ban);
			if (twocolumn >= 0) {
				// Adds a trailing break until the first line is complete, so the second line's
				// slot is kept before its text shows up.
				if (ban < twocolumn + 1) {
					tmp += "\n";
				}
			}

			txtren.text = tmp;
			pasttext = tmp;
			if(ban >= txt_moto.Length){
				drawok = false;
			}
		}
	}




	public void setcolor(int hbangou = 0)
	{
	}


	public void deletetext()
	{
		drawok = false;
		txt_moto = string.Empty;
		txtren.text = string.Empty;
		pasttext = string.Empty;
		grd = 0;ban = 0;
	}





}
