/*
 * Shows the new-achievement prompt for a multiplier. It stores the multiplier and writes it to the
 * label, restarts the prompt animation, plays a sound and spawns a pooled effect at the multiplier
 * box. The private voice-over method reads that stored multiplier, so it plays the matching level
 * clip only after ShowAchievementPrompt has set it.
 */
using UnityEngine;
using Steamworks;
using PathologicalGames;

public class AchievementPromptManager : MonoBehaviour {
	public Animation promptAnimator;
	
	public UILabel multiplierLabel;
	
	public Transform multiplierAchievementEffect;
	public Transform multiplierBoxTransform;

	private int curMultiplier = 1;
	
	#region Properties
	private static AchievementPromptManager _instance;
	public static AchievementPromptManager Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(AchievementPromptManager)) as AchievementPromptManager;
			return _instance;
		}
	}
	#endregion
	
	public void ShowAchievementPrompt (int multiplier) {
		curMultiplier = multiplier;
		
		multiplierLabel.text = curMultiplier.ToString();
		
		// Sampling frame zero first snaps the object to the clip's starting pose, so a repeat
		// prompt restarts cleanly even if the last one was still playing.
		gameObject.SampleAnimation(promptAnimator.GetClip("NewAchievementPrompt"), 0);
		promptAnimator.Play("NewAchievementPrompt");

		MasterAudio.PlaySoundAndForget("Achievement1");
		
		PoolManager.Pools["EffectsPool"].Spawn(multiplierAchievementEffect, multiplierBoxTransform.position, multiplierAchievementEffect.rotation);
	}
	
	private void PlayLevelAnnouncementVoiceOver () {
		if (PlayerStateManager.inTutorial == false) {
			// The clip name is built from the stored multiplier, so a multiplier of 3 plays "Level
			// 3"; nothing plays during the tutorial.
			MasterAudio.PlaySoundAndForget("Level " + curMultiplier);
		}
	}
}
