// Stand-in for Unity's UI Toggle (engine not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        bool m_IsOn;
        ToggleEvent m_OnValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            // Unity also updates the checkmark and any toggle group; here only the event fires.
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    m_OnValueChanged.Invoke(value);
                }
            }
        }

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }
}
