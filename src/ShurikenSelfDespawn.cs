/*
 * Returns a pooled particle effect to the "EffectsPool" pool, either after lifeTime seconds or,
 * when lifeTime is 0, once its particles finish.
 */
using UnityEngine;

public class ShurikenSelfDespawn : MonoBehaviour {

	public float lifeTime;

	ParticleSystem _particleSystem;
	Transform _transform;

	bool pooledSelf = false;

	void Start(){
		_particleSystem = particleSystem;
		_transform = transform;
		}

	void OnEnable()
	{
		// The first enable only sets the flag, so the timer starts only on later enables.
		if(pooledSelf)
		{
			if(lifeTime > 0)
			Invoke("DespawnParticle", lifeTime);
		}
		else
		pooledSelf = true;
	}
	
	void Update()
	{
		if(lifeTime == 0 && !_particleSystem.IsAlive())
		DespawnParticle();
	}
	
	void DespawnParticle()
	{
		if(enabled)
		PathologicalGames.PoolManager.Pools["EffectsPool"].Despawn(_transform);
	}
}
