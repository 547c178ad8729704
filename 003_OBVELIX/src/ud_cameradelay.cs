/*
 * Places this object at pare's position with x and y scaled by bai, each frame and in edit mode;
 * pare at (10, 4, -10) with 0.7 gives (7, 2.8, -10).
 */
using UnityEngine;
[ExecuteInEditMode]
public class ud_cameradelay : MonoBehaviour {

    public Transform pare;
    public float bai = 0.7f;

	// Update is called once per frame
	void Update () {
	if (pare != null) {


            Vector3 set = pare.position;
            set.x *= bai;
            set.y *= bai;
            transform.position = set;

        }
    }
}
