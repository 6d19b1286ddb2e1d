/*
 * Drives a vertical menu whose entries all stay visible. Up and down input move a wrapping
 * selection index. The selection box moves onto the chosen entry and pulses, and labels are
 * recoloured so only the chosen one is highlighted. Confirm input sends ConfirmSelection to that
 * entry. The ListenForInputs coroutine starts in Start when listenForInputsOnStart is set, or when
 * a manager raises ActivateNavigationMenu for this menu, and it first activates the buttons
 * objects. StopListenForInputs ends the loop and, 0.4 seconds later, moves the box and colours
 * back to the starting entry.
 */
using System.Collections;
using UnityEngine;

public class MenuNavigation : MonoBehaviour
{
    public NavigationMenu       navigationMenu;
    public bool                 listenForInputsOnStart;

    public Transform            selectionBoxTransform;
    public Animation            selectionBoxAnimation;
    public Transform[]          selections;
    /// <summary>
    /// Activated each time listening starts; nothing here deactivates them.
    /// </summary>
    public GameObject[]         buttons;
    /// <summary>
    /// Built in Start in the same order as selections, so one index addresses both; every entry
    /// must carry a UILabel, or the recolour loops hit null.
    /// </summary>
    private UILabel[]           labels;

    public Color                defaultColor = Color.black;
    public Color                highlightColor = Color.white;
    /// <summary>
    /// The box sits this many units above the entry's local position, so an entry at y = -40 puts
    /// the box at -35.
    /// </summary>
    float                       OffsetY = 5;
    /// <summary>
    /// Starts high so that decrementing from the first entry stays non-negative and the modulo
    /// still wraps; with 3 entries, 1000 % 3 = 1, so the second entry is highlighted first. A step
    /// up keeps it within 0 to the count less one, so it never goes negative.
    /// </summary>
    public int                  selectionID = 1000;
    /// <summary>
    /// Inspector value of selectionID captured in Start, restored by ResetSelection.
    /// </summary>
    private int                 initSelectionID;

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
        // A second removal after OnDisable leaves the events unchanged.
        UnsubscribeToEvents();
    }

    void SubscribeToEvents()
    {   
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
        GetSelectionComponents();
        
        if(listenForInputsOnStart)
        {    
            StartCoroutine( "ListenForInputs" );
        }
    }

    void GetSelectionComponents()
    {   
        // Must run before any recolouring, because both ResetSelection and the input loop index
        // into this array.
        labels = new UILabel[selections.Length];
        
        for( int i = 0; i < selections.Length; i++ )
        {
            labels[i] = selections[i].GetComponent<UILabel>();
        }
    }
    
    void EnableButtons()
    {
        if(buttons.Length > 0)
        {
            foreach(GameObject button in buttons)
            {
                button.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Static events reach every instance; only the one whose navigationMenu matches starts
    /// listening.
    /// </summary>
    void StartListenForInputs( NavigationMenu _navigationMenu )
    {
        if( navigationMenu == _navigationMenu )
        {   
            StartCoroutine( "ListenForInputs" );          
        }
    }

    public void StopListenForInputs()
    {
        StopCoroutine( "ListenForInputs" );
        // Invoke uses scaled time, so the reset is held while the game is paused.
        Invoke("ResetSelection", 0.4f); 
    }

    void ResetSelection()
    {   
        selectionID = initSelectionID;
        
        // With the default 1000 and 3 entries, this restores index 1.
        int selection = selectionID % selections.Length;
        Vector3 position = selections[selection].localPosition;
        position.y += OffsetY;
        selectionBoxTransform.localPosition = position;
        
        foreach(UILabel label in labels)
        {
            label.color = defaultColor;
            
            // The entry named BackButton gets its own base colour instead of defaultColor: a fixed
            // colour on basic and white otherwise.
            if(label.name == "BackButton")
            {
                if(GameManager.Instance.difficulty == Difficulty.basic)
                {
                    label.color = new Color(0.19f, 0.22f, 0.29f, 1.0f);
                }
                else
                {
                    label.color = Color.white;
                }
            }
        }
        
        // Applied last, so the chosen label is highlighted even when it is BackButton.
        labels[selection].color = highlightColor;
    }

    public IEnumerator ListenForInputs()
    {   
        EnableButtons();
        
        while( true )
        {
            #region NAVIGATION INPUTS
            if(Input.GetKeyDown(KeyCode.DownArrow) ||
               Input.GetButtonDown("Alternate Flip") ||
               GamePadAnalogToDigital.verticalAxisInputValue < -0.1f)
            {
                // Index 1000 with 3 entries is entry 1; down gives 1001, which is entry 2, and
                // again 1002, which is entry 0.
                selectionID++;
                
                MasterAudio.PlaySoundAndForget("NavigationDown");
            }
            
            if(Input.GetKeyDown(KeyCode.UpArrow) ||
               Input.GetButtonDown("Flip") ||
               GamePadAnalogToDigital.verticalAxisInputValue > 0.1f)
            {
                // Up from 1000 with 3 entries gives (1000 + 2) % 3 = 0, and the result stays
                // between 0 and 2.
                selectionID = (selectionID + selections.Length - 1) % selections.Length;
                
                MasterAudio.PlaySoundAndForget("NavigationUp");
            }
            
            // Runs after both moves, so the box and colours follow the final index for this frame.
            if(Input.GetKeyDown(KeyCode.DownArrow) ||
               Input.GetKeyDown(KeyCode.UpArrow) ||
               Input.GetButtonDown("Alternate Flip") ||
               Input.GetButtonDown("Flip") ||
               GamePadAnalogToDigital.verticalAxisInputValue < -0.1f || 
               GamePadAnalogToDigital.verticalAxisInputValue > 0.1f)
            {
                int selection = selectionID % selections.Length;
                Vector3 newPosition = selections[selection].localPosition;
                newPosition.y += OffsetY;
                selectionBoxTransform.localPosition = newPosition;
                // Sampling frame 0 before Play restarts the pulse from the beginning.
                selectionBoxAnimation.gameObject.SampleAnimation(selectionBoxAnimation.clip, 0);
                selectionBoxAnimation.Play();

                foreach(UILabel label in labels)
                {
                    label.color = defaultColor;
                    
                    if(label.name == "BackButton")
                    {
                        if(GameManager.Instance.difficulty == Difficulty.basic)
                        {
                            label.color = new Color(0.19f, 0.22f, 0.29f, 1.0f);
                        }
                        else
                        {
                            label.color = Color.white;
                        }
                    }
                }
                
                labels[selection].color = highlightColor;
            }
            #endregion
            
            #region CONFIRM INPUT
            if(Input.GetKeyDown(KeyCode.Return) ||
               Input.GetKeyDown(KeyCode.KeypadEnter) || 
               Input.GetKeyDown(KeyCode.Space)||
               Input.GetButtonDown("GamePadStart") ||
               Input.GetButtonDown("GamePadJump"))
            {         
                int selection = selectionID % selections.Length;
                // Calls ConfirmSelection on the entry's components, such as MenuButton or
                // MusicToggleButton; that handler is responsible for stopping this loop.
                selections[selection].SendMessage("ConfirmSelection");
            }
            #endregion
            
            yield return null;
        }
    }
}
