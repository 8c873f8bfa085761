/*
 * Tracks remaining tries, shown as one visible star Image per try.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriesManager : MonoBehaviour
{
	public Image[] m_stars;

	private int m_maxTries;
	private int m_leftTries;


	void Start()
	{
		m_maxTries = m_stars.Length;
		m_leftTries = m_maxTries;
	}

	public void LoseOneTry()
	{
		if(m_leftTries > 0)
		{
			m_leftTries--;
			// Stars are hidden from the end of the array; e.g. with 3 stars the first loss hides
			// index 2. Nothing changes once no tries are left.
			m_stars[m_leftTries].enabled = false;
		}
	}

	public void Reset()
	{
		foreach(Image star in m_stars)
		{
			if(!star.enabled)
			{
				star.enabled = true;
			}
		}

		m_leftTries = m_maxTries;
	}
}
