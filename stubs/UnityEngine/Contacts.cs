// Stand-in for Unity's 2D physics contacts (no physics engine runs here): after each fixed step,
// every two enabled Collider2D boxes that overlap get OnTriggerEnter2D on the first step and
// OnTriggerStay2D on the later ones when either is a trigger, or OnCollisionEnter2D when neither is
// and one carries a Rigidbody2D. Movement against solid boxes is CharacterController2D's (Prime31).
using System.Collections.Generic;

namespace UnityEngine
{
	static class Contacts
	{
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step()
		{
			var all = (Collider2D[])Object.FindObjectsOfType(typeof(Collider2D));
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (!a.enabled || !b.enabled || a.gameObject == b.gameObject || a.IsDead || b.IsDead) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
					Vector2 ac = a.center, bc = b.center, ae = a.extents, be = b.extents;
					if (Mathf.Abs(ac.x - bc.x) >= ae.x + be.x || Mathf.Abs(ac.y - bc.y) >= ae.y + be.y) continue;
					now.Add((a, b));
					bool enter = !touching.Contains((a, b));
					if (trigger)
					{
						string m = enter ? "OnTriggerEnter2D" : "OnTriggerStay2D";
						Host.Message(a.gameObject, m, b);
						Host.Message(b.gameObject, m, a);
					}
					else if (enter)
					{
						Host.Message(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
						Host.Message(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
					}
				}
			touching = now;
		}
	}
}
