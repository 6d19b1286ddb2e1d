/*
 * Fades the credits panel in and out and, while it is fully visible, checks each frame for a
 * confirm or back input that hides it and shows the title again. StartListeningForInputs starts
 * the listener only when the panel's alpha is exactly 1, so it has to run after the fade-in has
 * finished.
 */
using UnityEngine;
using System.Collections;

public class CreditsManager : MonoBehaviour
{
	public delegate void NavigationMenuHandler(NavigationMenu navigationMenu);
	public static event NavigationMenuHandler ActivateNavigationMenu;
	
	public TweenAlpha tweenAlpha;
	public UIPanel uiPanel;
	private static CreditsManager _instance;
	
	/// <summary>
	/// Looks up the scene's CreditsManager on first access and caches it. FindObjectOfType gives
	/// null when there is none.
	/// </summary>
	public static CreditsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(CreditsManager)) as CreditsManager;
			}
			return _instance;
		}
	}
	public void ShowCredits () {
		tweenAlpha.PlayForward();
	}
	
	/// <summary>
	/// Skips the reverse fade when the panel is already fully transparent. The title is shown and
	/// the listener stopped in either case.
	/// </summary>
	public void HideThisPanel () {
		if (uiPanel.alpha != 0f)
		{
			tweenAlpha.PlayReverse();
		}
		MainTitleManager.Instance.ShowTitle();
		StopCoroutine("ListenForInputs");
	}
	
	public void StartListeningForInputs () {
		if (GetComponent<UIPanel>().alpha == 1f)
		{
			StartCoroutine("ListenForInputs");
		}
	}
	
	IEnumerator ListenForInputs () {
		while (true)
		{
			if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter) || Input.GetKeyDown (KeyCode.Escape) || Input.GetButtonDown("GamePadStart") || Input.GetButtonDown("GamePadJump"))
			{
				MasterAudio.PlaySoundAndForget("Confirm");
				HideThisPanel();
			}
			yield return null;
		}
	}
}
