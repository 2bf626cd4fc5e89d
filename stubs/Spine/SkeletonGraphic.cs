// Stand-in for the Spine runtime's UI renderer (Spine.Unity.SkeletonGraphic): keeps animation state, draws nothing.
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public float timeScale = 1;

        Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (state == null)
                {
                    state = new Spine.AnimationState();
                }
                return state;
            }
        }
    }
}
