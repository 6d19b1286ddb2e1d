/*
 * Spawns and despawns pooled block patterns, using one of three spawn pools chosen by the current
 * difficulty. SpawnBlockPatternFromPool either spawns the single test block, when one is assigned,
 * or picks a pattern list indexed by the score multiplier. In the second case it hands that list
 * to RandomizeBlockPattern, which picks a pattern, spawns it by name and parents it under the
 * first or second spawn point. Despawning goes through whichever pool matches the difficulty at
 * the moment of the call.
 */
using UnityEngine;
using PathologicalGames;

public class BlockPatternManager : MonoBehaviour {
	
	public Transform blockPatternSpawnPoint1;
	public Transform blockPatternSpawnPoint2;

	public Transform testBlock;

	public bool riggedPatterns;

	public SpawnPool basicSpawnPool;
	public SpawnPool superSpawnPool;
	public SpawnPool ultraSpawnPool;

	public BlockPatternPoolList[] basicPoolList;
	public BlockPatternPoolList[] superPoolList;
	public BlockPatternPoolList[] ultraPoolList;

	private static BlockPatternManager _instance;

	/// <summary>
	/// Both start at 100, so the first pick is rerolled as a repeat only if a list holds more than
	/// 100 patterns.
	/// </summary>
	private int randomizedBlockPatternIndex = 100;
	private int lastBlockPatternIndex = 100;

	public static float nextBlockPatternDespawnPositionZ = -4500f;

	void Start(){
	}

	// singleton
	public static BlockPatternManager Instance {
		// Found with FindObjectOfType on first access and then cached; returns null if no instance
		// exists in the scene.
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(BlockPatternManager)) as BlockPatternManager;
			}
			return _instance;
		}
	}

	public void SpawnBlockPatternFromPool(bool isFirstBlock) {
		if (testBlock) {
			Vector3 pos = Vector3.zero;
			if(isFirstBlock) {
				pos = blockPatternSpawnPoint1.position;
			} else {
				pos = blockPatternSpawnPoint2.position;
			}
			Transform instance = null;
			switch (GameManager.Instance.difficulty) {
			case Difficulty.basic:
				instance = basicSpawnPool.Spawn(testBlock);
				break;
			case Difficulty.super:
				instance = superSpawnPool.Spawn(testBlock);
				break;
			case Difficulty.ultra:
				instance = ultraSpawnPool.Spawn(testBlock);
				break;
			}
			instance.position = pos;
			instance.parent = blockPatternSpawnPoint1;
		} else {
			SpawnPool currentSpawnPool = basicSpawnPool;
			// This fallback is used only if the difficulty matches none of the cases below.
			BlockPatternPoolList currentPoolList = basicPoolList[1];
			switch (GameManager.Instance.difficulty) {
			case Difficulty.basic:
				currentSpawnPool = basicSpawnPool;
				// Lists are indexed by multiplier minus one, so multiplier 1 uses element 0, and
				// the multiplier must not exceed the list length.
				currentPoolList = basicPoolList[GameManager.multiplier -1];
				break;
			case Difficulty.super:
				currentSpawnPool = superSpawnPool;

				if(GameManager.multiplier != 9){
					currentPoolList = superPoolList[GameManager.multiplier -1];
				} else {
					// At multiplier 9 the super list is picked at random from elements 0 to 6,
					// because the integer Random.Range excludes its upper bound.
					currentPoolList = superPoolList[Random.Range(0,7)];
				}

				break;
			case Difficulty.ultra:
				currentSpawnPool = ultraSpawnPool;
				currentPoolList = ultraPoolList[GameManager.multiplier -1];
				break;
			}
			RandomizeBlockPattern(currentSpawnPool,currentPoolList, isFirstBlock);
		}
	}

	void RandomizeBlockPattern(SpawnPool _spawnPool, BlockPatternPoolList _poolList, bool _isFirstBlock) {
		if(!riggedPatterns){
			randomizedBlockPatternIndex = Random.Range (0, _poolList.blockPatterns.Length);
		} else if (riggedPatterns && _isFirstBlock){
			// Rigged mode gives index 0 for the first block and 1 otherwise. The repeat check
			// below can still change this: two rigged non-first calls in a row give 1 and then a
			// random different index.
			randomizedBlockPatternIndex = 0;
		} else {
			randomizedBlockPatternIndex = 1;
		}
		while(randomizedBlockPatternIndex == lastBlockPatternIndex && _poolList.blockPatterns.Length > 1){ // Prevent a same block pattern being called twice consecutively
			randomizedBlockPatternIndex = Random.Range(0, _poolList.blockPatterns.Length);
		}
		lastBlockPatternIndex=randomizedBlockPatternIndex;
		// Patterns are spawned by their Transform name, not by reference.
		string blockPatternName = _poolList.blockPatterns [randomizedBlockPatternIndex].name;

		// Instantiate set at correct position
		Vector3 pos = Vector3.zero;
		if(_isFirstBlock) {
			pos = blockPatternSpawnPoint1.position;
		} else {
			pos = blockPatternSpawnPoint2.position;
		}
		Transform instance = _spawnPool.Spawn(blockPatternName);
		instance.position = pos;

		// Parent block pattern group 
		if(_isFirstBlock)  {
			instance.parent = blockPatternSpawnPoint1;
		} else {
			instance.parent = blockPatternSpawnPoint2;
		}
	}

	/// <summary>
	/// The pool is chosen by the current difficulty, so this relies on the difficulty being
	/// unchanged since the pattern was spawned.
	/// </summary>
	public void DespawnSpecificBlockPattern(Transform _blockPattern) {
		switch (GameManager.Instance.difficulty) {
		case Difficulty.basic:
			basicSpawnPool.Despawn(_blockPattern);
			break;
		case Difficulty.super:
			superSpawnPool.Despawn(_blockPattern);
			break;
		case Difficulty.ultra:
			ultraSpawnPool.Despawn(_blockPattern);
			break;
		}
	}

	public void DespawnAllBlockPatterns() {
		basicSpawnPool.DespawnAll ();
		superSpawnPool.DespawnAll ();
		ultraSpawnPool.DespawnAll ();
	}
	
	
}
