/*
 * Deletes its own GameObject in Start; Awake is empty, so nothing else runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class eu_callmainscene : MonoBehaviour {

	public int nextlevel = -1;
	public GameObject goddddd;//god
	public int PlayFromCheckpoint;

	private void Awake()
	{
	}

	// Use this for initialization
	void Start () {
		Destroy(gameObject);
	}

}
