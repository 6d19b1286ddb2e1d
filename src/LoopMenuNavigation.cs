/*
 * Drives a vertical menu that shows one entry at a time. Up and down input move a wrapping
 * selection index, the label shows the chosen entry's transform name in capitals, and confirm
 * input sends ConfirmSelection to that entry. Input is read by the ListenForInputs coroutine. It
 * starts in Start when listenForInputsOnStart is set, or when any of four managers raises
 * ActivateNavigationMenu with this component's menu value. StopListenForInputs ends the coroutine
 * and restores the starting selection 0.4 seconds later.
 */
using System.Collections;
using UnityEngine;

public class LoopMenuNavigation : MonoBehaviour
{
    public NavigationMenu           navigationMenu;
    public bool                     listenForInputsOnStart;
    public Animation                selectionBoxAnimation;
    public Transform[]              selections;
    public UILabel                  selectionLabel;
    /// <summary>
    /// Starts high so that decrementing from the first entry stays non-negative and the modulo
    /// still wraps; with 4 selections, 1000 % 4 = 0 and one step up gives 3. A step up keeps it
    /// within 0 to the count less one, so it never goes negative.
    /// </summary>
    public int                      selectionID = 1000;
    /// <summary>
    /// Holds the inspector value of selectionID, captured in Start, for ResetSelection to restore.
    /// </summary>
    private int                     initSelectionID;
    public GameObject               ancillaryListener;
    
    void OnEnable()
    {   
        SubscribeToEvents();
    }
    
    void OnDisable()
    {   
        UnsubscribeToEvents();
    }

    void OnDestroy()
    {   
        // Removing a handler that is not subscribed leaves a C# event unchanged, so this second
        // removal after OnDisable does nothing.
        UnsubscribeToEvents();
    }

    void SubscribeToEvents()
    {   
        // These events are static, so every instance hears every raise; StartListenForInputs
        // filters on the menu value.
        MainTitleManager.ActivateNavigationMenu += StartListenForInputs;
        GameOverManager.ActivateNavigationMenu  += StartListenForInputs;
        SettingsManager.ActivateNavigationMenu  += StartListenForInputs;
        CreditsManager.ActivateNavigationMenu   += StartListenForInputs;
    }
    
    void UnsubscribeToEvents()
    {   
        MainTitleManager.ActivateNavigationMenu -= StartListenForInputs;
        GameOverManager.ActivateNavigationMenu  -= StartListenForInputs;
        SettingsManager.ActivateNavigationMenu  -= StartListenForInputs;
        CreditsManager.ActivateNavigationMenu   -= StartListenForInputs;
    }

    void Start()
    {
        initSelectionID = selectionID;
        if(listenForInputsOnStart)
        {
            StartCoroutine("ListenForInputs");
        }
    }

    void StartListenForInputs( NavigationMenu _navigationMenu )
    {
        if( navigationMenu == _navigationMenu )
        {
            StartCoroutine( "ListenForInputs" );            
        }
    }

    public void StopListenForInputs()
    {
        StopCoroutine("ListenForInputs");
        // Invoke runs on scaled time, so the reset waits while Time.timeScale is 0.
        Invoke("ResetSelection", 0.4f);
    }

    void ResetSelection()
    {   
        selectionID = initSelectionID;
        
        // With the default 1000 and 4 entries, this restores index 0.
        int selection = selectionID % selections.Length;
        selectionLabel.text = selections[selection].name.ToUpper();
    }

    public IEnumerator ListenForInputs()
    {   
        if(ancillaryListener)
        {
            // Kept active only while listening; it is deactivated again on confirm.
            ancillaryListener.SetActive(true);
        }
        
        while( true )
        {
            if(Input.GetKeyDown(KeyCode.DownArrow) ||
               Input.GetButtonDown("Alternate Flip") ||
               GamePadAnalogToDigital.verticalAxisInputValue < -0.1f)
            {
                // Down increments without wrapping, and the modulo at each use keeps the index in
                // range: 1000 with 3 entries is index 1, down gives 1001, which is index 2.
                selectionID++;
                
                MasterAudio.PlaySoundAndForget("NavigationDown");
            }
            
            if(Input.GetKeyDown(KeyCode.UpArrow) ||
               Input.GetButtonDown("Flip") ||
               GamePadAnalogToDigital.verticalAxisInputValue > 0.1f)
            {
                selectionID = (selectionID + selections.Length - 1) % selections.Length;

                MasterAudio.PlaySoundAndForget("NavigationUp");
            }
            
            // Runs after both moves, so the label follows the final index for this frame.
            if(Input.GetKeyDown(KeyCode.DownArrow) ||
               Input.GetKeyDown(KeyCode.UpArrow) ||
               Input.GetButtonDown("Alternate Flip") ||
               Input.GetButtonDown("Flip") ||
               GamePadAnalogToDigital.verticalAxisInputValue < -0.1f || 
               GamePadAnalogToDigital.verticalAxisInputValue > 0.1f)
            {
                int selection = selectionID % selections.Length;
                
                // Sampling frame 0 before Play restarts the pulse even when it is already playing.
                selectionBoxAnimation.gameObject.SampleAnimation(selectionBoxAnimation.clip, 0);
                selectionBoxAnimation.Play();

                selectionLabel.text = selections[selection].name.ToUpper();
            }
            
            if(Input.GetKeyDown(KeyCode.Return) ||
               Input.GetKeyDown(KeyCode.KeypadEnter) || 
               Input.GetKeyDown(KeyCode.Space)||
               Input.GetButtonDown("GamePadStart") ||
               Input.GetButtonDown("GamePadJump"))
            {         
                if(ancillaryListener)
                {
                    ancillaryListener.SetActive(false);
                }
                
                int selection = selectionID % selections.Length;
                // SendMessage calls ConfirmSelection on the entry's components, for example
                // PlayGameButton or QuitButton. This loop keeps running; the entry's handler is
                // responsible for calling StopListenForInputs.
                selections[selection].SendMessage("ConfirmSelection");
            }
            
            yield return null;
        }
    }
}
