// Stand-in for Unity's Texture2D (engine not available here): a blank image of a size.
namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
