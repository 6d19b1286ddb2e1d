/*
 * Replays a white alpha tween from its start each time FlashWhite is called, through an instance
 * found in the scene on first use.
 */
using UnityEngine;

public class ScreenFlashManager : MonoBehaviour 
{
	public TweenAlpha whiteFlashTween;

	private static ScreenFlashManager _instance;
	
	public static ScreenFlashManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance =  FindObjectOfType(typeof(ScreenFlashManager)) as ScreenFlashManager;
			}
			
			return _instance;
		}
	}

	public void FlashWhite()
	{
		// Resetting first lets a new flash start over even if the previous one has not finished.
		whiteFlashTween.ResetToBeginning();
		whiteFlashTween.PlayForward();
	}
}
