// Engine stand-in: UnityEngine.UI.Toggle and ToggleGroup.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Toggle : Selectable {
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		bool m_IsOn;
		ToggleGroup m_Group;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public ToggleGroup group {
			get { return m_Group; }
			set {
				if (m_Group != null) m_Group.toggles.Remove(this);
				m_Group = value;
				if (value != null) {
					value.toggles.Add(this);
					if (m_IsOn) value.NotifyOn(this);
				}
			}
		}

		/// <summary>
		/// Here the last toggle left on in a group can be set off; Unity turns it back on unless
		/// allowSwitchOff.
		/// </summary>
		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (value && m_Group != null) m_Group.NotifyOn(this);
				onValueChanged.Invoke(value);
			}
		}

		internal void Click() {
			if (m_IsOn && m_Group != null && !m_Group.allowSwitchOff) return;
			isOn = !m_IsOn;
		}
	}

	public class ToggleGroup : UIBehaviour {
		internal readonly List<Toggle> toggles = new List<Toggle>();

		public bool allowSwitchOff { get; set; }

		internal void NotifyOn(Toggle on) {
			foreach (Toggle t in toggles.ToArray())
				if (t != on) t.isOn = false;
		}
	}
}
