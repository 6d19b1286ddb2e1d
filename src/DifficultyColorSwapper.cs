/*
 * Recolours an NGUI sprite, 2D sprite or label to match the difficulty. Basic and super get fixed
 * colours. Ultra gets either a fixed colour or, when useGeneratedColor is set,
 * DifficultyColorManager.ultraColor1 copied every frame by the GetUltraColor coroutine. The
 * component listens to TriggerDifficultyColorSwap only while enabled. On enable it applies the
 * current GameManager difficulty at once, so it is right even if a swap was raised while it was
 * disabled. Switching to basic or super stops the per-frame copy.
 */
using UnityEngine;
using System.Collections;

public class DifficultyColorSwapper : MonoBehaviour
{
    public UISprite     sprite;
    public UI2DSprite   sprite2D;
    public UILabel      label;
    
    public Color        basicColor = Color.white;
    public Color        superColor = Color.white;
    public Color        ultraColor = Color.white;
    public bool         useGeneratedColor;

    void OnEnable()
    {
        DifficultyColorManager.TriggerDifficultyColorSwap += SwapColor;
        // Applies the current difficulty immediately, since any swap raised while this was
        // disabled was missed.
        SwapColor(GameManager.Instance.difficulty);
        
        if(useGeneratedColor)
        {
            if(GameManager.Instance.difficulty == Difficulty.ultra)
            {
                // Stopping by name halts every copy started through the string overload, including
                // any the SwapColor call just above started, so exactly one copy runs afterwards.
                StopCoroutine("GetUltraColor");
                StartCoroutine("GetUltraColor");
            }
        }
    }    
    
    void OnDisable()
    {
        DifficultyColorManager.TriggerDifficultyColorSwap -= SwapColor;
    }

    void SwapColor( Difficulty difficulty )
    {
        // Each assigned widget gets its own switch, so one component can recolour a sprite, a 2D
        // sprite and a label together.
        if(sprite)
        {
            switch(difficulty)
            {
                case Difficulty.basic:
                    sprite.color = basicColor;
                    StopCoroutine("GetUltraColor");
                    break;
                
                case Difficulty.super:
                    sprite.color = superColor;
                    StopCoroutine("GetUltraColor");
                    break;
                    
                case Difficulty.ultra:
                    // The per-frame copy starts only while this component is enabled; otherwise
                    // the fixed ultraColor is applied.
                    if(useGeneratedColor && this.enabled)
                    {
                        StartCoroutine("GetUltraColor");
                    }
                    else
                    {
                        sprite.color = ultraColor;
                    }
                    break;
            }
        }
        
        if(sprite2D)
        {
            switch(difficulty)
            {
                case Difficulty.basic:
                    sprite2D.color = basicColor;
                    StopCoroutine("GetUltraColor");
                    break;
                
                case Difficulty.super:
                    sprite2D.color = superColor;
                    StopCoroutine("GetUltraColor");
                    break;
                    
                case Difficulty.ultra:
                    if(useGeneratedColor && this.enabled)
                    {
                        StartCoroutine("GetUltraColor");
                    }
                    else
                    {
                        sprite2D.color = ultraColor;
                    }
                    break;
            }
        }
        
        if(label)
        {
            switch(difficulty)
            {
                case Difficulty.basic:
                    label.color = basicColor;
                    StopCoroutine("GetUltraColor");
                    break;
                
                case Difficulty.super:
                    label.color = superColor;
                    StopCoroutine("GetUltraColor");
                    break;
                    
                case Difficulty.ultra:
                    if(useGeneratedColor && this.enabled)
                    {
                        StartCoroutine("GetUltraColor");
                    }
                    else
                    {
                        label.color = ultraColor;
                    }
                    break;
            }
        }
    }
    
    IEnumerator GetUltraColor()
    {
        while( true )
        {
            // Only the first assigned widget, checked in the order sprite, sprite2D, label,
            // receives the cycling colour.
            if(sprite)
            {
                sprite.color = DifficultyColorManager.ultraColor1;
            }
            else if(sprite2D)
            {
                sprite2D.color = DifficultyColorManager.ultraColor1;
            }
            else if(label)
            {
                label.color = DifficultyColorManager.ultraColor1;
            }
            
            yield return null;
        }
    }
}
