/*
 * Shows or hides a single max-feedback sprite object through a scene-found, cached instance; both
 * methods only set the object's active state.
 */
using UnityEngine;

public class MaxFeedbackController : MonoBehaviour
{
    public GameObject   maxFeedbackSprite;

    static MaxFeedbackController _instance;
    public static MaxFeedbackController Instance
    {
        get
        {
            if( _instance == null ) 
            {
                _instance = FindObjectOfType(typeof(MaxFeedbackController)) as MaxFeedbackController;
            }
            return _instance;
        }
    }

    public void EnableMaxFeedback()
    {
        maxFeedbackSprite.SetActive(true);
    }

    public void DisableMaxFeedback()
    {
        maxFeedbackSprite.SetActive(false);
    }
}
