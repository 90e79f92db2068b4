// Stand-in for Unity's UI InputField (engine not available here): text set by code or Player's `type`.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        string m_Text = "";
        int m_CharacterLimit;
        bool m_Focused;
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit)
                {
                    v = v.Substring(0, m_CharacterLimit);
                }
                if (v != m_Text)
                {
                    m_Text = v;
                    m_OnValueChanged.Invoke(v);
                }
            }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = value; }
        }

        public bool isFocused
        {
            get { return m_Focused; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public void ActivateInputField()
        {
            // Focus is set at once here; in Unity, isFocused turns true only at the next update
            // after ActivateInputField.
            m_Focused = true;
        }

        public void DeactivateInputField()
        {
            m_Focused = false;
        }

        public override void Select()
        {
            m_Focused = true;
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }
    }
}
