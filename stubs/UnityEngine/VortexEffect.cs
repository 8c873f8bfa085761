// A stand-in for the Vortex image effect of Unity's Standard Assets, a renderer: it holds the twist angle
// and draws nothing.
using UnityEngine;

public class VortexEffect : MonoBehaviour
{
	private float m_angle;

	public float angle
	{
		get { return m_angle; }
		set
		{
			Engine.Changed(this, "vortex angle", Engine.Step(m_angle, 30f), Engine.Step(value, 30f));
			m_angle = value;
		}
	}
}
