/*
 * Public methods switch this object's tag between Player and Untagged.
 */
using UnityEngine;

public class TagChanger : MonoBehaviour {

	public void PlayerTagChanger()
	{
		this.tag = "Player";
	}
	public void UntaggedTagChanger()
	{
		this.tag = "Untagged";
	}

}
