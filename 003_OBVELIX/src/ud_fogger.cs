/*
 * Writes the fog color, the fog start and end distances and the ambient light into RenderSettings
 * every frame, in edit mode too, so inspector changes show at once.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ud_fogger : MonoBehaviour {

    public Color fogcol = new Color(0.3f, 0.1f, 0.1f, 1f);
    public float fog_near = 10f;
    public float fog_far = 30f;
    public Color ambcol = new Color(0.3f, 0.1f, 0.1f, 1f);

    // Update is called once per frame
    void Update () {
        RenderSettings.fogColor = fogcol;
        RenderSettings.fogStartDistance = fog_near;
        RenderSettings.fogEndDistance = fog_far;
        RenderSettings.ambientLight = ambcol;
    }
}
