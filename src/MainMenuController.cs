/*
 * Runs the main menu: it fades the screen and music in on Start, fades out and then loads a scene
 * asynchronously behind a progress screen, copies the option toggles into the GameManager, and
 * shows a timed message when the friendly flag is off. The manager references are fetched in
 * Start, so the public methods rely on Start having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MainMenuController : MonoBehaviour
{
	private GameManager m_gameManager;
	private MessageManager m_messageManager;
	private AudioManager m_audio;

	private AsyncOperation m_asyncOperation;
	
	public Button m_storyButton;
	public Button m_chestButton;
	
	public GameObject m_loadingScreen;
	public Slider m_loadingSlider;
	public Text m_loadingText;
	
	// Options ui
	public Toggle m_tutorialToggle;
	public Toggle m_friendlyToggle;
	
	public AudioClip m_mainMusic;
	public AudioClip m_buttonSfx;

	public string m_noCardMessage = "Désolé, tu n'as pas encore attrapé de Huldu.";
	public float m_messageDelay;
	public float m_dialogDelay;
	private WaitForSeconds m_waitForMessage;
	private WaitForSeconds m_waitForDialog;

	void Start()
	{
		m_gameManager = GameManager.GetInstance();
		m_messageManager = MessageManager.GetInstance();
		m_audio = AudioManager.GetInstance();
		m_waitForMessage = new WaitForSeconds(m_messageDelay);
		m_waitForDialog = new WaitForSeconds(m_dialogDelay);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		StartCoroutine("FadeIn");
	}
	
	public IEnumerator FadeIn()
	{
		m_messageManager.FadeIn();
		m_audio.PlayMusic(m_mainMusic, true);
		m_audio.FadeIn();
		yield return m_messageManager.WaitForFade;
	}

	public void PlayButtonSfx()
	{
		m_audio.PlaySfxOneShot(m_buttonSfx);
	}
	
	public void LoadOnClick(int index)
	{
		StartCoroutine(LoadAndFade(index));
	}
	
	IEnumerator LoadAndFade(int index)
	{
		m_messageManager.FadeOut();
		m_audio.FadeOut();
		// The load only starts once WaitForFade has elapsed, so the fade-out finishes before the
		// loading screen is shown.
		yield return m_messageManager.WaitForFade;
		StartCoroutine(LoadProgressScreen(index));
	}
	
	public IEnumerator LoadProgressScreen(int index)
	{
		m_messageManager.DisableFadeImage();
		m_loadingScreen.SetActive(true);
		m_asyncOperation = Application.LoadLevelAsync(index);
		int progress = 0;
		while(!m_asyncOperation.isDone)
		{
			m_loadingSlider.value = m_asyncOperation.progress;
			// Progress runs from 0 to 1 and is truncated to a whole percent; e.g. 0.456 becomes 45
			// and displays as "45 %".
			progress = (int) Mathf.Abs(m_asyncOperation.progress * 100);
			m_loadingText.text = progress + " %";
			Debug.Log("Loading = " + progress);
			yield return null;
		}
	}
	
	/// <summary>
	/// Nothing reaches the GameManager until this runs, so toggles that are changed without
	/// validation are not stored.
	/// </summary>
	public void ValidateOptions()
	{
		m_gameManager.Tutorial = m_tutorialToggle.isOn;
		m_gameManager.Friendly = m_friendlyToggle.isOn;
	}
	
	public void CheckNoHuldu()
	{
		if (!m_gameManager.Friendly)
		{
			StartCoroutine(DisplayMessageAndPause(m_noCardMessage, m_waitForMessage));
		}
	}
	
	/// <summary>
	/// Shows the message for the given pause, calls Disappear, then waits m_waitForDialog before
	/// disabling the panel, so the panel stays enabled through that wait.
	/// </summary>
	IEnumerator DisplayMessageAndPause(string message, WaitForSeconds pause)
	{
		// Enable the message panel
		m_messageManager.DisplayMessage(message);
		m_messageManager.Appear();
		
		// Wait some seconds
		yield return pause;
		
		// Fade the message out, the pause and disble the panel
		m_messageManager.Disappear();
		yield return m_waitForDialog;
		m_messageManager.DisableMessagePanel();
	}
}
