/*
 * Fills a tales panel with tale prefabs at start. When the friendly flag is set, the first item is
 * a clickable tale that plays a sound and asks the MainMenuController to load the tale scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TaleMenuController : MonoBehaviour
{
	private GameManager m_gameManager;
	private AudioManager m_audioManager;
	private MainMenuController m_mainMenuController;
	
	public GameObject m_talesPanel;
	public GameObject m_defaultTalePrefab;
	public GameObject m_friendlyTalePrefab;
	public int m_talesByPage;

	public GameObject m_taleDarkImage;

	public AudioClip m_openSfx;

	void Start()
	{
		m_gameManager = GameManager.GetInstance();
		m_audioManager = AudioManager.GetInstance();
		// Searches this object and its parents, and LaunchTale depends on a MainMenuController
		// being found.
		m_mainMenuController = GetComponentInParent<MainMenuController>();

		StartCoroutine(ConstructTaleSet());
	}
	
	IEnumerator ConstructTaleSet()
	{
		
		if (m_gameManager.Friendly)
		{
			GameObject clone = Instantiate(m_friendlyTalePrefab) as GameObject;
			clone.transform.SetParent(m_talesPanel.transform, false);
			Button btn = clone.GetComponent<Button>();
			btn.onClick.AddListener(() => LaunchTale());
			// Decrementing keeps the page total at m_talesByPage; e.g. 4 gives 1 friendly tale
			// plus 3 default tales.
			m_talesByPage--;
		}
		
		for (int i = 0; i < m_talesByPage; i++)
		{
			GameObject clone = Instantiate(m_defaultTalePrefab) as GameObject;
			clone.transform.SetParent(m_talesPanel.transform, false);
		}
		
		yield return null;
	}

	public void LaunchTale()
	{
		m_audioManager.PlaySfxOneShot(m_openSfx);
		m_mainMenuController.LoadOnClick(GameManager.TALE);
	}
}
