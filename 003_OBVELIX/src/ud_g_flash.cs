/*
 * Flashes one renderer when hit and blinks it during invulnerability, reading counters from a
 * ud_basic component each physics step. Start caches either the mesh renderer and its materials or
 * the sprite renderer, chosen by thisis3d. FixedUpdate tints while damaged is positive, clears the
 * tint once after it ends, and toggles visibility while muteki is positive.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.Audio;
using Object = UnityEngine.Object;

public class ud_g_flash : MonoBehaviour
{

    public ud_basic bas;
    public bool thisis3d;
    public bool muteki_tenmetsu;
    Renderer mesh3;
    Material[] mats;
    SpriteRenderer msh_2d;

    // Use this for initialization
    void Start ()
	{

        if (thisis3d) {
            mesh3 = this.GetComponent<MeshRenderer> ();
            // Reading materials gives this renderer its own instances, so the later SetFloat calls
            // touch only this object.
            mats = this.GetComponent<MeshRenderer> ().materials;
        }

        if (!thisis3d) {
            msh_2d = this.GetComponent<SpriteRenderer> ();
        }
    }

    bool wow;
    bool vis;

    void FixedUpdate ()
	{

        if (!thisis3d && msh_2d == null) { return; }
        if (thisis3d && mats.Length == 0) { return; }
        
        if (bas == null) return;


        if (bas.damaged > 0) {

            wow = true;

            Color pp = new Color (0.05f, 0.3f, 0.6f);
            // Brightness alternates every two counts: cnt 0 and 1 are full, 2 and 3 are half.
            if (bas.cnt % 4 < 2) pp *= 0.5f;

            if (!thisis3d) {
                pp.a = 0;
                msh_2d.material.SetColor ("_Tenmetsu", pp);
            }

            if (thisis3d) {
                for (int i = 0; i < mats.Length; i++) {
                    // Only the blue channel is used as emission strength, so it swings between 0.6
                    // and 0.3.
                    mats [i].SetFloat ("_emit_pow", pp.b);
                    
                }
            }

        }


        // The wow flag makes this reset run once when damage ends, not on every step.
        if (bas.damaged <= 0 && wow) {

            wow = false;

            if (!thisis3d) {
                msh_2d.material.SetColor ("_Tenmetsu", new Color (0, 0, 0, 0));
            }

            if (thisis3d) {
                for (int i = 0; i < mats.Length; i++) {
                    mats [i].SetFloat ("_emit_pow", 0);
                }
            }

        }





        if (muteki_tenmetsu) {

            if (bas.muteki > 0) {

                // On muteki values 1, 6, 11 and so on, visibility flips, so the blink changes
                // state every five counts.
                if (bas.muteki % 5 == 1) vis = !vis;
                // When muteki reaches 1, the renderer is forced visible so the blink always ends
                // shown.
                if (bas.muteki == 1) vis = true;

                if (!thisis3d) msh_2d.enabled = vis;
                if (thisis3d) mesh3.enabled = vis;

            }

        }

    }

}
