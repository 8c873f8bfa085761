/*
 * Tilts the object away from its starting local rotation according to device acceleration,
 * smoothed each frame and scaled by m_range on each axis.
 */
using UnityEngine;

/// <summary>
/// Script for tilting a plane using a mobile device's tilt
/// </summary>
public class TiltWindow : MonoBehaviour {

	[SerializeField]
	public Vector2 m_range;
	
	Transform m_transform;
	Quaternion m_startRot;
	float m_androidMultiplicator = 1.2f;

	Vector2 m_currentRot = Vector2.zero;
	
	void Start()
	{
		m_transform = transform;
		m_startRot = m_transform.localRotation;
	}
	
	void Update()
	{
		float x = Input.acceleration.x * m_androidMultiplicator;
		float y = -Input.acceleration.z * m_androidMultiplicator;

		// Lerp with a factor of deltaTime*5 eases toward the target; e.g. at 60 fps each frame
		// covers about 8% of the remaining gap.
		m_currentRot = Vector2.Lerp(m_currentRot, new Vector2(x, y), Time.deltaTime * 5f);
		m_transform.localRotation = m_startRot * Quaternion.Euler(-m_currentRot.y * m_range.y, m_currentRot.x * m_range.x,  0f);
	}
}
