// Stand-in for Unity's MaskableGraphic (engine not available here).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
        bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set { m_Maskable = value; }
        }
    }
}
