/*
 * Animates two static colours through the colors and colors2 palettes, each in its own endless
 * coroutine started in Start. Each coroutine blends from the current entry to the next over a set
 * time, then steps both indices on and wraps. DifficultyColorSwapper and MultiplierMeterDisplay
 * read ultraColor1 each frame. The static TriggerDifficultyColorSwap event lets a difficulty
 * change be raised through ExternallyTriggerDifficultyColorSwap and heard by every subscribed
 * swapper.
 */
using UnityEngine;
using System.Collections;

public class DifficultyColorManager : MonoBehaviour
{   
    public float changeColourTime1 = 2;
    public float changeColourTime2 = 2;
    
    /// <summary>
    /// Both arrays must be non-empty before Start, because every index is taken modulo their
    /// Length.
    /// </summary>
    public Color[] colors, colors2;
    public int currentIndex1, currentIndex2;
    int nextIndex1, nextIndex2;
    float timer1, timer2;
    
    /// <summary>
    /// Static, so readers need no instance; both stay white until the first coroutine frame writes
    /// them.
    /// </summary>
    public static Color ultraColor1 = Color.white;
    public static Color ultraColor2 = Color.white;
    
    static DifficultyColorManager _instance;
    
    public delegate void SwapColor( Difficulty _mode );
    public static event SwapColor TriggerDifficultyColorSwap;

    public static DifficultyColorManager Instance
    {
        get
        {
            if( _instance == null ) 
            {
                _instance = FindObjectOfType(typeof(DifficultyColorManager)) as DifficultyColorManager;
            }
            return _instance;
        }
    }
    
    public void ExternallyTriggerDifficultyColorSwap( Difficulty _difficulty )
    {   
        // The event is invoked without a null check, so at least one handler, such as an enabled
        // DifficultyColorSwapper, must be subscribed when this is called.
        TriggerDifficultyColorSwap(_difficulty);
    }
   
    void Start()
    {
        // Seeds the next index from the inspector's current index, so the first blend starts at
        // that entry.
        nextIndex1 = (currentIndex1 + 1) % colors.Length;
        nextIndex2 = (currentIndex2 + 1) % colors2.Length;
        StartCoroutine("GenerateUltraColor1");
        StartCoroutine("GenerateUltraColor2");
    }
   
    IEnumerator GenerateUltraColor1()
    {
        while( true )
        {
            timer1 += Time.deltaTime;
           
            // With changeColourTime1 = 2 and three colours, once the timer passes 2 seconds,
            // current index 2 wraps to 0, next becomes 1, and the blend restarts at 0.
            if(timer1 > changeColourTime1)
            {
                currentIndex1 = ((currentIndex1 + 1) % colors.Length);
                nextIndex1 = ((currentIndex1 + 1) % colors.Length);
                
                timer1 = 0;
            }
                
            // Because the timer is reset as soon as it exceeds the duration, the blend factor
            // stays within 0 to 1.
            ultraColor1 = Color.Lerp(colors[currentIndex1], colors[nextIndex1], timer1/changeColourTime1);
            
            yield return null;
        }
    }
   
    IEnumerator GenerateUltraColor2()
    {
        while( true )
        {
            // Works like GenerateUltraColor1, but uses colors2 with its own timer and duration.
            timer2 += Time.deltaTime;
           
            if(timer2 > changeColourTime2)
            {
                currentIndex2 = ((currentIndex2 + 1) % colors2.Length);
                nextIndex2 = ((currentIndex2 + 1) % colors2.Length);
                
                timer2 = 0;
            }
                
            ultraColor2 = Color.Lerp(colors2[currentIndex2], colors2[nextIndex2], timer2/changeColourTime2);
            
            yield return null;
        }
    }
}
