/*
 * Confirm handler for the title menu's play entry. When TutorialPlayed is 0 or missing, it forces
 * basic difficulty, plays the hide-and-tutorial animation and starts the tutorial when that
 * animation reports its end. Otherwise it hides the title and shows the instructions at the end.
 * Each end handler unsubscribes itself, so it runs once per confirm.
 */
using UnityEngine;

public class PlayGameButton : MonoBehaviour
{
    public LoopMenuNavigation      menuNavigation;

    public void ConfirmSelection()
    {   
        if(PlayerPrefs.GetInt("TutorialPlayed") == 0)
        {
            // Set before the swap is raised, so swappers read basic.
            GameManager.Instance.difficulty = Difficulty.basic;
            
            DifficultyColorManager.Instance.ExternallyTriggerDifficultyColorSwap( Difficulty.basic );
            MainTitleManager.Instance.HideTitleAndShowTutorial();
            // The end event arrives later through TriggerEndOfAnimation, so subscribing after
            // starting the clip still catches it.
            MainTitleManager.OnAnimationEnd += ShowTutorial;
        }
        else
        {
            MainTitleManager.Instance.HideTitle();
            MainTitleManager.OnAnimationEnd += ShowInstructions;
        }
        
        
        MasterAudio.PlaySoundAndForget("Confirm");

        // Stops the navigation loop so confirm input is not sent again while the title hides.
        menuNavigation.StopListenForInputs();
        
        if(GameManager.Instance.steam)
        {
            // The action is set to find before the data request, so the request runs as a find.
            SteamLeaderboardManager.Instance.leaderboardAction = SteamLeaderboardManager.LeaderboardAction.find;
            SteamLeaderboardManager.Instance.GetLeaderboardData();
        }
    }

    void ShowTutorial()
    {   
        TutorialManager.Instance.StartTutorial();
        MainTitleManager.OnAnimationEnd -= ShowTutorial;
    }

    void ShowInstructions()
    {   
        InstructionsManager.Instance.ShowTutorial();
        MainTitleManager.OnAnimationEnd -= ShowInstructions;
    }
}
