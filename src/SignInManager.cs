/*
 * Collects a typed player name when the game does not run on Steam. At start the text field is
 * focused, and a coroutine submits on the gamepad Start button and focuses the field again on a
 * left mouse click. An accepted name is upper-cased, stored in GameManager.playerName and shown on
 * the confirmation label. The hide animation then plays and a score of 0 is saved through
 * ScoreoidManager. On Steam the object deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class SignInManager : MonoBehaviour
{
	public TweenAlpha tweenAlpha;
	public UIPanel uiPanel;
	public UIInput uiInput;
	public UILabel confirmedNameLabel;
	public Animation signInAnimator;

	/// <summary>
	/// Set once a name is accepted, so later submit calls do nothing.
	/// </summary>
	private bool signInSubmitted = false;

	private static SignInManager _instance;
	
	public static SignInManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance =  FindObjectOfType(typeof(SignInManager)) as SignInManager;
			}
			
			return _instance;
		}
	}

	void Start()
	{
		if( !GameManager.Instance.steam )
		{
			uiInput.isSelected = true;
			StartCoroutine("ListenToInput");
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	IEnumerator ListenToInput()
	{
		while(true)
		{
			if(Input.GetButtonDown("GamePadStart"))
			{
				SubmitSignInInformation();
			}

			if(Input.GetMouseButtonDown(0))
			{
				uiInput.isSelected = true;
			}
			
			yield return null;
		}
	}

	public void SubmitSignInInformation()
	{
		// Rejects an empty field and the literal text PLAYER, and ignores any call after the first
		// accepted name.
		if(!signInSubmitted && uiInput.value != string.Empty && uiInput.value != "PLAYER")
		{
			StopCoroutine("ListenToInput");

			signInSubmitted = true;

			// Upper-casing here is what lets ScoreoidManager.HandleCheaters treat mixed-case
			// leaderboard names as invalid.
			GameManager.playerName = uiInput.value.ToUpper();
			confirmedNameLabel.text = GameManager.playerName;

			MasterAudio.PlaySoundAndForget("Confirm");
			signInAnimator.Play("HideSignIn");

			ScoreoidManager.Instance.SaveScore(0);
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
