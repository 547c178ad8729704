/*
 * MonoBehaviour with no behaviour; its constructor is empty.
 */
using UnityEngine;

public class ud_spawner : MonoBehaviour {

	public ud_spawner () {

	}
}
