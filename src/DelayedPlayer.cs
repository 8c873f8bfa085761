/*
 * Plays this object's AudioSource once, m_delay seconds after Start.
 */
using UnityEngine;

public class DelayedPlayer : MonoBehaviour
{
	public float m_delay;
	
	void Start()
	{
		Invoke("Play", m_delay);
	}
	
	void Play()
	{
		GetComponent<AudioSource>().Play();
	}
}
