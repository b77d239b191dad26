using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //Animation for if you throw food in trash
    public class AnimationAutoDestroy : MonoBehaviour
    {
        void Start()
        {
            Animator animator = GetComponent<Animator>();
            // Lives exactly one length of the layer 0 state that is current on the first frame,
            // then is destroyed.
            Destroy(this.gameObject, animator.GetCurrentAnimatorStateInfo(0).length);
        }
    }
}
