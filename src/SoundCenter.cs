using UnityEngine;

/// <summary>
/// The sound effects, kept across scenes: the first instance stays, later copies destroy themselves.
/// </summary>
public class SoundCenter : MonoBehaviour
{
	public static SoundCenter Instance;

	public AudioClip ballHitClip;
	public AudioClip ballRollClip;
	public AudioClip dieClip;
	public AudioClip respawnClip;
	public AudioClip getCoinClip;
	public AudioClip uiGetCoinPackClip;
	public AudioClip uiNewRecordClip;

	private AudioSource ballRollSource;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);

		// The roll sound loops silently; the ball's contacts set its volume.
		ballRollSource = gameObject.AddComponent<AudioSource>();
		ballRollSource.clip = ballRollClip;
		ballRollSource.loop = true;
		ballRollSource.volume = 0;
		ballRollSource.Play();
	}

	public void PlayBallHit()
	{
		NGUITools.PlaySound(ballHitClip);
	}

	public void PlayDie()
	{
		NGUITools.PlaySound(dieClip);
	}

	public void PlayRespawn()
	{
		NGUITools.PlaySound(respawnClip);
	}

	public void PlayGetCoin()
	{
		NGUITools.PlaySound(getCoinClip);
	}

	public void UpdateBallRollVolume(float volume)
	{
		ballRollSource.volume = volume;
	}
}
