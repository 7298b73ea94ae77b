// Stands in for spine-unity's components and assets (Spine.Unity): SkeletonRenderer, SkeletonAnimation
// (advances its AnimationState each Update) and the data and atlas assets, as named placeholders.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
        // The owner check makes a copy made by Instantiate build its own skeleton.
        SkeletonRenderer owner;
        Skeleton skel;

        protected bool valid => ReferenceEquals(owner, this);

        public Skeleton skeleton
        {
            get
            {
                if (!valid) Initialize(false);
                return skel;
            }
        }

        public Skeleton Skeleton => skeleton;
        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;

        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            owner = this;
            // The skeleton is empty; spine-unity builds it from the skeleton data of
            // skeletonDataAsset.
            skel = new Skeleton();
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [SerializeField] string _animationName;
        public bool loop;
        public float timeScale = 1;
        Spine.AnimationState animationState;

        public Spine.AnimationState state
        {
            get
            {
                if (!valid) Initialize(false);
                return animationState;
            }
        }

        public Spine.AnimationState AnimationState => state;

        public string AnimationName
        {
            get
            {
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                _animationName = value;
                TrackEntry entry = state.GetCurrent(0);
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else if (entry == null || entry.Animation.Name != value || entry.Loop != loop) state.SetAnimation(0, value, loop);
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(true);
            animationState = new Spine.AnimationState();
            if (!string.IsNullOrEmpty(_animationName)) animationState.SetAnimation(0, _animationName, loop);
        }

        void Update()
        {
            // The state is only advanced; spine-unity also applies it to the skeleton and updates
            // the world transforms.
            state.Update(Time.deltaTime * timeScale);
        }
    }

    public class SkeletonDataAsset
    {
        public AtlasAsset[] atlasAssets = { new SpineAtlasAsset() };
    }

    public abstract class AtlasAsset
    {
        public abstract Material PrimaryMaterial { get; }
    }

    public class SpineAtlasAsset : AtlasAsset
    {
        readonly Material material = new Material("SpineAtlas");
        readonly Atlas atlas = new Atlas();

        public override Material PrimaryMaterial => material;

        public Atlas GetAtlas()
        {
            return atlas;
        }
    }
}
