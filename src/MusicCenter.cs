using UnityEngine;

/// <summary>
/// The background music, kept across scenes: the first instance stays, later copies destroy
/// themselves.
/// </summary>
public class MusicCenter : MonoBehaviour
{
	public static MusicCenter Instance;

	/// <summary>
	/// The tracks, found by name: "Intro", "Level1", "Level2".
	/// </summary>
	public AudioClip[] tracks;

	private AudioSource musicSource;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);

		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
	}

	/// <summary>
	/// A track that is already playing goes on without a restart.
	/// </summary>
	public void Play(string name)
	{
		if (musicSource.isPlaying && musicSource.clip && musicSource.clip.name == name)
		{
			return;
		}
		foreach (AudioClip track in tracks)
		{
			if (track.name == name)
			{
				musicSource.clip = track;
				musicSource.Play();
				return;
			}
		}
	}
}
