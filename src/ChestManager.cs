/*
 * Drives the chest's Animator triggers and its ray and success particle systems, and exposes two
 * lock controllers: EnableLocks switches them on and IsLocked is true only once both report
 * arrival.
 */
using UnityEngine;

public class ChestManager : MonoBehaviour
{
	private Animator m_chestAnimator;
	public LockController[] m_locks;
	
	public ParticleSystem m_successParticles;
	public ParticleSystem m_majorRayParticles;
	public ParticleSystem m_minorRaysParticles;

	void Awake()
	{
		m_chestAnimator = GetComponent<Animator>();
	}

	public void EnableAnimator(bool state)
	{
		m_chestAnimator.enabled = state;
	}

	public void OpenChest()
	{
		m_chestAnimator.SetTrigger("Open");
		m_majorRayParticles.Play();
		m_minorRaysParticles.Play();
	}

	public void CloseChest()
	{
		m_chestAnimator.SetTrigger("Close");
		m_majorRayParticles.Stop();
		m_minorRaysParticles.Stop();
	}

	public void TwitchChest()
	{
		m_chestAnimator.SetTrigger("Closed");
	}

	/// <summary>
	/// Indexes 0 and 1 are used directly here and in IsLocked, so m_locks needs at least two
	/// entries or these calls throw.
	/// </summary>
	public void EnableLocks()
	{
		// Displays the locks
		m_locks[0].enabled = true;
		m_locks[1].enabled = true;
	}

	public void PlaySuccess()
	{
		m_successParticles.Play();
	}

	public bool IsLocked()
	{
		return m_locks[0].IsArrived() && m_locks[1].IsArrived();
	}
}
