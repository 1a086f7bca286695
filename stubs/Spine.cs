// Stand-in for the Spine runtime (Spine, Spine.Unity): a plain animation player that records the
// animation of the track; one that does not loop ends on the next frame and raises Complete.
// Not Spine: written from the game's calls; nothing is drawn.
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public void SetToSetupPose() { }
    }

    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event CompleteDelegate Complete;

        internal string animation;
        bool ended = true;
        int frame;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            animation = animationName;
            ended = loop;
            frame = Engine.frameCount;
        }

        public void ClearTracks()
        {
            animation = null;
            ended = true;
        }

        internal void Update()
        {
            if (!ended && frame < Engine.frameCount)
            {
                ended = true;
                Complete?.Invoke(this, 0, 1);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        Skeleton skeletonData;
        AnimationState animationState;

        public Skeleton skeleton => skeletonData ??= new Skeleton();
        public AnimationState state => animationState ??= new AnimationState();
        public AnimationState AnimationState => state;

        void Update() => state.Update();
    }
}
