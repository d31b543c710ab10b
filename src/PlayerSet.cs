using UnityEngine;

public class PlayerSet : MonoBehaviour
{
    private Rigidbody rb;
    public float upForce = 100.0f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnCollisionEnter(Collision col)
    {
        // Only attach when unparented, so repeated contacts never nest the player under several
        // helpers.
        if (transform.parent == null)
        {
            if (col.gameObject.CompareTag("MoveYuka"))
            {
                GameObject obj = new GameObject();
                obj.transform.parent = col.gameObject.transform;
                // The player now moves with the helper, which moves with the platform.
                transform.parent = obj.transform;
            }
        }
    }

    void OnCollisionExit(Collision col)
    {
        if (transform.parent != null)
        {
            if (col.gameObject.CompareTag("MoveYuka"))
            {
                // The helper made on landing goes with the player leaving it.
                Destroy(transform.parent.gameObject);
                this.transform.parent = null;
            }
        }
    }
}
