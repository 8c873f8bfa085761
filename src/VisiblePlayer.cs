/*
 * Each time the renderer becomes visible to a camera, spawns the sfx prefab at this object's
 * position and rotation and switches the SymbolManager into AR mode.
 */
using UnityEngine;

public class VisiblePlayer : MonoBehaviour
{
	public GameObject m_sfxPrefab;

	private SymbolManager m_symbolManager;

	void Awake()
	{
		m_symbolManager = SymbolManager.GetInstance();
	}

	void OnBecameVisible()
	{

		Instantiate(m_sfxPrefab, transform.position, transform.rotation);

		if (!m_symbolManager.ARMode)
		{
			m_symbolManager.ARMode = true;
		}

	}

}
