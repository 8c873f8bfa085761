// A stand-in for the Vortex image effect of Unity's Standard Assets, a renderer: it holds the twist angle
// and draws nothing.
using UnityEngine;

public class VortexEffect : MonoBehaviour
{
	private float m_angle;

	public float angle
	{
		get { return m_angle; }
		set { m_angle = Engine.Stepped(this, "vortex angle", m_angle, value, 30f); }
	}
}
