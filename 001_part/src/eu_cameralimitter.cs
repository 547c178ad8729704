/*
 * Treats this object's position and scale as a box. After four physics ticks, once the hero stands
 * inside that box shrunk by paddings, it copies the box corners into the main control's hero
 * limits and recalculates the camera zone, only once.
 */
using UnityEngine;
using System.Linq;		/* LINQ request*/
using UnityEngine.UI;	/* UI */
using UnityEngine.SceneManagement;  /*SceneManagement*/

public class eu_cameralimitter: MonoBehaviour
{
	private eu_hero hr;
	private int cnt;
	private Vector3 zone_in=Vector3.zero;
	private Vector3 zone_out=Vector3.zero;
	public int IsOnActivated;
	public Vector3 paddings=new Vector3(13,0,0);
	private bool executed=false;
/////////////////////////////////////

	void Start()
	{
      	// Corners ignore rotation: position 10 with scale 4 gives 8 to 12.
      	zone_in=transform.position-transform.localScale/2;
     	zone_out=transform.position+transform.localScale/2;		
		SearchEssentials();
	}
	
	void SearchEssentials()
	{
		if(hr!=null){			return;}
		GameObject herogam=GameObject.Find("hero");
		if(herogam!=null)
		{
			hr=herogam.GetComponent<eu_hero>();
		}
	}
	
    void FixedUpdate ()
    {
		cnt++;
		if(cnt<5){return;}
		if(executed)		{return;}

		SearchEssentials();
		
		if(hr==null){return;}
		Vector3 temppos=hr.nowpos;
		
		// With padding x 13, a box from 0 to 40 accepts hero x strictly between 13 and 27.
		if(temppos.x>zone_in.x+paddings.x && temppos.x<zone_out.x-paddings.x)
		{
			if(temppos.y>zone_in.y+paddings.y && temppos.y<zone_out.y-paddings.y)
			{
				SetHeroIsIntheZone();
				IsOnActivated++;
			}
		}

	}
	
	public void SetHeroIsIntheZone()
	{
		if(executed)		{return;}
		
		hr.mainc.Hero_Limit[0]=zone_in;
		hr.mainc.Hero_Limit[1]=zone_out;
		hr.mainc.Recalc_Camera_Zone();
		executed=true;
	}
	
/////////////////////////////////////////	
}
