/*
 * Gives a parameterless Destroy method that removes this component's own GameObject.
 */
using UnityEngine;

public class DestroyEffect : MonoBehaviour {

	void Destroy()
	{
		Destroy(this.gameObject);
	}
}
