/*
 * Each frame, starts a game when Space or Return is pressed while this component is enabled.
 */
using UnityEngine;

public class StartRunButton : MonoBehaviour
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) 
		{
			StartRun();
		}		
	}
	
	void StartRun()
	{
		GameManager.Instance.StartGame();
	}
}
