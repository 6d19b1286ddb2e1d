using UnityEngine;

/// <summary>
/// Sets the level's speed and moves the spawned block patterns down the tunnel towards the player.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public static float planeTextureOffsetSpeed;
	/// <summary>
	/// 1 at normal speed; a BlockSet slows it to 0.25 for its pause.
	/// </summary>
	public static float timeDilation = 1f;
	/// <summary>
	/// The tunnel's half width (x) and half height (y).
	/// </summary>
	public static Vector2 levelConstraints;

	public Vector2 tunnelHalfSize = new Vector2(10f, 10f);
	public float menuTextureSpeed = 0.2f;
	public float gameTextureSpeed = 1f;
	public float gameSpeed = 150f;
	/// <summary>
	/// The spawn points whose children, the spawned block patterns, move.
	/// </summary>
	public Transform[] tracks;

	private float speed;
	private static LevelManager _instance;

	public static LevelManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(LevelManager)) as LevelManager;
			}
			return _instance;
		}
	}

	void Awake()
	{
		levelConstraints = tunnelHalfSize;
		SetMenuSpeed();
	}

	public void SetMenuSpeed()
	{
		planeTextureOffsetSpeed = menuTextureSpeed;
		speed = 0f;
	}

	public void SetGameSpeed()
	{
		planeTextureOffsetSpeed = gameTextureSpeed;
		speed = gameSpeed;
	}

	void Update()
	{
		Vector3 step = new Vector3(0f, 0f, -speed * timeDilation * Time.deltaTime);
		foreach (Transform track in tracks)
		{
			for (int i = 0; i < track.childCount; i++)
			{
				track.GetChild(i).position += step;
			}
		}
	}
}
