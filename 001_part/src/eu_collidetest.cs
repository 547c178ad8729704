/*
 * Flags contact with "enemy"-tagged triggers and alerts their eu_enemy.
 */
using UnityEngine;

public class eu_collidetest : MonoBehaviour {


	public int iscollided;
	public bool locksound;
	public eu_hero hr;

	void FixedUpdate()
	{
		if (iscollided > 0) {
			iscollided -= 1;
		}
	}

	void OnTriggerStay2D(Collider2D aite)
	{
		if (aite.gameObject.tag == "enemy") {
			locksound = false;
				// Reset to 3 on each stay; FixedUpdate counts it down, so it stays positive for
				// three steps after contact ends.
				iscollided = 3;
			eu_enemy enm = aite.gameObject.GetComponent<eu_enemy>();
			if(enm==null){return;}
			enm.Alerted = 5;
		}
	}
}
