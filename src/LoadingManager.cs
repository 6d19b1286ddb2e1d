/*
 * Fades the loading screen in and out with one alpha tween. Hiding skips the reverse fade when the
 * panel is already fully transparent.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
	
	public TweenAlpha tweenAlpha;
	public UIPanel uiPanel;
	private static LoadingManager _instance;
	
	public static LoadingManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(LoadingManager)) as LoadingManager;
			}
			return _instance;
		}
	}
	
	public void ShowLoadingScreen () {
		tweenAlpha.PlayForward();
	}
	
	public void HideLoadingScreen () {
		if (uiPanel.alpha != 0f)
		{
			tweenAlpha.PlayReverse();
		}
	}
}
