/*
 * Fills one leaderboard row with the rank zero-padded to eight digits, the name in upper case and
 * the score text. A negative rank leaves the rank blank; the leaderboard uses that for empty rows.
 * The row whose name equals GameManager.playerName restarts its colour tween. Every other row
 * turns the tween off and gets a background of dark grey for super, or white for basic and ultra.
 */
using UnityEngine;

public class LeaderboardNode : MonoBehaviour
{
	public UISprite backgroundSprite;
	public UILabel rankingLabel, nameLabel, scoreLabel;
	public TweenColor uiColor;
	
	public void SetNode (int _rankingNumber, string _name, string _score) {
		// For example, 7 gives "00000007" and 1234 gives "00001234". Ranks of 10000000 or more
		// print unpadded.
		rankingLabel.text = _rankingNumber.ToString ();
		if (_rankingNumber < 0)
		{
			rankingLabel.text = string.Empty;
		}
		else if (_rankingNumber < 10)
		{
			rankingLabel.text = "0000000" + _rankingNumber.ToString();
		}
		else if (_rankingNumber < 100)
		{
			rankingLabel.text = "000000" + _rankingNumber.ToString();
		}
		else if (_rankingNumber < 1000)
		{
			rankingLabel.text = "00000" + _rankingNumber.ToString();
		}
		else if (_rankingNumber < 10000)
		{
			rankingLabel.text = "0000" + _rankingNumber.ToString();
		}
		else if (_rankingNumber < 100000)
		{
			rankingLabel.text = "000" + _rankingNumber.ToString();
		}
		else if (_rankingNumber < 1000000)
		{
			rankingLabel.text = "00" + _rankingNumber.ToString();
		}
		else if (_rankingNumber < 10000000)
		{
			rankingLabel.text = "0" + _rankingNumber.ToString();
		}
		else if (_rankingNumber >= 10000000)
		{
			rankingLabel.text = _rankingNumber.ToString();
		}
		nameLabel.text = _name.ToUpper ();
		scoreLabel.text = _score;
		// Compares the name as passed in, before upper-casing.
		if (GameManager.playerName == _name)
		{
			uiColor.ResetToBeginning();
			uiColor.PlayForward();
		}
		else
		{
			uiColor.enabled = false;
			switch (GameManager.Instance.difficulty)
			{
			case Difficulty.basic:
				backgroundSprite.color = Color.white;
				break;
			case Difficulty.super:
				backgroundSprite.color = new Color (35f/255f, 35f/255f, 35f/255f, 1f);
				break;
			case Difficulty.ultra:
				backgroundSprite.color = Color.white;
				break;
			}
		}
	}
}
