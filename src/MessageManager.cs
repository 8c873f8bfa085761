using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Scene Script for the canvas: screen fades, messages and tutorial panels
/// </summary>
public class MessageManager : MonoBehaviour
{
	// Private vars
	private static MessageManager m_instance;

	// Fade things
	public Image m_fadeImage;
	public float m_fadeDuration = 1f;

	// Message things
	public GameObject m_messagePanel;
	public Text m_messageText;

	// Tutorial things
	public GameObject[] m_tutorialPanels;

	public static MessageManager GetInstance()
	{
		if(!m_instance)
		{
			m_instance = FindObjectOfType(typeof(MessageManager)) as MessageManager;

			if (!m_instance)
			{
				Debug.LogError ("There needs to be one active MessageManager attached to a Gameobject in your scene.");
			}
		}

		return m_instance;
	}

	void Awake()
	{
		// One per scene: each scene's canvas takes over.
		m_instance = this;
	}

	/// <summary>
	/// A wait as long as one fade.
	/// </summary>
	public WaitForSeconds WaitForFade
	{
		get { return new WaitForSeconds(m_fadeDuration); }
	}

	public void FadeIn()
	{
		StartCoroutine(FadeAlpha(m_fadeImage, 1f, 0f));
	}

	public void FadeOut()
	{
		StartCoroutine(FadeAlpha(m_fadeImage, 0f, 1f));
	}

	public void DelayedFadeOut(float delay)
	{
		Invoke("FadeOut", delay);
	}

	public void DisableFadeImage()
	{
		m_fadeImage.enabled = false;
	}

	public void DisplayMessage(string message)
	{
		m_messageText.text = message;
		m_messagePanel.SetActive(true);
	}

	public void Appear()
	{
		StartCoroutine(FadeAlpha(m_messageText, 0f, 1f));
	}

	public void Disappear()
	{
		StartCoroutine(FadeAlpha(m_messageText, 1f, 0f));
	}

	public void DisableMessagePanel()
	{
		m_messagePanel.SetActive(false);
	}

	public void DisplayTutorialPanel(int index)
	{
		m_tutorialPanels[index].SetActive(true);
	}

	IEnumerator FadeAlpha(Graphic graphic, float from, float to)
	{
		return Fade(from, to, m_fadeDuration, alpha =>
		{
			Color color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		});
	}

	/// <summary>
	/// Eases a value from one end to the other over the duration, a step each frame, ending exactly on the target.
	/// </summary>
	public static IEnumerator Fade(float from, float to, float duration, System.Action<float> apply)
	{
		float startTime = Time.time;
		float percent = 0f;

		while(percent < 1f)
		{
			percent = (Time.time - startTime) / duration;
			apply(Mathf.Lerp(from, to, percent));
			yield return null;
		}
	}
}
