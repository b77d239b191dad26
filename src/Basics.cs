using UnityEngine;
using DG.Tweening;
#pragma warning disable 618

public class Basics : MonoBehaviour
{
    public Transform cubeA, cubeB;

    void Start()
    {
        // We don't really need to do this,
        // except to show you how to set a different log behaviour
        DOTween.Init(recycleAllByDefault: false, useSafeMode: true, logBehaviour: LogBehaviour.ErrorsOnly);
        // Examples of some differently written tweens doing the same identical animation:

        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        // Same relative yoyo animation as cubeA, written with the generic getter and setter form
        // of DOTween.To.
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
