/*
 * Lets the player change the game difficulty with left and right input, limited to the modes
 * unlocked so far. The unlock flags are static and are read from PlayerPrefs each time this object
 * is enabled. With only super unlocked, either direction toggles between basic and super; once
 * ultra is unlocked, left and right step around a three-mode ring. Each change writes
 * GameManager.Instance.difficulty first and then raises the colour swap, so swappers read the new
 * value. The component also shows the arrow hint object and records in PlayerPrefs that it has
 * been shown.
 */
using UnityEngine;

public class DifficultyModeSelector : MonoBehaviour
{
    /// <summary>
    /// Static, so a flag stays set for the rest of the session; OnEnable only ever sets these flags
    /// true.
    /// </summary>
    public static bool          ultraUnlocked;
    public static bool          superUnlocked = false;
    
    public GameObject               arrowInstructions;

    static DifficultyModeSelector   _instance;

    public static DifficultyModeSelector Instance
    {
        get
        {
            if( _instance == null ) 
            {
                _instance = FindObjectOfType(typeof(DifficultyModeSelector)) as DifficultyModeSelector;
            }
            return _instance;
        }
    }

    void OnEnable()
    {
        // GetInt returns 0 for a missing key, so a fresh install leaves both modes locked.
        if(PlayerPrefs.GetInt("SuperUnlocked") == 1)
        {
            superUnlocked = true;
        }
        
        if(PlayerPrefs.GetInt("GameWon") == 1)
        {
            ultraUnlocked = true;
        }

        // Once ShowArrows has stored 1, the hint reappears on every later enable.
        if(PlayerPrefs.GetInt("DifficultyInstructions") == 1)
        {
            ShowArrows();
        }
    }

    public void ShowArrows()
    {
        PlayerPrefs.SetInt("DifficultyInstructions", 1);
        arrowInstructions.SetActive(true);
    }

    public void HideArrows()
    {   
        arrowInstructions.SetActive(false);
    }

    void Update()
    {
        // Ultra is checked first, so the two-mode toggle below applies only while ultra is still
        // locked.
        if(ultraUnlocked)
        {
            // Left is tested before right, so left wins if both arrive in the same frame.
            if(Input.GetKeyDown(KeyCode.LeftArrow) || 
               Input.GetButtonDown("Left") ||
               GamePadAnalogToDigital.horizontalAxisInputValue < -0.1f)
            {
                MasterAudio.PlaySoundAndForget("Replay");
                ScreenFlashManager.Instance.FlashWhite();
                
                // Left ring: basic goes to ultra, ultra to super, super to basic.
                switch(GameManager.Instance.difficulty)
                {
                    case Difficulty.basic:
                        GameManager.Instance.difficulty = Difficulty.ultra;
                        DifficultyColorManager.Instance.ExternallyTriggerDifficultyColorSwap( Difficulty.ultra );
                        break;
                
                    case Difficulty.super:
                        GameManager.Instance.difficulty = Difficulty.basic;
                        DifficultyColorManager.Instance.ExternallyTriggerDifficultyColorSwap( Difficulty.basic );
                        break;
                        
                    case Difficulty.ultra:
                        GameManager.Instance.difficulty = Difficulty.super;
                        DifficultyColorManager.Instance.ExternallyTriggerDifficultyColorSwap( Difficulty.super );
                        break;
                }
            }
            else if(Input.GetKeyDown(KeyCode.RightArrow) || 
                    Input.GetButtonDown("Right") ||
                    GamePadAnalogToDigital.horizontalAxisInputValue > 0.1f)
            {
                MasterAudio.PlaySoundAndForget("Replay");
                ScreenFlashManager.Instance.FlashWhite();
                
                // Right ring: basic goes to super, super to ultra, ultra to basic.
                switch(GameManager.Instance.difficulty)
                {
                    case Difficulty.basic:
                        GameManager.Instance.difficulty = Difficulty.super;
                        DifficultyColorManager.Instance.ExternallyTriggerDifficultyColorSwap( Difficulty.super );
                        break;
                    
                    case Difficulty.super:
                        GameManager.Instance.difficulty = Difficulty.ultra;
                        DifficultyColorManager.Instance.ExternallyTriggerDifficultyColorSwap( Difficulty.ultra );
                        break;
                        
                    case Difficulty.ultra:
                        GameManager.Instance.difficulty = Difficulty.basic;
                        DifficultyColorManager.Instance.ExternallyTriggerDifficultyColorSwap( Difficulty.basic );
                        break;
                }
            }
        }
        else if(superUnlocked)
        {
            // Either direction flips between basic and super. If the difficulty is already ultra,
            // no case matches, so only the sound and flash play.
            if(Input.GetKeyDown(KeyCode.LeftArrow) ||
               Input.GetButtonDown("Left") ||
               GamePadAnalogToDigital.horizontalAxisInputValue < -0.1f ||
               Input.GetKeyDown(KeyCode.RightArrow) ||
               Input.GetButtonDown("Right") ||
               GamePadAnalogToDigital.horizontalAxisInputValue > 0.1f)
            {
                MasterAudio.PlaySoundAndForget("Replay");
                ScreenFlashManager.Instance.FlashWhite();
                
                switch(GameManager.Instance.difficulty)
                {
                    case Difficulty.basic:
                        GameManager.Instance.difficulty = Difficulty.super;
                        DifficultyColorManager.Instance.ExternallyTriggerDifficultyColorSwap( Difficulty.super );
                        // Only this two-mode toggle plays a name cue after the swap.
                        MasterAudio.PlaySoundAndForget("SuperVelocibox");
                        break;
                
                    case Difficulty.super:
                        GameManager.Instance.difficulty = Difficulty.basic;
                        DifficultyColorManager.Instance.ExternallyTriggerDifficultyColorSwap( Difficulty.basic );
                        MasterAudio.PlaySoundAndForget("Velocibox");
                        break;
                }
            }
        }
    }
}
