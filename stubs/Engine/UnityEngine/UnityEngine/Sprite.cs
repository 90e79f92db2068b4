// Stand-in for Unity's Sprite (engine not available here): a blank image with a size.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Rect m_Rect = new Rect(0f, 0f, 100f, 100f);

        public Rect rect
        {
            get { return m_Rect; }
        }

        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.m_Rect = rect;
            s.texture = texture;
            s.name = texture != null ? texture.name : "";
            return s;
        }
    }
}
