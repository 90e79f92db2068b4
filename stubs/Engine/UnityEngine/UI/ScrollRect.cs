// Stand-in for Unity's UI ScrollRect (engine not available here): holds its position; missing parts are placeholder children.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        RectTransform m_Content;
        RectTransform m_Viewport;
        Scrollbar m_VerticalScrollbar;
        Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        /// <summary>
        /// When none is assigned, content and viewport are looked up under the Viewport/Content
        /// path here and created if missing; Unity returns just the assigned one, or null.
        /// </summary>
        public RectTransform content
        {
            get
            {
                if (m_Content == null)
                {
                    m_Content = (RectTransform)Part("Viewport/Content");
                }
                return m_Content;
            }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get
            {
                if (m_Viewport == null)
                {
                    m_Viewport = (RectTransform)Part("Viewport");
                }
                return m_Viewport;
            }
            set { m_Viewport = value; }
        }

        public Scrollbar verticalScrollbar
        {
            get
            {
                if (m_VerticalScrollbar == null && Part("Scrollbar Vertical") != null)
                {
                    m_VerticalScrollbar = Part("Scrollbar Vertical").gameObject.GetComponent<Scrollbar>();
                }
                return m_VerticalScrollbar;
            }
            set { m_VerticalScrollbar = value; }
        }

        /// <summary>
        /// The position is only stored here, clamped to 0..1, and moves no content; in Unity,
        /// setting it scrolls the content.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set { m_NormalizedPosition = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y)); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { m_NormalizedPosition.y = Mathf.Clamp01(value); }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_NormalizedPosition.x; }
            set { m_NormalizedPosition.x = Mathf.Clamp01(value); }
        }

        Transform Part(string path)
        {
            if (gameObject == null)
            {
                return null;
            }
            Transform t = transform.Find(path);
            if (t == null && !gameObject.isPlaceholder)
            {
                Transform parent = transform;
                foreach (string part in path.Split('/'))
                {
                    Transform child = parent.Find(part);
                    if (child == null)
                    {
                        child = new GameObject(part).transform;
                        child.SetParent(parent, false);
                    }
                    parent = child;
                }
                t = parent;
            }
            return t;
        }
    }
}
