using UnityEngine;
using System.Linq;		/* LINQ request*/
using UnityEngine.UI;	/* UI */
using UnityEngine.SceneManagement;  /*SceneManagement*/

public class eu_bulletspawner : ud_bulletspawner
{
	void FixedUpdate()
	{
		// Runs on the physics tick, so spawn timing counts in fixed steps, not frames.
		run();
	}

/////////////////EN  OF DOC
}
