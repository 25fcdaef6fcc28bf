// Engine stand-in: UnityEngine.UI.Slider.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Slider : Selectable {
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		float m_Value;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		/// <summary>
		/// Unlike Unity, setting minValue or maxValue here does not re-clamp value.
		/// </summary>
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;

		public float value {
			get { return m_Value; }
			set {
				value = Mathf.Clamp(value, minValue, maxValue);
				if (m_Value == value) return;
				m_Value = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
