/*
 * On enable, colours the particles by multiplier: multiplier 3 uses entry 2, and multiplier 0
 * keeps the current colour.
 */
using UnityEngine;

public class MultiplierPickupEffect : MonoBehaviour {

	public Color[] multiplierPickupColour;
	
	private ParticleSystem _particleSystem;
	void OnEnable () {
		if(!_particleSystem)
		_particleSystem = particleSystem;
	
		if(GameManager.multiplier != 0)
		_particleSystem.startColor = multiplierPickupColour[GameManager.multiplier - 1];
	}
}
