using UnityEngine;
using System.Collections;

public class CaptureManager : MonoBehaviour
{
	private GameManager m_gameManager;

	// Chest things
	public GameObject m_chestPrefab;
	private GameObject m_chest;
	private ChestManager m_chestManager;
	
	// Animations things
	private Animator m_camAnimator;
	
	// Sfx things
	private AudioManager m_audioManager;
	
	// Log messages
	private MessageManager m_messageManager;
	
	// Effect manager
	private VortexEffect m_vortexEffect;
	

	// Landing pixie
	public GameObject m_landingPixiePrefab;
	private GameObject m_landingPixie;
	private LandingPixieControler m_landingPixieControler;
	
	// Particles
	public GameObject m_smokesPrefab;
	public GameObject m_floorRaysPrefab;

	// Locks things
	public const int TUTORIAL_INTRO = 0;
	public const int TUTORIAL_LOCK = 1;

	// Tutorial things
	private bool m_tutorial;
	public bool Tutorial
	{
		get { return m_tutorial; }
		set { m_tutorial = value; }
	}

	// Waits
	private WaitForSeconds m_openWait;
	private WaitForSeconds m_closeWait;
	private WaitForSeconds m_lockWait;
	private WaitForSeconds m_pauseWait;

	// Delays
	public float m_introDuration;
	public float m_vortexDuration;
	public float m_fadeDelay;
	public float m_pauseDelay;
	public float m_openDelay;
	public float m_closeDelay;
	public float m_lockDelay;
	public float m_vortexAngle;

	// Audioclips
	public AudioClip m_vortexSound;
	public AudioClip m_succesClip;
	public AudioClip m_chestOpening;
	public AudioClip m_chestClosing;
	public AudioClip m_chestShaking;
	public AudioClip m_lightBeamEffect;

	void Awake()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// Get the GameManager
		m_gameManager = GameManager.GetInstance();
		
		// Retrieve the beautiful effects
		m_camAnimator = Camera.main.GetComponent<Animator>();
		m_vortexEffect = Camera.main.GetComponent<VortexEffect>();
		
		// Log things
		m_messageManager = MessageManager.GetInstance();
		
		// Audio things
		m_audioManager = AudioManager.GetInstance();
		
	}
	
	void Start()
	{
		m_tutorial = m_gameManager.Tutorial;
		m_openWait = new WaitForSeconds(m_openDelay);
		m_closeWait = new WaitForSeconds(m_closeDelay);
		m_lockWait = new WaitForSeconds(m_lockDelay);
		m_pauseWait = new WaitForSeconds(m_pauseDelay);
		
		m_messageManager.FadeIn();
		// Started by name so it can also be stopped by name with StopCoroutine.
		StartCoroutine("Capture");
	}

	/// <summary>
	/// Runs the capture in strict order, each step finishing before the next; the wash scene loads
	/// only after the vortex ends.
	/// </summary>
	IEnumerator Capture()
	{
		// Flow Control Method
		yield return StartCoroutine("Intro");
		yield return StartCoroutine("SetScene");
		yield return StartCoroutine(Open(m_openWait));
		yield return StartCoroutine(Close(m_closeWait));
		yield return StartCoroutine(Lock(m_lockWait));
		yield return StartCoroutine("Transition");
		Application.LoadLevel(GameManager.WASH);
	}

	IEnumerator Intro()
	{
		// Fade in and wait a delay
		m_messageManager.FadeIn();
		yield return m_messageManager.WaitForFade;
		
		// Display tutorial message if any
		if(m_tutorial)
		{
			m_messageManager.DisplayTutorialPanel(TUTORIAL_INTRO);
			// Blocks until Tutorial is set false from outside, then reloads the global option so
			// the lock step can show its tutorial too.
			while(m_tutorial)
			{
				yield return null;
			}
			m_tutorial = m_gameManager.Tutorial;
		}
	}

	IEnumerator SetScene()
	{
		// Load the chest
		m_chest = Instantiate(m_chestPrefab) as GameObject;
		m_chestManager = m_chest.GetComponent<ChestManager>();

		// Add drifting particles
		Instantiate(m_smokesPrefab);
		Instantiate(m_floorRaysPrefab);
		
		yield return null;
	}
	
	IEnumerator Open(WaitForSeconds delay)
	{
		// Enable the chest opening animation
		m_chestManager.OpenChest();
		
		m_audioManager.PlaySfx(m_chestOpening, false);
		
		// Plays the zoomout animation
		m_camAnimator.SetTrigger("Normal");
		// The light beam and the pixie come only after this pause, once the chest has started
		// opening.
		yield return m_pauseWait;
		
		// Play the blinding effect sfx
		m_audioManager.PlaySfx(m_lightBeamEffect, false);
		
		// Catch the pixie
		CatchPixie();
		
		// Wait for the delay
		yield return delay;
	}
	
	IEnumerator Close(WaitForSeconds delay)
	{
		// Closing the chest
		m_chestManager.CloseChest();
		
		// Preplays the chest closing SFX
		m_audioManager.PlaySfx(m_chestClosing, false);
		
		// Zoom In role play
		m_camAnimator.SetTrigger("ZoomIn");
		
		// Pixie disappear
		DestroyPixie();
		// Short gap so the shaking sound follows the closing sound.
		yield return new WaitForSeconds(0.3f);
		
		// Preplays the chest shaking SFX
		m_audioManager.PlaySfx(m_chestShaking, false);
		
		// Wait for the delay
		yield return delay;
	}

	IEnumerator Lock(WaitForSeconds delay)
	{
		// Setting tutorial text
		if (m_tutorial)
		{
			m_messageManager.DisplayTutorialPanel(TUTORIAL_LOCK);
			while(m_tutorial)
			{
				yield return null;
			}
		}
		
		// Twitch The chest
		m_chestManager.EnableAnimator(false);
		
		// Set locks free
		m_chestManager.EnableLocks();
		
		// Wait that both locks are arrived
		while(!m_chestManager.IsLocked())
		{
			yield return null;
		}
		
		// Play dat funky sfx
		Debug.Log("Success!");
		m_audioManager.PlaySfx(m_succesClip, false);
		
		// Dispay particles
		m_chestManager.PlaySuccess();
		
		// Wait for the delay
		yield return delay;
	}

	IEnumerator Transition()
	{
		// Starts playing the vortex SFX
		m_camAnimator.SetTrigger("VortexIn");
		m_audioManager.PlaySfx(m_vortexSound, false);

		// Loop Control Vars
		bool vortexOn = true;
		float startTime = Time.time;
		float elapsedTime = 0f;
		float percent = 0f;
		float mode = 0f;
		float startAngle = m_vortexEffect.angle;

		// Fading out
		m_messageManager.DelayedFadeOut(m_fadeDelay);
	
		// Smooth transition to the final vortex angle
		while(vortexOn)
		{
			elapsedTime = Time.time - startTime;
			percent = elapsedTime / m_vortexDuration;
			// Ease-in curve: 1 - cos(p*pi/2) is 0 at p=0, about 0.29 at p=0.5 and 1 at p=1.
			mode = 1 - Mathf.Cos(percent * Mathf.PI * 0.5f);
			m_vortexEffect.angle = Mathf.Lerp(startAngle, m_vortexAngle, mode);

			// Percent usually passes 1 on the last frame, so the angle snaps to the exact target.
			if (percent >= 1)
			{
				vortexOn = false;
				m_vortexEffect.angle = m_vortexAngle;
			}
			
			yield return null;
		}
	}

	void CatchPixie()
	{
		// Spawns a new pixie on each call; DestroyPixie removes only the latest one.
		m_landingPixie = Instantiate(m_landingPixiePrefab) as GameObject;
		m_landingPixieControler = m_landingPixie.GetComponent<LandingPixieControler>();
		m_landingPixieControler.Land();
	}
	
	void DestroyPixie()
	{
		Destroy(m_landingPixieControler);
		Destroy(m_landingPixie);
	}

	public void Restart()
	{
		Application.LoadLevel(Application.loadedLevel);
	}

	public void Quit()
	{
		Application.Quit();
	}
}
