// A stand-in for Unity's UI, not the engine: the widgets that the game's scripts call.
using System;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		private Color m_color = new Color(1f, 1f, 1f, 1f);

		public Color color
		{
			get { return m_color; }
			set
			{
				Engine.Stepped(this, "alpha", m_color.a, value.a, 0.25f);
				m_color = value;
			}
		}
	}

	public class Image : Graphic
	{
	}

	public class Text : Graphic
	{
		private string m_text = "";

		public string text
		{
			get { return m_text; }
			set
			{
				Engine.Changed(this, "reads", "\"" + m_text + "\"", "\"" + value + "\"");
				m_text = value;
			}
		}
	}

	public class Slider : UIBehaviour
	{
		/// <summary>
		/// A plain field in this stub, neither clamped to a range nor raising onValueChanged as
		/// Unity's Slider does.
		/// </summary>
		public float value;
	}

	public class Toggle : UIBehaviour
	{
		private bool m_isOn;

		public bool isOn
		{
			get { return m_isOn; }
			set
			{
				Engine.Changed(this, "toggle", m_isOn ? "on" : "off", value ? "on" : "off");
				m_isOn = value;
			}
		}
	}

	public class Button : UIBehaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			private Action m_calls;

			public void AddListener(Action call)
			{
				m_calls += call;
			}

			public void Invoke()
			{
				m_calls?.Invoke();
			}
		}
	}
}
