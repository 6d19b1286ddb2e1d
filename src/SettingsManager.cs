/*
 * Fades the settings panel in and out and lets Escape close it. Showing the panel refreshes the
 * tutorial check mark before the fade-in. Hiding it reverses the fade if the panel is visible,
 * stops menu input and the Escape listener, and shows the title again.
 */
using UnityEngine;
using System.Collections;

public class SettingsManager : MonoBehaviour
{
	public TweenAlpha tweenAlpha;
	public UIPanel uiPanel;
	public MenuNavigation menuNavigation;

		private static SettingsManager _instance;
	
	public static SettingsManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance =  FindObjectOfType(typeof(SettingsManager)) as SettingsManager;
			}
			
			return _instance;
		}
	}

	public void ShowSettings()
	{
		TutorialToggleButton.Instance.CheckIfTutorialWasPlayed();
		tweenAlpha.PlayForward();
	}
	
	public void HideThisPanel()
	{
		// Skips the reverse tween when the panel is already fully transparent.
		if(uiPanel.alpha != 0.0f)
		{
			tweenAlpha.PlayReverse();
		}

		menuNavigation.StopListenForInputs();
		MainTitleManager.Instance.ShowTitle();
		// Stopping the coroutine by name works because StartListeningForInputs started it with the
		// same string.
		StopCoroutine("ListenForInputs");
	}
	
	public delegate void NavigationMenuHandler(NavigationMenu navigationMenu);	
	/// <summary>
	/// Subscribers receive the menu to activate; the event is raised only while the panel is at
	/// least partly visible.
	/// </summary>
	public static event NavigationMenuHandler ActivateNavigationMenu;
	
	public void ActivateNavigations()
	{
		if(uiPanel.alpha != 0.0f)
		{
			ActivateNavigationMenu(NavigationMenu.settingsMenu);
		}
	}
	
	public void StartListeningForInputs()
	{
		// Listening starts only when the panel is fully opaque.
		if(GetComponent<UIPanel>().alpha == 1.0f)
		{
			StartCoroutine("ListenForInputs");
		}
	}

	private IEnumerator ListenForInputs()
	{
		while(true)
		{
			// Escape closes the panel, and HideThisPanel also stops this coroutine.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				MasterAudio.PlaySoundAndForget("Confirm");
				HideThisPanel();
			}
			
			yield return null;
		}
	}
}
