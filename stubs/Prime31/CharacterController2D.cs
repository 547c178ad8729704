// Stand-in for the Prime31 CharacterController2D asset (third party, not in the repository): a
// box (the object's Collider2D, else 1x1) moved by move(), stopped by the solid (non-trigger)
// Collider2D boxes in platformMask's layers; isGrounded is set when a downward move was stopped.
using UnityEngine;

namespace Prime31
{
	public class CharacterController2D : MonoBehaviour
	{
		public int platformMask = ~0;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		public void move(Vector3 deltaMovement)
		{
			Collider2D me = GetComponent<Collider2D>();
			Vector2 ext = me != null ? me.extents : new Vector2(0.5f, 0.5f);
			Vector2 off = me != null ? (Vector2)(me.center - (Vector2)transform.position) : Vector2.zero;
			Vector3 p = transform.position;
			var solids = new System.Collections.Generic.List<Collider2D>();
			foreach (Collider2D c in FindObjectsOfType(typeof(Collider2D)))
				if (c.enabled && !c.isTrigger && c != me && c.gameObject != gameObject && (platformMask & (1 << c.gameObject.layer)) != 0) solids.Add(c);
			float dx = Sweep(p.x + off.x, p.y + off.y, ext, deltaMovement.x, true, solids);
			float dy = Sweep(p.x + off.x + dx, p.y + off.y, ext, deltaMovement.y, false, solids);
			isGrounded = deltaMovement.y <= 0 && dy > deltaMovement.y;
			transform.position = new Vector3(p.x + dx, p.y + dy, p.z);
			velocity = new Vector3(dx, dy, 0) / Mathf.Max(Time.deltaTime, 1e-6f);
		}

		// Moves the box along one axis by d, stopping at the first solid box in the way.
		static float Sweep(float x, float y, Vector2 ext, float d, bool alongX, System.Collections.Generic.List<Collider2D> solids)
		{
			foreach (Collider2D c in solids)
			{
				Vector2 cc = c.center, ce = c.extents;
				float gapOther = alongX ? Mathf.Abs(y - cc.y) - (ext.y + ce.y) : Mathf.Abs(x - cc.x) - (ext.x + ce.x);
				if (gapOther >= -1e-4f) continue;
				float me = alongX ? x : y, other = alongX ? cc.x : cc.y, sum = alongX ? ext.x + ce.x : ext.y + ce.y;
				if (d > 0 && other > me) d = Mathf.Min(d, Mathf.Max(0, other - me - sum));
				if (d < 0 && other < me) d = Mathf.Max(d, Mathf.Min(0, other - me + sum));
			}
			return d;
		}
	}
}
