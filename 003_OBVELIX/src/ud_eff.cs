/*
 * Moves an effect by vec * spd per tick, in local or world space, and destroys it once its
 * lifetime runs out; lifetime 120 is destroyed on the 121st run() call. Awake jitters its start
 * position by up to initbure.
 */
using UnityEngine;


public class ud_eff : MonoBehaviour {

    public int lifetime = 120;
    public Vector3 vec = Vector3.zero;
    public float spd = 10.0f;
    public string eff_kind = string.Empty;
    public bool Vec_Absolute = false;
    public float initbure = 0f;
    float _td = 0.016f;

    void Awake() {
        transform.Translate(new Vector3(Random.Range(-initbure, initbure), Random.Range(-initbure, initbure), 0f));
    }

    public void run() {
        Vector3 spdvec = vec * spd * _td;
        // z is forced to 0.01 every tick, so the effect drifts slowly along z whatever vec is.
        spdvec.z = 0.01f;

        if (!Vec_Absolute) {
            transform.Translate(spdvec);
        }

        if (Vec_Absolute) {
            transform.Translate(spdvec, Space.World);
        }

        lifetime--;
        if (lifetime < 0) {
            Destroy(this.gameObject);
        }

    }
}
