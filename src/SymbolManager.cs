using UnityEngine;

/// <summary>
/// Scene Script for the hunt: whether the AR view is on
/// </summary>
public class SymbolManager : MonoBehaviour
{
	// Private vars
	private static SymbolManager m_instance;
	private bool m_arMode;

	public bool ARMode
	{
		get { return m_arMode; }
		set
		{
			m_arMode = value;
			Debug.Log("AR mode " + (value ? "on" : "off"));
		}
	}

	public static SymbolManager GetInstance()
	{
		if(!m_instance)
		{
			m_instance = FindObjectOfType(typeof(SymbolManager)) as SymbolManager;

			if (!m_instance)
			{
				Debug.LogError ("There needs to be one active SymbolManager attached to a Gameobject in your scene.");
			}
		}

		return m_instance;
	}

	void Awake()
	{
		// One per scene.
		m_instance = this;
	}
}
