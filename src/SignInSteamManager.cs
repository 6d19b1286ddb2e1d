/*
 * Signs the player in automatically when the game runs on Steam. At start it hides its inner UI
 * elements and submits at once. Submitting copies the Steam persona name and ID into GameManager
 * and requests current stats from SteamStatsManager before the hide animation plays. Outside Steam
 * the object deactivates itself.
 */
using UnityEngine;

public class SignInSteamManager : MonoBehaviour
{
	public TweenAlpha tweenAlpha;
	public UIPanel uiPanel;
	public UIInput uiInput;
	public GameObject innerElementsGroup;
	public UILabel confirmedNameLabel;
	public Animation signInAnimator;

	private bool signInSubmitted = false;

	private static SignInSteamManager _instance;
	
	public static SignInSteamManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance =  FindObjectOfType(typeof(SignInSteamManager)) as SignInSteamManager;
			}
			
			return _instance;
		}
	}

	void Start()
	{
		if( GameManager.Instance.steam )
		{
			innerElementsGroup.SetActive(false);
			SubmitSignInInformation();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void SubmitSignInInformation()
	{
		// Still needs a non-empty uiInput value even though the name comes from Steam; the flag
		// turns any repeat call into a no-op.
		if(!signInSubmitted && uiInput.value != string.Empty)
		{
			signInSubmitted = true;

			confirmedNameLabel.text = SteamWrapper.Instance.GetPersonaName();
			// The label is filled first and then copied, so the stored player name always matches
			// the shown persona name.
			GameManager.playerName = confirmedNameLabel.text;
			GameManager.playerSteamID = SteamWrapper.Instance.GetSteamID();

			SteamStatsManager.Instance.GetCurrentStats();

			signInAnimator.Play("HideSignIn");
		}
	}

	/// <summary>
	/// Fades the panel out and shows the title menu again.
	/// </summary>
	public void HideSignIn()
	{
		tweenAlpha.PlayReverse();
		MainTitleManager.Instance.ShowTitle();
	}

	void PlaySwipeLeft()
	{
		MasterAudio.PlaySoundAndForget("SwipeLeft");
	}
	
	void PlaySwipeRight()
	{
		MasterAudio.PlaySoundAndForget("SwipeRight");
	}
	
	void PlaySwooshDown()
	{
		MasterAudio.PlaySoundAndForget("SwooshDown");
	}
	
	void PlayClickSFX()
	{
		MasterAudio.PlaySoundAndForget("NavigationUp");
	}
}
