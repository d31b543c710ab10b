using UnityEngine;

/// <summary>
/// Empty behaviour; it only gives the object a component of this type.
/// </summary>
public class GoScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
