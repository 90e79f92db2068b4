// Stand-in for Unity's Selectable (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        bool m_Interactable = true;
        Image m_Image;
        SpriteState m_SpriteState;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // The target graphic: the Image on the same object, as scenes usually wire it.
        public Image image
        {
            get
            {
                // Unity's image is the target graphic cast to Image, so it is null until one is
                // assigned. This stub falls back to the Image on the same object.
                if (m_Image == null && gameObject != null)
                {
                    m_Image = gameObject.GetComponent<Image>();
                }
                return m_Image;
            }
            set { m_Image = value; }
        }

        public SpriteState spriteState
        {
            get { return m_SpriteState; }
            set { m_SpriteState = value; }
        }

        public virtual void Select()
        {
        }
    }
}
