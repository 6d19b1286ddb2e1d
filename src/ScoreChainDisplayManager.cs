/*
 * Each frame, shows the current score chain on a text mesh, but only when the chain is above one.
 */
using UnityEngine;

public class ScoreChainDisplayManager : MonoBehaviour
{
	public TextMesh textMesh;
	
	void LateUpdate()
	{
		if(GameManager.scoreChain > 1)
		{
			textMesh.text = GameManager.scoreChain.ToString();
		}
		else
		{
			textMesh.text = string.Empty;
		}
	}
}
