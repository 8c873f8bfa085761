/*
 * Each time it is enabled, it sets the tutorial and friendly toggles from the GameManager so the
 * options UI shows the stored values.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitOptions : MonoBehaviour
{
	private GameManager m_gameManager;
	
	public Toggle m_tutorialToggle;
	public Toggle m_friendlyToggle;
	
	void Awake()
	{
		m_gameManager = GameManager.GetInstance();
	}
	
	void OnEnable()
	{
		m_tutorialToggle.isOn = m_gameManager.Tutorial;
		m_friendlyToggle.isOn = m_gameManager.Friendly;
	}
}
