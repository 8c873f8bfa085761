/*
 * Fills a cards panel with card prefabs at start, and opens or closes a choice panel with its dark
 * backdrop and a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChestMenuController : MonoBehaviour
{
	private GameManager m_gameManager;
	private AudioManager m_audioManager;

	public GameObject m_cardsPanel;
	public GameObject m_defaultCardPrefab;
	public GameObject m_friendlyCardPrefab;
	public int m_cardsByPage;

	public GameObject m_choicePanel;
	public GameObject m_chestDarkImage;
	public GameObject m_choiceDarkImage;

	public AudioClip m_openSfx;
	public AudioClip m_closeSfx;

	void Start()
	{
		m_gameManager = GameManager.GetInstance();
		m_audioManager = AudioManager.GetInstance();

		StartCoroutine(ConstructCardSet());
	}

	IEnumerator ConstructCardSet()
	{

		// When the friendly flag is set, one slot goes to a clickable friendly card wired to
		// OpenChoicePanel, and m_cardsByPage is decremented so the page total stays the same; e.g.
		// 6 per page gives 1 friendly card plus 5 default cards.
		if (m_gameManager.Friendly)
		{
			GameObject clone = Instantiate(m_friendlyCardPrefab) as GameObject;
			clone.transform.SetParent(m_cardsPanel.transform, false);
			Button btn = clone.GetComponent<Button>();
			btn.onClick.AddListener(() => OpenChoicePanel());
			m_cardsByPage--;
		}

		// Default cards get no click listener, and if m_cardsByPage is zero or negative none are
		// added.
		for (int i = 0; i < m_cardsByPage; i++)
		{
			GameObject clone = Instantiate(m_defaultCardPrefab) as GameObject;
			clone.transform.SetParent(m_cardsPanel.transform, false);
		}

		yield return null;
	}

	public void OpenChoicePanel()
	{
		m_choiceDarkImage.SetActive(true);
		m_choicePanel.SetActive(true);
		m_audioManager.PlaySfxOneShot(m_openSfx);
	}

	public void CloseChoicePanel()
	{
		m_choiceDarkImage.SetActive(false);
		m_choicePanel.SetActive(false);
		m_audioManager.PlaySfxOneShot(m_closeSfx);
		
	}
}
