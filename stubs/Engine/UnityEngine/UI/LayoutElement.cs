// Stand-in for Unity's UI LayoutElement (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        float m_MinWidth = -1f;
        float m_MinHeight = -1f;
        float m_PreferredWidth = -1f;
        float m_PreferredHeight = -1f;

        /// <summary>
        /// Setters here only store the value; Unity's also mark the layout dirty for a rebuild.
        /// </summary>
        public virtual float minWidth
        {
            get { return m_MinWidth; }
            set { m_MinWidth = value; }
        }

        public virtual float minHeight
        {
            get { return m_MinHeight; }
            set { m_MinHeight = value; }
        }

        public virtual float preferredWidth
        {
            get { return m_PreferredWidth; }
            set { m_PreferredWidth = value; }
        }

        public virtual float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }
}
