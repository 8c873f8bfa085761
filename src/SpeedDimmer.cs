/*
 * Slows a particle system's start speed from its current value to m_finalSpeed over m_dimmingDelay
 * seconds, starting after the system's own start delay.
 */
using UnityEngine;
using System.Collections;

public class SpeedDimmer : MonoBehaviour
{
	private ParticleSystem m_particles;
	private float m_startDelay;
	
	private bool m_dimming;
	private float m_originSpeed;
	public float m_dimmingDelay;
	public float m_finalSpeed;
	
	void Awake()
	{
		
		m_particles = GetComponent<ParticleSystem>();
		m_startDelay = m_particles.startDelay;
	}

	void Start()
	{
		Invoke("Dimm", m_startDelay);
	}

	void Dimm()
	{
		StartCoroutine(Decrease());
	}

	IEnumerator Decrease()
	{
		m_dimming = true;
		m_originSpeed = m_particles.startSpeed;
		
		// Loop Control Vars
		float startTime = Time.time;
		float elapsedTime = 0f;
		float percent = 0f;
		float mode = 0f;
		
		// Smooth transition to the final speed
		while(m_dimming)
		{
			elapsedTime = Time.time - startTime;
			percent = elapsedTime / m_dimmingDelay;
			// Smootherstep curve 6t^5 - 15t^4 + 10t^3, which starts and ends with zero slope; e.g.
			// t = 0.5 gives 0.5, and t = 0.25 gives about 0.104.
			mode = percent * percent * percent * (percent * (6f*percent - 15f) + 10f);
			m_particles.startSpeed = Mathf.Lerp(m_originSpeed, m_finalSpeed, mode);
			
			// Percent usually overshoots 1 on the last frame, so the exact final speed is set
			// explicitly before the loop ends.
			if (percent >= 1)
			{
				m_dimming = false;
				m_particles.startSpeed = m_finalSpeed;
			}
			
			yield return null;
		}
	}
}
