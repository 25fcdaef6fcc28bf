// Engine stand-in: UnityEngine.UI.Scrollbar.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Scrollbar : Selectable {
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		float m_Value;

		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

		public float value {
			get { return m_Value; }
			set {
				value = Mathf.Clamp01(value);
				if (m_Value == value) return;
				m_Value = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
