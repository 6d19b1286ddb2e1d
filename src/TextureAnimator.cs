/*
 * Scrolls the material's main texture along axis every frame, scaled by LevelManager's speed and
 * time dilation.
 */
using UnityEngine;
using System.Collections;

public class TextureAnimator : MonoBehaviour {

	Renderer _renderer;
	
	public Vector2 axis = Vector2.zero;

	void Start () {
		_renderer = renderer;
	}

	IEnumerator OffsetTexture () {
		while(true){
			_renderer.material.mainTextureOffset += axis * LevelManager.planeTextureOffsetSpeed * LevelManager.timeDilation * Time.deltaTime;
			yield return null;
		}
	}

	void Update () {
		// For example, axis (0,1), speed 0.5 and dilation 1 at 60 fps move the offset about 0.0083
		// per frame.
		_renderer.material.mainTextureOffset += axis * LevelManager.planeTextureOffsetSpeed * LevelManager.timeDilation * Time.deltaTime;
	}
}
