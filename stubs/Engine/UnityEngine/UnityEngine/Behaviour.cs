// Stand-in for Unity's Behaviour (engine not available here): enabled drives OnEnable/OnDisable.
using System;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_Enabled = true;
        [NonSerialized] internal bool live;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Lifecycle.Sync(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return live; }
        }
    }
}
