/*
 * When enabled, clears the trail by setting its time to zero for one frame, then restores
 * m_trailTime.
 */
using UnityEngine;
using System.Collections;

public class TrailRendererReset : MonoBehaviour
{
	private TrailRenderer m_trail;

	public float m_trailTime;

	void Awake()
	{
		m_trail = GetComponent<TrailRenderer>();

		if(m_trail == null)
		{
			Debug.LogError("[TrailRendererReset.Awake] Invalid TrailRenderer.");
			return;
		}
	}
	
	void OnEnable()
	{
		if(m_trail == null)
		{
			return;
		}

		StartCoroutine(ResetTrail());
	}

	IEnumerator ResetTrail()
	{
		m_trail.time = 0f;

		// Waiting for the end of the frame lets the zero time take effect before the time is
		// restored.
		yield return new WaitForEndOfFrame();

		m_trail.time = m_trailTime;
	}
}
