/*
 * Each frame, copies the game score into a label, padding it on the left with zeros to four
 * digits.
 */
using UnityEngine;

public class ScoreDisplay : MonoBehaviour 
{
	public UILabel scoreLabel;
	
	private int _score = 0;
	private string _scoreString = string.Empty;
	
	void Update()
	{
		_score = GameManager.score;
		
		// Example: 7 becomes "0007", 42 becomes "0042" and 999 becomes "0999"; scores of 1000 and
		// above are shown as they are.
		if(_score < 10)
		{
			_scoreString = "000" + _score.ToString();
		}
		else if(_score < 100)
		{
			_scoreString = "00" + _score.ToString();
		}
		else if(_score < 1000)
		{
			_scoreString = "0" + _score.ToString();
		}
		else if(_score >= 1000)
		{
			_scoreString = _score.ToString();
		}
		
		scoreLabel.text = _scoreString;
	}
}
