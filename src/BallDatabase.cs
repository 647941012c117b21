using UnityEngine;

/// <summary>
/// The ball prefabs, set by the scene and kept across scenes: the first instance stays, later copies
/// destroy themselves.
/// </summary>
public class BallDatabase : MonoBehaviour
{
	public static BallDatabase Instance;

	/// <summary>
	/// One per ball, in SystemData.totalBallNumber; each is named "Name_..." after its description key.
	/// </summary>
	public GameObject[] ballPrefabs;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
