/*
 * Swaps this renderer's material whenever MaterialDebugger or GameManager raises a swap event, and
 * listens only while enabled. The slot depends on difficulty. Basic uses the given index and ultra
 * always uses slot 9. Super uses index plus 9 for the player, and otherwise slot 8 for index 8 or
 * slot 9.
 */
using UnityEngine;

public class MaterialSwapper : MonoBehaviour {

	public Material[] materials;
	public bool isPlayer;

	Renderer _renderer;

	void OnEnable () {
		MaterialDebugger.OnMaterialSwap += SwapMaterial;
		GameManager.OnMaterialSwap += SwapMaterial;
	}

	void OnDisable () {
		MaterialDebugger.OnMaterialSwap -= SwapMaterial;
		GameManager.OnMaterialSwap -= SwapMaterial;
	}

	void OnDestroy() {
		MaterialDebugger.OnMaterialSwap -= SwapMaterial;
		GameManager.OnMaterialSwap -= SwapMaterial;
	}

	void Start () {
		_renderer = renderer;
	}

	public void SwapMaterial(int materialID){

		switch (GameManager.Instance.difficulty) {
		case Difficulty.basic : if(materials[materialID] == null){
				Debug.Log(transform.name + " has no material assigned.");
			}else{
				_renderer.material = materials[materialID];
				}
			break;

		case Difficulty.super :  if(isPlayer){
				// For example, index 2 on super gives slot 11 for the player, so the array must be
				// at least that long.
				_renderer.material = materials[materialID+9];
			}else{
				if(materialID == 8)
				_renderer.material = materials[8];
			else
				_renderer.material = materials[9];
			}				
			break;

		case Difficulty.ultra : if(materials[9] == null){
				Debug.Log(transform.name + " has no material assigned.");
			}else{
				_renderer.material = materials[9];
			}
			break;
		}
	}
}
