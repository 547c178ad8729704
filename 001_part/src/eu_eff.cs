using UnityEngine;
using System.Linq;		/* LINQ request*/
using UnityEngine.UI;	/* UI */
using UnityEngine.SceneManagement;  /*SceneManagement*/
/////////////////////////////////////


/////EU EFF/////////

public class eu_eff : ud_eff
{
	void FixedUpdate()
	{
		// Runs on the physics tick, so effect timing counts in fixed steps.
		run();
	}

}
