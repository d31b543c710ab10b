/*
 * Fades the object's material in while a collider tagged Player or Muteki is inside its trigger,
 * and fades it out after the collider leaves. Alpha changes by 0.1 per frame between 0 and 1.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public float size;
    public float maxSize;
    public bool kakudai;
    public bool colOnly;

    void Start()
    {
        // Starts fully transparent, and the colour stays white so only alpha changes.
        this.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
        size = 0;
        maxSize = 1f;
    }

    void Update()
    {
        // kakudai is set by the trigger callbacks below.
        if(kakudai){
            if(size < maxSize){
                size += 0.1f;
                // An overshoot snaps to 1, the same value Start gives maxSize.
                if(size > maxSize){
                    size = 1;
                }
            }
        } else {
            if(size > 0){
                size -= 0.1f;
                if(size < 0){
                    size = 0;
                }
            }
        }

        // Material is read on every frame.
        this.GetComponent<Renderer>().material.color = new Color(1, 1, 1, size);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player" || other.tag == "Muteki"){
            kakudai = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player" || other.tag == "Muteki"){
            kakudai = false;
        }
    }
}
