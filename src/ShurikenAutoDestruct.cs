/*
 * Destroys its GameObject once its particle system has no live particles left.
 */
using UnityEngine;

public class ShurikenAutoDestruct : MonoBehaviour {
	void LateUpdate () {
		if(!particleSystem.IsAlive())
		Destroy(gameObject);
	}
}
