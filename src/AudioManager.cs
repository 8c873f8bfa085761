using UnityEngine;

/// <summary>
/// Global Script for the music and the sound effects
/// </summary>
public class AudioManager : MonoBehaviour
{
	// Private vars
	private static AudioManager m_instance;

	// Public vars
	public AudioSource m_musicSource;
	public AudioSource m_sfxSource;
	public float m_fadeDuration = 1f;

	public static AudioManager GetInstance()
	{
		if(!m_instance)
		{
			m_instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;

			if (!m_instance)
			{
				Debug.LogError ("There needs to be one active AudioManager attached to a Gameobject in your scene.");
			}
		}

		return m_instance;
	}

	void Awake()
	{
		if (m_instance == null)
		{
			m_instance = this;
		}
		else if (m_instance != this)
		{
			// A later duplicate destroys itself, so the first manager keeps playing across scene loads.
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);
	}

	public void PlayMusic(AudioClip clip, bool loop)
	{
		Play(m_musicSource, clip, loop);
	}

	public void PlaySfx(AudioClip clip, bool loop)
	{
		Play(m_sfxSource, clip, loop);
	}

	/// <summary>
	/// Plays over whatever the sfx source is playing.
	/// </summary>
	public void PlaySfxOneShot(AudioClip clip)
	{
		m_sfxSource.PlayOneShot(clip);
	}

	void Play(AudioSource source, AudioClip clip, bool loop)
	{
		source.clip = clip;
		source.loop = loop;
		source.Play();
	}

	public void FadeIn()
	{
		StartCoroutine(MessageManager.Fade(0f, 1f, m_fadeDuration, SetMusicVolume));
	}

	public void FadeOut()
	{
		StartCoroutine(MessageManager.Fade(1f, 0f, m_fadeDuration, SetMusicVolume));
	}

	void SetMusicVolume(float volume)
	{
		m_musicSource.volume = volume;
	}
}
