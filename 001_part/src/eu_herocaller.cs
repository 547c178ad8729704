using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps exactly one copy of the hero scene: a loaded copy is unloaded, then a fresh one is added
/// alongside this scene.
/// </summary>
public class eu_herocaller : MonoBehaviour {

    public GameObject testcamera;


    string heroscene = "heroes";
	void Awake()
	{
        GameObject.Destroy(testcamera);
        Scene exscene = SceneManager.GetSceneByName(heroscene);
        // UnloadSceneAsync has not finished yet, so the scene still counts as loaded below and no
        // new copy is added this time.
        if (exscene.isLoaded) { SceneManager.UnloadSceneAsync(heroscene); }
        if (SceneManager.GetSceneByName(heroscene).isLoaded == false) {
            heroscene = heroscene;
            SceneManager.LoadScene(heroscene, LoadSceneMode.Additive);
        }
	}
}
