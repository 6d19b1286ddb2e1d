/*
 * Confirm handler for a menu entry: it hides the game-over screen, shows the title, plays the
 * confirm cue and stops its navigation loop.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
    public MenuNavigation      menuNavigation;

    public void ConfirmSelection()
    {   
        GameOverManager.Instance.HideGameOver();
        MainTitleManager.Instance.ShowTitle();

        MasterAudio.PlaySoundAndForget("Confirm");

        menuNavigation.StopListenForInputs();
    }
}
