// Stand-in for the Spine runtime's TrackEntry (the plug-in is not available here): the animation set on a track.
namespace Spine
{
    public class TrackEntry
    {
        internal TrackEntry(int trackIndex, string animationName, bool loop)
        {
            this.trackIndex = trackIndex;
            this.animationName = animationName;
            this.loop = loop;
        }

        internal readonly int trackIndex;
        internal readonly string animationName;
        internal readonly bool loop;
    }
}
