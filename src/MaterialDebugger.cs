/*
 * Declares the static event that MaterialSwapper subscribes to, carrying a material index.
 */
using UnityEngine;

public class MaterialDebugger : MonoBehaviour {

	public delegate void SwapMaterialHandler(int materialID);
	public static event SwapMaterialHandler OnMaterialSwap;

	public bool enableMaterialSwapping;

	void Update () {
	}
}
