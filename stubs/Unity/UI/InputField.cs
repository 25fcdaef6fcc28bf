// Engine stand-in: UnityEngine.UI.InputField.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class InputField : Selectable {
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		string m_Text = "";

		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

		public string text {
			get { return m_Text; }
			set {
				value = value ?? "";
				if (m_Text == value) return;
				m_Text = value;
				onValueChanged.Invoke(value);
			}
		}

		public void ActivateInputField() { Select(); }
	}
}
