/*
 * Switches the player between playing and not playing by enabling or disabling the movement,
 * controller and block-interaction components together. The static inTutorial flag picks the
 * branch. Outside the tutorial, starting also starts GameManager and shows the score to beat, and
 * the slam plays the level sound. Other code reaches the scene's instance through Instance.
 */
using UnityEngine;

public class PlayerStateManager : MonoBehaviour 
{
    public bool instantStart;

    public PlayerMovementModel playerMovementModel;
    public PlayerController playerController;
    public PlayerBlockInteractionModel playerBlockInteractionModel;

    public Animator _animator;

    private static PlayerStateManager _instance;
    /// <summary>
    /// Finds the component in the scene on first use and caches it; it returns null while none
    /// exists and searches again once the cached one is destroyed.
    /// </summary>
    public static PlayerStateManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PlayerStateManager)) as PlayerStateManager;
            }

            return _instance;
        }
    }

    public static bool inTutorial = false;

    void Update ()
    {
	}

    public void CubeSlam()
    {
        if (!inTutorial)
        {
            MasterAudio.PlaySoundAndForget("Level 1");
        }
        // The animation plays in the tutorial too; only the sound depends on inTutorial.
        _animator.Play("CubeSlam");
    }

    /// <summary>
    /// Both branches enable controls, and enabling PlayerMovementModel runs its OnEnable, which
    /// resets the plane and key flags.
    /// </summary>
    public void StartGame()
    {
        if(inTutorial)
        {
            EnablePlayerControls();
        }
        else
        {
            EnablePlayerControls();
            GameManager.Instance.StartGame();
            ScoreToBeatManager.Instance.GetAndShowHighscore();            
        }
    }

    public void EnablePlayerControls()
    {
        playerMovementModel.enabled = true;
        playerController.enabled = true;
        playerBlockInteractionModel.enabled = true;
    }

    public void DisablePlayerControls()
    {        
        playerMovementModel.enabled = false;
        playerController.enabled = false;
        playerBlockInteractionModel.enabled = false;
    }

    public void ToggleAnimator()
    {
        _animator.enabled = !_animator.enabled;
    }

    public void StartTutorial()
    {
        if(inTutorial)
        {   
            // Does nothing unless inTutorial is already set.
            TutorialManager.Instance.StartStepOneTutorial();
        }
    }
    
    private void PlayChargeSFX()
    {
        MasterAudio.PlaySoundAndForget("Charge");
    }

    private void PlayCubeSlam()
    {
        MasterAudio.PlaySoundAndForget("CubeSlam");
    }

}
