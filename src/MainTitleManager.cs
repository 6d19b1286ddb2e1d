/*
 * Plays the title screen's animation clips and relays events to other scripts. ShowTitle samples
 * its clip at the first frame before playing, so the clip always starts from the beginning.
 * TriggerEndOfAnimation raises OnAnimationEnd, which PlayGameButton uses to begin the tutorial or
 * instructions. ActivateNavigations raises ActivateNavigationMenu with mainMenu, which starts the
 * matching navigation input loop.
 */
using UnityEngine;

public class MainTitleManager : MonoBehaviour
{
    public delegate void NavigationMenuHandler( NavigationMenu navigationMenu );
    public static event NavigationMenuHandler ActivateNavigationMenu;

    public delegate void TitleAnimationHandler();
    public static event TitleAnimationHandler OnAnimationEnd;

    public Animation    mainTitleAnimator;
    public GameObject   mainTitleRoot;
    
    public bool         velociboxTitleSFXPlayed;
    
    static MainTitleManager _instance;
    public static MainTitleManager Instance
    {
        get
        {
            if( _instance == null ) 
            {
                _instance = FindObjectOfType(typeof(MainTitleManager)) as MainTitleManager;
            }
            return _instance;
        }
    }
    
    public void HideTitle()
    {   
        mainTitleAnimator.Play("HideTitleScreen");
    }

    public void ShowTitle()
    {   
        gameObject.SampleAnimation(mainTitleAnimator.GetClip("ShowTitleScreen"), 0);
        mainTitleAnimator.Play("ShowTitleScreen");
    }

    public void HideTitleAndShowTutorial()
    {   
        mainTitleAnimator.Play("HideTitleScreenAndShowTutorial");
    }

    public void TriggerEndOfAnimation()
    {   
        if(OnAnimationEnd != null)
        {
            // Null-checked, since a listener is attached only after Play has been confirmed.
            OnAnimationEnd();
        }
    }

    public void ActivateNavigations()
    {   
        // Raised without a null check, so an enabled navigation component must be subscribed at
        // this point.
        ActivateNavigationMenu(NavigationMenu.mainMenu);
    }

    void PlayClickSFX()
    {
        MasterAudio.PlaySoundAndForget("Click");
    }
    
    void PlayVelociboxSFXOnce()
    {
        // The flag lives on this component, so the cue plays once until the flag is set back to
        // false.
        if(!velociboxTitleSFXPlayed)
        {
            velociboxTitleSFXPlayed = true;
            MasterAudio.PlaySoundAndForget("Velocibox");
        }
    }
}
