using UnityEngine;
using Spine.Unity;
using Spine;

/// <summary>
/// Every Unity callback here is empty, so the component changes nothing at runtime.
/// </summary>
public class SpineAnimSimple : MonoBehaviour
{
    SkeletonAnimation anim;
    Spine.AnimationState animState;
    // Start is called before the first frame update
    void Start()
    {

    }

    private void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
