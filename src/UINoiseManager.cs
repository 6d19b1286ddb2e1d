/*
 * Turns the noise and dust image effects on or off together, through an instance found in the
 * scene on first use.
 */
using UnityEngine;

public class UINoiseManager : MonoBehaviour 
{
	public NoiseAndGrain noise;
	public NoiseAndGrain dust;

	private static UINoiseManager _instance;
	public static UINoiseManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance =  FindObjectOfType(typeof(UINoiseManager)) as UINoiseManager;
			}
			
			return _instance;
		}
	}

	public void SetNoiseEffect(bool isEnabled)
	{
		noise.enabled = isEnabled;
		dust.enabled = isEnabled;
	}
}
