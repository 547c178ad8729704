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
        // UnloadSceneAsync has not finished yet, so the scene still counts as loaded below; a copy
        // just unloaded is replaced all the same.
        if (exscene.isLoaded) { SceneManager.UnloadSceneAsync(heroscene); }
        if (exscene.isLoaded || SceneManager.GetSceneByName(heroscene).isLoaded == false) {
            SceneManager.LoadScene(heroscene, LoadSceneMode.Additive);
        }
	}
}
