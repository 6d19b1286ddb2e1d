/*
 * Copies one of DifficultyColorManager's two ultra colours onto the material every frame, chosen
 * by ultraType, so changes to those colours show at once.
 */
using UnityEngine;

public class UltraColorPlanes : MonoBehaviour {

	public Renderer _renderer;
	
	public enum UltraType { One, Two };
	public UltraType ultraType;

		
		
		void Update () {
		
		switch (ultraType) {
		case UltraType.One : _renderer.material.color = DifficultyColorManager.ultraColor1;
				break;
		case UltraType.Two : _renderer.material.color = DifficultyColorManager.ultraColor2;
				break;
		}
	}
}
