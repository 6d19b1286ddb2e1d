/*
 * Keeps at most one of the in-game HUD and pause panels enabled: each Show method first disables
 * both, then enables its own. The game-over path plays a sound and hands off to GameOverManager.
 * Start hides both panels, so the scene opens with neither showing.
 */
using UnityEngine;

public class HudManager : MonoBehaviour
{
	public UIPanel gameHudPanel;
	public UIPanel pausePanel;
	public GameOverManager gameOverManager;
	private static HudManager _instance;
	
	public static HudManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(HudManager)) as HudManager;
			}
			return _instance;
		}
	}
	void Start () {
		HideAllPanels ();
	}
	
	public void HideAllPanels () {
		gameHudPanel.enabled = false;
		pausePanel.enabled = false;
	}
	
	public void ShowGameHudPanel () {
		HideAllPanels ();
		gameHudPanel.enabled = true;
	}
	
	public void ShowGameOverPanel () {
		MasterAudio.PlaySoundAndForget("Game Over");
		HideAllPanels ();
		gameOverManager.ShowGameOver ();
	}
	
	public void ShowPausePanel () {
		HideAllPanels ();
		pausePanel.enabled = true;
	}
}
