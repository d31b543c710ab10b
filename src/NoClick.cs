using UnityEngine;

/// <summary>
/// Reads left clicks made while the cursor is unlocked.
/// </summary>
public class NoClick : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		// The cursor check here repeats the one inside OnClick.
		if ((Input.GetMouseButtonDown(0)) && (Cursor.lockState != CursorLockMode.Locked))
        {

            OnClick();

        }
    }



    void OnClick()
    {
        if(Cursor.lockState != CursorLockMode.Locked)
        {
        }
    }
}
