/*
 * Copies moto into bai, then bai into finale, on every OnGUI call, in edit mode too.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ud_finalrender : MonoBehaviour {

    public RenderTexture moto;
    public RenderTexture bai;
    RenderTexture finale;

    void OnGUI()
    {
        Graphics.Blit(moto, bai);
        Graphics.Blit(bai, finale);
    }
}
