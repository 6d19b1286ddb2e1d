using UnityEngine;

/// <summary>
/// Confirm handler that quits the application through Application.Quit.
/// </summary>
public class QuitButton : MonoBehaviour
{
    public void ConfirmSelection()
    {
        Application.Quit();
    }
}
