using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //Disk Movement Speed
    [ExecuteInEditMode]
    public class MovingTableAnimOffsetHelper : MonoBehaviour
    {

        public float tileAnimCycleOffset;

        // Use this for updating animation speed of each disk
        public void Update()
        {
            Animator[] animators = GetComponentsInChildren<Animator>();
            for (int i = 0; i < animators.Length; i++)
            {
                // Each tile is offset by its child index times the step; e.g. a step of 0.1 gives
                // 0, 0.1, 0.2. This also runs in the editor.
                animators[i].SetFloat("cycleOffset", tileAnimCycleOffset * i);
            }
        }
    }
}
