/*
 * Prepares a spawned pixie: Awake moves every child particle system to the "Particles UI" sorting
 * layer, and Land fires the Animator's "Land" trigger.
 */
using UnityEngine;

public class LandingPixieControler : MonoBehaviour
{
	private Animator m_animator;
	private ParticleSystem[] m_particles;
	
	void Awake()
	{
		m_animator = GetComponentInChildren<Animator>();
		m_particles = GetComponentsInChildren<ParticleSystem>();
		
		foreach(ParticleSystem ps in m_particles)
		{
			ps.renderer.sortingLayerName = "Particles UI";
		}
		
	}
	
	public void Land()
	{
		
		m_animator.SetTrigger("Land");
		
	}
}
