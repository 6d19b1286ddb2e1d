/*
 * Toggles pause: Time.timeScale is set to 0 when it is exactly 1, and back to 1 for any other
 * value.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{ 
    public void TogglePause()
    {   
        if(Time.timeScale == 1f)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
