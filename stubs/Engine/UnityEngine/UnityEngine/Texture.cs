// Stand-in for Unity's Texture (engine not available here): a blank image.
namespace UnityEngine
{
    public class Texture : Object
    {
        /// <summary>
        /// Every texture reports 100 by 100 here, unlike Unity, which gives the image's real size.
        /// </summary>
        public int width { get; set; } = 100;
        public int height { get; set; } = 100;
    }
}
