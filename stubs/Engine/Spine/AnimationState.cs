// Stand-in for the Spine runtime's AnimationState (the plug-in is not available here): holds the animation last set; nothing is drawn.
namespace Spine
{
    public class AnimationState
    {
        internal TrackEntry current;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            current = new TrackEntry(trackIndex, animationName, loop);
            return current;
        }
    }
}
