// Stand-in for spine-unity's SkeletonGraphic (the plug-in is not available here): a UI graphic that holds its animation state.
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;

        private AnimationState animationState = new AnimationState();

        public AnimationState AnimationState
        {
            get { return animationState; }
        }

        // The game calls this on the graphic itself (its spine-unity had it): the animation on track 0.
        public void SetAnimation(string animationName, bool loop)
        {
            animationState.SetAnimation(0, animationName, loop);
        }

        // Rebuilds the graphic from skeletonDataAsset: a fresh animation state.
        public void Initialize(bool overwrite)
        {
            // Always rebuilt; spine-unity skips a valid graphic unless overwrite.
            animationState = new AnimationState();
        }

        public void Clear()
        {
            animationState = new AnimationState();
        }
    }
}
