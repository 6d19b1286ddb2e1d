/*
 * Fills a meter sprite with progress toward the next multiplier and colours the meter sprites by
 * difficulty and multiplier. The fill is recomputed every frame. Colours change once on enable and
 * whenever GameManager raises OnMultiplierChange. At super difficulty with multiplier 9, Update
 * instead copies the cycling DifficultyColorManager.ultraColor1 every frame.
 */
using UnityEngine;

public class MultiplierMeterDisplay : MonoBehaviour
{
    public UISprite     multiplierMeterSprite;
    public UI2DSprite   multiplierBoxSprite;
    public UISprite     multiplierMeterBackgroundSprite;
    public UISprite     multiplierMeterFeedbackSprite;
    public UISprite     multiplierMeterMaxFeedbackSprite;
    
    /// <summary>
    /// Indexed by multiplier minus one, so entry 0 is used at multiplier 1 and each array needs an
    /// entry for every multiplier reached at its difficulty.
    /// </summary>
    public Color[]      meterColour;
    public Color[]      superMeterColour;
    public Color[]      ultraMeterColour;
    public Color        maxFeedbackColour;
   
    void OnEnable()
    {
        GameManager.OnMultiplierChange += ChangeMultiplierIndicatorColours;
        // Applies colours immediately, so they match even if the multiplier changed while this was
        // disabled.
        ChangeMultiplierIndicatorColours();
    }
    
    void OnDisable()
    {
        GameManager.OnMultiplierChange -= ChangeMultiplierIndicatorColours;
    }

    void OnDestroy()
    {
        GameManager.OnMultiplierChange -= ChangeMultiplierIndicatorColours;
    }

    void Update()
    {
        // The fill is the current meter divided by the amount NextRequiredMeter gives for the
        // current multiplier.
        multiplierMeterSprite.fillAmount = GameManager.multiplierMeter / MultiplierMeter.NextRequiredMeter(GameManager.multiplier);
    
        if(GameManager.Instance.difficulty == Difficulty.super && GameManager.multiplier == 9)
        {
            multiplierMeterBackgroundSprite.color = DifficultyColorManager.ultraColor1;
            multiplierMeterFeedbackSprite.color = DifficultyColorManager.ultraColor1;
            multiplierMeterMaxFeedbackSprite.color = DifficultyColorManager.ultraColor1;
        }
    }

    void ChangeMultiplierIndicatorColours()
    {   
        switch(GameManager.Instance.difficulty)
        {
            case Difficulty.basic:
                multiplierMeterBackgroundSprite.color = meterColour[GameManager.multiplier-1];
                multiplierMeterFeedbackSprite.color = meterColour[GameManager.multiplier-1];
                multiplierMeterMaxFeedbackSprite.color = maxFeedbackColour;
                break;
            
            case Difficulty.super:
                // At 9 the colours are left to Update; on super the max-feedback sprite is never
                // recoloured here.
                if(GameManager.multiplier != 9)
                {
                    multiplierMeterBackgroundSprite.color = superMeterColour[GameManager.multiplier-1];
                    multiplierMeterFeedbackSprite.color = superMeterColour[GameManager.multiplier-1];
                }
                break;
            
            case Difficulty.ultra:
                // Ultra leaves the max-feedback sprite's colour unchanged.
                multiplierMeterBackgroundSprite.color = ultraMeterColour[GameManager.multiplier-1];
                multiplierMeterFeedbackSprite.color = ultraMeterColour[GameManager.multiplier-1];
                break;
        }
    }
}
