// Stand-in for the Spine runtime (Spine, Spine.Unity): no skeleton is drawn; the skeleton keeps its
// ScaleX and slot attachments, and the animation state the current animation of each track.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name;
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop;
    }

    public class Skeleton
    {
        public float ScaleX = 1f;
        readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

        public void SetAttachment(string slotName, string attachmentName) => attachments[slotName] = attachmentName;

        /// <summary>The attachment last set on the slot, or null.</summary>
        public string AttachmentOf(string slotName) => attachments.TryGetValue(slotName, out string a) ? a : null;
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            tracks[trackIndex] = new TrackEntry { Animation = new Animation { Name = animationName }, Loop = loop };

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null;

        public void Update(float delta) { }
        public bool Apply(Skeleton skeleton) => true;
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public Skeleton skeleton = new Skeleton();
        public Skeleton Skeleton => skeleton;

        internal override void Cloned() => skeleton = new Skeleton { ScaleX = skeleton.ScaleX };
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public Spine.AnimationState state = new Spine.AnimationState();
        public Spine.AnimationState AnimationState => state;

        internal override void Cloned()
        {
            base.Cloned();
            state = new Spine.AnimationState();
        }
    }
}
